/*
 * Shows the outcome of the contest task held in IPLContestManager.currentTask. Each time it is
 * enabled, it decides success for the task type, fills the points texts, picks the Completed,
 * Failed or Facebook share panel and reports the result. Most task types are reported with
 * OnTaskComplete from OnEnable; VideoShare is reported when Menu is clicked and FBShare when the
 * share callback returns. The Share button's callback grants the task's reward a second time and
 * shows doubled points.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.UI;

public class TaskEndScreen : UIScreen
{
    public GameObject Completed;
    public GameObject Failed;
    public GameObject fbShare;
    public GameObject shareButton;
    public Text pointsEarned;
    public Text totalpointsText;
    public Text ShareText;

    /// <summary>
    /// Returned by CheckUserWon as the result of Trivia tasks.
    /// </summary>
    public bool triviaWon;

    public override void Awake()
    {
        base.Awake();
    }

	void OnEnable()
	{
        if(pointsEarned != null)
        {
            pointsEarned.text = "Points Earned : " + SingleTon<IPLContestManager>.Instance.currentTask.reward;
        }

        // The share button and its text are offered only for Gameplay and ChampionMode tasks.
        if(SingleTon<IPLContestManager>.Instance.currentTask.type != IPLContestManager.ContestTaskType.Gameplay &&
           SingleTon<IPLContestManager>.Instance.currentTask.type != IPLContestManager.ContestTaskType.ChampionMode)
        {
            if(shareButton != null)
            {
                shareButton.SetActive(false);
            }

            if(ShareText != null)
            {
                ShareText.gameObject.SetActive(false);
            }
        }
        else
        {
            // Shown again where an earlier task or a share hid it.
            if(shareButton != null)
            {
                shareButton.SetActive(true);
            }

            if(ShareText != null)
            {
                ShareText.gameObject.SetActive(true);
            }
        }

        // Computed once here; for TestMatch this also stops the test match, see CheckUserWon.
        bool success = CheckUserWon();
        if(success)
        {
            if(totalpointsText != null)
            {
                // On success the total shown is the stored total plus this task's reward, read
                // before OnTaskComplete runs below; for example, 120 stored and a reward of 30
                // shows 150.
                totalpointsText.text = "Contest Points : " + (SingleTon<IPLContestManager>.Instance.totalContestPointsEarned +
                                                            SingleTon<IPLContestManager>.Instance.currentTask.reward);
            }
            
        } else
        {
            if (totalpointsText != null)
            {
                totalpointsText.text = "Contest Points : " + SingleTon<IPLContestManager>.Instance.totalContestPointsEarned;
            }
        }
        
		// An FBShare task shows the share panel whatever success was; CheckUserWon returns false
		// for it.
		if (fbShare != null && SingleTon<IPLContestManager>.Instance.currentTask.type == IPLContestManager.ContestTaskType.FBShare) {
				fbShare.SetActive (true);
				Completed.SetActive (false);
				Failed.SetActive (false);
		} else {
            if(fbShare != null)
                fbShare.SetActive(false);
            if (success) {
                Completed.SetActive(true);
                Failed.SetActive(false);
            } else {
                Completed.SetActive(false);
                Failed.SetActive(true);
            }
        }

        // FBShare, FBInvite and VideoShare are not reported here; FBShare is reported in OnShare,
        // VideoShare on the Menu click, and FBInvite nowhere in this class.
        switch (SingleTon<IPLContestManager>.Instance.currentTask.type)
        {
            case IPLContestManager.ContestTaskType.ChallengeFriend:
            case IPLContestManager.ContestTaskType.Multiplayer:
            case IPLContestManager.ContestTaskType.SendGift:
            case IPLContestManager.ContestTaskType.Gameplay:
            case IPLContestManager.ContestTaskType.ChampionMode:
            case IPLContestManager.ContestTaskType.DonimatorMode:
            case IPLContestManager.ContestTaskType.SuperSixesMode:
            case IPLContestManager.ContestTaskType.StoryMode:
            case IPLContestManager.ContestTaskType.Trivia:
            case IPLContestManager.ContestTaskType.TestMatch:
            case IPLContestManager.ContestTaskType.ODI:
                
                SingleTon<IPLContestManager>.Instance.OnTaskComplete(success);
                break;
        }
    }

    bool CheckUserWon()
    {
        switch (SingleTon<IPLContestManager>.Instance.currentTask.type)
        {
            case IPLContestManager.ContestTaskType.Gameplay:
                // Gameplay counts as won when the current series challenge is Completed.
                return (SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.challengeStatus == Privador.GameConsts.Enums.ChallengeStatus.Completed);
            case IPLContestManager.ContestTaskType.ChampionMode:
                // ChampionMode compares the HUD's timer-mode score to the target; an equal score
                // counts as won.
                return (HUD.Instance.GetTimerModeScore() >= SingleTon<IPLContestManager>.Instance.championModeTargetScore);
            case IPLContestManager.ContestTaskType.ChallengeFriend:
                return true;
            case IPLContestManager.ContestTaskType.Multiplayer:
                return true;
            case IPLContestManager.ContestTaskType.SendGift:
                return SingleTon<IPLContestManager>.Instance.contestGiftSent;
            case IPLContestManager.ContestTaskType.FBInvite:
                return true;
            case IPLContestManager.ContestTaskType.VideoShare:
                // VideoShare needs both a completed series challenge and a Dismissed or Stopped
                // capture overlay.
                bool wonMatch = (SingleTon<SeriesModeManager>.Instance.currentSeriesChallenges.challengeStatus == Privador.GameConsts.Enums.ChallengeStatus.Completed);
                return (wonMatch && SingleTon<VideoRecordManager>.Instance.WasVideoRecorded());
            case IPLContestManager.ContestTaskType.DonimatorMode:
                return (SingleTon<DominatorModeManager>.Instance.currentChallenge.challengeStatus == Privador.GameConsts.Enums.ChallengeStatus.Completed);
            case IPLContestManager.ContestTaskType.SuperSixesMode:
                return (SingleTon<SuperSixesModeManager>.Instance.currentChallenge.challengeStatus == Privador.GameConsts.Enums.ChallengeStatus.Completed);
            case IPLContestManager.ContestTaskType.StoryMode:
                return (SingleTon<StoryModeManager>.Instance.currentStoryChallenge.challengeStatus == Privador.GameConsts.Enums.ChallengeStatus.Completed);
            case IPLContestManager.ContestTaskType.TestMatch:
                bool won = TestMatchData.Instance.Result == TestMatchData.WinningCondition.WON;
                // Reading the result also stops the test match, so this call changes state; it
                // runs once per enable for TestMatch.
                TestMatchData.Instance.StopTestMatch();
                return won;
            case IPLContestManager.ContestTaskType.ODI:
                // ODI is won when the session's winning team name equals the enum name of
                // GameManager.TeamA.
                return (SingleTon<SessionManager>.Instance.GetWinningTeamName() == SingleTon<GameManager>.Instance.TeamA.ToString());
            case IPLContestManager.ContestTaskType.Trivia:
                return triviaWon;
            // FBShare and any type not listed count as not won.
            default:
                return false;
        }
    }

    public override void OnClick(Button button)
    {
        // Base handling runs first; the switch below adds this screen's own buttons by name.
        base.OnClick(button);

        switch (button.name)
        {
            case "Menu": // Menu Button = Complete the Task
                // Inside the main menu scene only the screen changes; from another scene the flag
                // is set before LoadLevel, so it is already true when the load starts.
                if(SingleTon<GameManager>.Instance.GetCurrentScene() == Privador.GameConsts.Enums.Scenes.MainMenu)
                {
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.MainMenu);
                }
                else
                {
                    SingleTon<GameManager>.Instance.isRequiredToShowContestScreen = true;
                    SingleTon<GameManager>.Instance.LoadLevel(Privador.GameConsts.Enums.Scenes.MainMenu);
                }

                // VideoShare is reported here, with the result the screen showed.
                if(SingleTon<IPLContestManager>.Instance.currentTask.type == IPLContestManager.ContestTaskType.VideoShare)
                {
                	SingleTon<IPLContestManager>.Instance.OnTaskComplete(CheckUserWon());
                }
                
                break;
            case "Share":
                // Share passes OnShare as the callback; RewardShare below passes none, so it
                // changes no points on this screen.
                StartCoroutine(MeldeLia.PrivadorFb.GetInstance().FBShare(null, null, null, null, OnShare));
                break;
            case "RewardShare":
                StartCoroutine(MeldeLia.PrivadorFb.GetInstance().FBShare(null, null, null, null));
                break;
            default:
                break;
        }
    }
	public void OnShare(bool success) {
		// For an FBShare task the share completes the task and swaps the share panel for
		// Completed.
		if(SingleTon<IPLContestManager>.Instance.currentTask.type == IPLContestManager.ContestTaskType.FBShare)
        {
            SingleTon<IPLContestManager>.Instance.OnTaskComplete(true);
            fbShare.SetActive(false);
            Completed.SetActive(true);
        } else
        {
            // Any other task gets its reward once more through AddCompletedTask, with -1 as the
            // first argument, and the share option is hidden for the rest of this showing.
            SingleTon<IPLContestManager>.Instance.AddCompletedTask(-1,
                SingleTon<IPLContestManager>.Instance.currentTask.reward);

            if(shareButton != null)
            {
                shareButton.SetActive(false);
            }

            if(ShareText != null)
            {
                    ShareText.gameObject.SetActive(false);
            }

            // The shown figures double the reward: a reward of 50 shows 100 earned and adds 100 to
            // the stored total in the text.
            int points = 2 * SingleTon<IPLContestManager>.Instance.currentTask.reward;

            if(pointsEarned != null)
            {
                pointsEarned.text = "Points Earned : " + points;
            }
           

            if (totalpointsText != null)
            {
                totalpointsText.text = "Contest Points : " + 
                                        (SingleTon<IPLContestManager>.Instance.totalContestPointsEarned + points);
            }
        }
	}
}
