using System.Collections;
using Privador;
using Privador.GameConsts.Enums;
using Privador.UI;

/// <summary>
/// The challenge being played, whichever mode started it; the match and its end screens read it.
/// In the stadium it starts the challenge's match, decides the challenge ball by ball, saves the
/// progress of a completed one and ends the match at the challenge's end screen.
/// </summary>
public class ChallengeManager : SingleTon<ChallengeManager>
{
    public Challenge currentChallenge;

    void Awake()
    {
        DoNotDestroyOnLoad = true;
    }

    // The match is a challenge's: a challenge mode, its challenge not yet decided.
    public bool IsChallengeMatch()
    {
        GameMode mode = SingleTon<GameManager>.Instance.GameMode;
        return currentChallenge != null && currentChallenge.challengeStatus == ChallengeStatus.InProgress
            && (mode == GameMode.Series || mode == GameMode.DailyChallenge || mode == GameMode.Story || mode == GameMode.Challenge
            || mode == GameMode.Dominator || mode == GameMode.HitSixer || mode == GameMode.MultiPlayerChallenge);
    }

    /// <summary>
    /// A challenge's match has no toss: the user bats (or bowls, to concede less than the target)
    /// from the challenge's match data; super sixes show their challenge screen first. False when
    /// the match is no challenge's. The innings starts a frame on, once the players have started.
    /// </summary>
    public bool StartMatch()
    {
        if (!IsChallengeMatch())
        {
            return false;
        }
        StartCoroutine(StartInnings());
        return true;
    }

    IEnumerator StartInnings()
    {
        yield return null;
        InGameManager.Instance.OnTossSelected(currentChallenge.IsBattingChallenge(), false);
        if (currentChallenge.matchData != null)
        {
            SingleTon<SessionManager>.Instance.StartFrom(currentChallenge.matchData.teamScore, currentChallenge.matchData.oversBowled);
        }
        if (SingleTon<GameManager>.Instance.GameMode == GameMode.HitSixer)
        {
            InGameManager.Instance.AddScreenToShow(UIEnums.UIScreenID.HitSixerChallengeScreen, true);
            InGameManager.Instance.AddScreenToShow(UIEnums.UIScreenID.HUD, true);
            InGameManager.Instance.ShowNextInGameScreen();
        }
    }

    /// <summary>
    /// A ball of the challenge's match: the HUD counts a boundaries challenge's boundaries, and once the ball
    /// decides the challenge a completed one's progress is saved and the match ends. True then.
    /// </summary>
    public bool OnBallComplete(BallData ball, bool inningsOver)
    {
        if (!IsChallengeMatch())
        {
            return false;
        }
        bool decided = currentChallenge.Decide(ball, inningsOver);
        if (!decided && SingleTon<GameManager>.Instance.GameMode == GameMode.HitSixer)
        {
            decided = SingleTon<SuperSixesModeManager>.Instance.SpendChance(ball);
        }
        if (currentChallenge.challengeType == ChallengeType.ScoreBoundaries || currentChallenge.challengeType == ChallengeType.ScoreFoursAndSixes)
        {
            HUD.Instance.UpdatingCHallengeInfo();
        }
        if (!decided)
        {
            return false;
        }
        if (currentChallenge.challengeStatus == ChallengeStatus.Completed)
        {
            SaveProgress();
        }
        EndMatch();
        return true;
    }

    /// <summary>
    /// The innings ended before a ball decided the challenge (super sixes' clock ran out, an
    /// innings skipped): the challenge is failed and its match ends. False when no challenge's.
    /// </summary>
    public bool OnSessionComplete()
    {
        if (!IsChallengeMatch())
        {
            return false;
        }
        currentChallenge.StopCurrentChallenge();
        return true;
    }

    // The lists and places the challenge screens read: the series' next challenge, the IPL and
    // daily challenges done, the story's and super sixes' next level (not for a contest task).
    void SaveProgress()
    {
        bool contestTask = SingleTon<IPLContestManager>.Instance.isPlayingContestTask;
        switch (SingleTon<GameManager>.Instance.GameMode)
        {
            case GameMode.Series:
                SeriesModeManager series = SingleTon<SeriesModeManager>.Instance;
                if (series.CurrentSeries == SeriesModeConfig.SeriesName.IPLChallenge)
                {
                    CustomChallengeSaveSystem.Instance.SetIPLChallengeComplete(currentChallenge.challengeID);
                }
                else
                {
                    series.SeriesModeCurrentIndex++;
                }
                break;
            case GameMode.DailyChallenge:
                SingleTon<DailyTaskManager>.Instance.SetChallengeComplete(currentChallenge.challengeID);
                break;
            case GameMode.Story:
                if (!contestTask)
                {
                    SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex++;
                }
                break;
            case GameMode.HitSixer:
                if (!contestTask)
                {
                    SingleTon<SuperSixesModeManager>.Instance.CurrentChallengeindex++;
                }
                break;
        }
    }

    /// <summary>
    /// The match ends at the challenge's end screen: a friend challenge's result (the score to
    /// send is the innings' score), a contest task's end, or the challenge's rewards.
    /// </summary>
    public void EndMatch()
    {
        UIEnums.UIScreenID end = UIEnums.UIScreenID.ClaimRewards;
        if (SingleTon<GameManager>.Instance.GameMode == GameMode.Series && SingleTon<SeriesModeManager>.Instance.CurrentSeries == SeriesModeConfig.SeriesName.ChallengeFriend)
        {
            ChallengeFriendsManager friends = SingleTon<ChallengeFriendsManager>.Instance;
            if (friends.currentChallenge.status == ChallengeFriendsManager.ChallengeStatus.Sending)
            {
                friends.currentChallenge.targetScore = SingleTon<SessionManager>.Instance.GetCurrentBattingTeamScore();
            }
            end = UIEnums.UIScreenID.ChallengeFriendGameOver;
        }
        else if (SingleTon<IPLContestManager>.Instance.isPlayingContestTask)
        {
            end = UIEnums.UIScreenID.TaskEndScreen;
        }
        InGameManager.Instance.AddScreenToShow(end, true);
        InGameManager.Instance.ShowNextInGameScreen();
    }
}
