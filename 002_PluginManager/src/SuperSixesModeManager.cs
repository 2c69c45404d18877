using System.Collections.Generic;
using Privador.GameConsts.Enums;

/// <summary>
/// The super sixes mode: its levels (the list SuperSixes of the game-data file Challenges), the
/// player's level kept between runs, and the challenge being played.
/// </summary>
public class SuperSixesModeManager : SingleTon<SuperSixesModeManager>
{
    public List<Challenge> superSixesChallenges = new List<Challenge>();
    public Challenge currentChallenge;

    void Awake()
    {
        DoNotDestroyOnLoad = true;
        superSixesChallenges = Challenge.ReadList(Challenge.ReadGameData("Challenges")?["SuperSixes"]);
    }

    // The chances the player has left in this challenge; a video or coins earn one more.
    int _chancesLeft = 3;

    public int GetRemainingChance()
    {
        return _chancesLeft;
    }

    public void OnWatchingVideoAd(bool watched)
    {
        if (watched)
        {
            _chancesLeft++;
        }
    }

    public int CurrentChallengeindex
    {
        get { return UnityEngine.PlayerPrefs.GetInt("SuperSixesIndex", 0); }
        set { UnityEngine.PlayerPrefs.SetInt("SuperSixesIndex", value); }
    }

    // A contest task plays its own challenge in this mode.
    public void StartSuperSixerModeAsAContestChallenge(Challenge challenge)
    {
        currentChallenge = challenge;
        challenge.Play(GameMode.HitSixer);
    }
}
