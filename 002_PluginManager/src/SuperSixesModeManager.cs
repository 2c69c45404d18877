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
    const int Chances = 3;
    int _chancesLeft = Chances;

    public int GetRemainingChance()
    {
        return _chancesLeft;
    }

    /// <summary>
    /// A ball of the challenge that was no six spends a chance; with none left the challenge is
    /// failed. True then.
    /// </summary>
    public bool SpendChance(BallData ball)
    {
        if (ball.IsBoundary && ball.Runs == 6)
        {
            return false;
        }
        _chancesLeft--;
        HUD.Instance.RefreshSuperSixesHUD();
        if (_chancesLeft > 0)
        {
            return false;
        }
        currentChallenge.challengeStatus = ChallengeStatus.Failed;
        return true;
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

    // Plays the player's level; past the last one nothing starts.
    public void StartSuperSixesMode()
    {
        if (CurrentChallengeindex < superSixesChallenges.Count)
        {
            StartSuperSixerModeAsAContestChallenge(superSixesChallenges[CurrentChallengeindex]);
        }
    }

    // Plays a challenge in this mode (a contest task plays its own): full chances, the clock set.
    public void StartSuperSixerModeAsAContestChallenge(Challenge challenge)
    {
        currentChallenge = challenge;
        _chancesLeft = Chances;
        SingleTon<Privador.GameManager>.Instance.ResetTimerModeTime();
        challenge.Play(GameMode.HitSixer);
    }
}
