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

    /// <summary>
    /// A revive paid for (true): the wicket is taken back and the ball handed on; else the
    /// challenge is lost.
    /// </summary>
    public void SaveChallenge(bool revived)
    {
        if (revived)
        {
            GameMechanics.Instance.OverrideWicket();
            GameMechanics.Instance.RaiseBallData();
        }
        else if (currentChallenge != null)
        {
            currentChallenge.StopCurrentChallenge();
        }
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
