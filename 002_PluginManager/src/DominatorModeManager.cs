using System.Collections.Generic;
using Privador.GameConsts.Enums;

/// <summary>
/// The dominator mode: its challenges (the list Dominator of the game-data file Challenges), and
/// the one being played.
/// </summary>
public class DominatorModeManager : SingleTon<DominatorModeManager>
{
    List<Challenge> dominatorChallenges = new List<Challenge>();
    public Challenge currentChallenge;

    void Awake()
    {
        DoNotDestroyOnLoad = true;
        dominatorChallenges = Challenge.ReadList(Challenge.ReadGameData("Challenges")?["Dominator"]);
    }

    public List<Challenge> GetDominatorChallenges()
    {
        return dominatorChallenges;
    }

    public void StartDominatorMode(Challenge challenge)
    {
        currentChallenge = challenge;
        challenge.Play(GameMode.Dominator);
    }
}
