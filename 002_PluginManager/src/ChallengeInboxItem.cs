/*
 * One row in the challenge inbox, showing either a friend challenge or a friend request.
 * UpdateData picks the mode, fills the texts, and then shows only the buttons that the row's type
 * and status allow. The button handlers call IPLContestManager, adjust coins through StoreManager,
 * or hand the challenge to ChallengeFriendsManager and SeriesModeManager to start the match. The
 * parent ChallengeInboxManager and ChallengeFriendUIScreen, found in the hierarchy, supply the
 * not-enough-coins popup and the over selection panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.Story;
using Privador.GameConsts.Enums;

public class ChallengeInboxItem : MonoBehaviour
{
    [HideInInspector]
    public ChallengeFriendsManager.InboxType type;
    [HideInInspector]
    public ChallengeFriendsManager.ChallengeStatus status;
    [HideInInspector]
    public bool rewardClaimed;

    public bool isFriendRequest;

    ChallengeInboxManager.ChallengeData currentData;

    public IPLContestManager.UserData friendData;

    public Text playerName;
    public Text betText;
    public Text targetScoreText;
    public Text targetOversText;
    public Text statusText;

    public GameObject claimReward;
    public GameObject resendChallenge;
    public GameObject acceptChallenge;
    public GameObject rejectChallenge;
    public GameObject challengeTexts;
    public Text friendReqDesc;

    Nation teamA;
    Nation teamB;

    ChallengeInboxManager parentScreen;

    int targetOvers;
    int targetScore;
    /// <summary>
    /// Listeners are added only for buttons that are assigned. DisableButtons uses all four buttons
    /// without checks, so every row needs all four set.
    /// </summary>
    void Awake()
    {
        if (acceptChallenge != null)
        {
            acceptChallenge.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnAcceptButtonClicked();
            });
        }


        if (rejectChallenge != null)
        {
            rejectChallenge.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnRejectButtonClicked();
            });
        }

        if (resendChallenge != null)
        {
            resendChallenge.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnResendButtonClicked();
            });
        }

        if (claimReward != null)
        {
            claimReward.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClaimButtonClicked();
            });
        }

        // The parent is found once here. If the row is not under a ChallengeInboxManager, the
        // not-enough-coins popup is never shown.
        parentScreen = gameObject.GetComponentInParent<ChallengeInboxManager>();
    }

    /// <summary>
    /// Sent challenges offer a claim when Won or Rejected and not yet claimed, and a resend when
    /// Lost. Received challenges offer a resend when Lost, and accept and reject when Pending. Any
    /// other status shows no buttons.
    /// </summary>
    void ToggleButtonsForChallengeNotifications()
    {
        DisableButtons();

        if (type == ChallengeFriendsManager.InboxType.Sent)
        {
            switch (status)
            {
                case ChallengeFriendsManager.ChallengeStatus.Won:
                case ChallengeFriendsManager.ChallengeStatus.Rejected:
                    // rewardClaimed is read only here, so SetRewardClaimed must be called before
                    // UpdateData for the claim button to stay hidden.
                    if (!rewardClaimed)
                        claimReward.SetActive(true);
                    break;

                case ChallengeFriendsManager.ChallengeStatus.Lost:
                    resendChallenge.SetActive(true);
                    break;
            }
        }
        else
        {
            switch (status)
            {
                case ChallengeFriendsManager.ChallengeStatus.Lost:
                    resendChallenge.SetActive(true);
                    break;

                case ChallengeFriendsManager.ChallengeStatus.Pending:
                    acceptChallenge.SetActive(true);
                    rejectChallenge.SetActive(true);
                    break;
            }
        }

        challengeTexts.SetActive(true);
        friendReqDesc.text = string.Empty;
    }

    /// <summary>
    /// Friend requests reuse the accept and reject buttons and hide the challenge texts. A sent
    /// request shows only a description.
    /// </summary>
    void ToggleButtonsForFriendRequest(bool isSent)
    {
        DisableButtons();
        challengeTexts.SetActive(false);
        friendReqDesc.text = string.Empty;
        if (isSent)
        {
            friendReqDesc.text = "You have sent friend request to " + friendData.name;
        }
        else
        {
            friendReqDesc.text = friendData.name + " has sent you friend request";
            acceptChallenge.SetActive(true);
            rejectChallenge.SetActive(true);
        }
    }

    public void UpdateData(IPLContestManager.UserData playerData, bool isSent)
    {
        isFriendRequest = true;
        friendData = playerData;
        playerName.text = playerData.name;

        ToggleButtonsForFriendRequest(isSent);
    }

    public void UpdateData(ChallengeInboxManager.ChallengeData currentData, ChallengeFriendsManager.InboxType type)
    {
        this.currentData = currentData;
        isFriendRequest = false;

        playerName.text = currentData.opponentName;
        betText.text = currentData.betValue.ToString();
        // targetScore and targetOvers are cached because getCurrentChallenge builds the match from
        // them when the challenge is accepted.
        targetScore = currentData.targetScore;
        targetScoreText.text = currentData.targetScore.ToString();
        targetOversText.text = currentData.targetOvers.ToString();

        this.type = type;

        targetOvers = currentData.targetOvers;
        status = currentData.status;
        statusText.text = currentData.status.ToString();

        setTextColorBasedOnStatus();

        ToggleButtonsForChallengeNotifications();
    }

    /// <summary>
    /// Only Lost and Won get a colour; every other status is shown in white.
    /// </summary>
    void setTextColorBasedOnStatus()
    {
        if (status == ChallengeFriendsManager.ChallengeStatus.Lost)
        {
            statusText.color = Color.red;
        }
        else if (status == ChallengeFriendsManager.ChallengeStatus.Won)
        {
            statusText.color = Color.green;
        }
        else
        {
            statusText.color = Color.white;
        }
    }

    public void SetRewardClaimed(bool isClaimed)
    {
        rewardClaimed = isClaimed;
    }

    void DisableButtons()
    {
        acceptChallenge.SetActive(false);
        rejectChallenge.SetActive(false);
        resendChallenge.SetActive(false);
        claimReward.SetActive(false);
    }

    void OnAcceptButtonClicked()
    {
        if (isFriendRequest)
        {
            SingleTon<IPLContestManager>.Instance.RespondToFriendRequest(friendData.userId, true);
            return;
        }


        // Having exactly the bet is enough. With 150 coins and a bet of 150, the bet is taken and
        // the match starts. With 100 coins the popup shows instead and nothing is deducted.
        if (SingleTon<StoreManager>.Instance.GetCoins() >= currentData.betValue)
        {
            // The bet is taken up front, and ChallengeFriendGameOver pays back twice the bet on a
            // win.
            SingleTon<StoreManager>.Instance.AddCoins(-currentData.betValue);
            StartGame();
        }
        else
        {
            if (parentScreen != null)
            {
                parentScreen.notEnoughCoinsPopUp.SetActive(true);
            }
        }
    }

    void OnRejectButtonClicked()
    {
        if (isFriendRequest)
        {
            SingleTon<IPLContestManager>.Instance.RespondToFriendRequest(friendData.userId, false);
            return;
        }
        // The rejection is sent first, then the row updates locally: its buttons are hidden and
        // the status text changes without reloading the inbox.
        SingleTon<IPLContestManager>.Instance.RejectChallenge(currentData.challengeId);
        currentData.status = ChallengeFriendsManager.ChallengeStatus.Rejected;
        DisableButtons();
        statusText.text = currentData.status.ToString();
    }

    void OnResendButtonClicked()
    {
        resendChallenge.SetActive(false);
        // A resend reuses this row's opponent and goes through the parent screen's over selection,
        // where the new challenge is set up.
        SingleTon<ChallengeFriendsManager>.Instance.opponentId = currentData.opponentId;
        ChallengeFriendUIScreen challengeFriendUI = GetComponentInParent<ChallengeFriendUIScreen>();

        if (challengeFriendUI != null)
        {
            challengeFriendUI.overSelectionPanel.SetActive(true);
        }
    }

    void OnClaimButtonClicked()
    {
        claimReward.SetActive(false);
        SingleTon<IPLContestManager>.Instance.ClaimChallengeReward(currentData.challengeId);
        // Claiming hides the button, reports the claim by challenge id, and pays exactly the bet
        // once.
        SingleTon<StoreManager>.Instance.AddCoins(currentData.betValue);
    }

    void StartGame()
    {
        // Storing the row's data as the current challenge is what lets the game-over screen read
        // its bet and id when the match ends.
        SingleTon<ChallengeFriendsManager>.Instance.currentChallenge = currentData;
        SingleTon<GameManager>.Instance.numberOfOvers = targetOvers;
        SingleTon<GameManager>.Instance.GameMode = Privador.GameConsts.Enums.GameMode.Series;
        // The challenge must be added under ChallengeFriend before that series is selected and
        // started.
        SingleTon<SeriesModeManager>.Instance.AddChallenge(SeriesModeConfig.SeriesName.ChallengeFriend, getCurrentChallenge(targetOvers));
        SingleTon<SeriesModeManager>.Instance.SetSeriesMode(SeriesModeConfig.SeriesName.ChallengeFriend);
        SingleTon<SeriesModeManager>.Instance.StartSeriesMode(false);
    }

    /// <summary>
    /// Builds a run-chase challenge from the cached target. A target of 120 in 10 overs gives the
    /// description "Score 120 in 10 Overs". teamA becomes the player's nation and teamB the
    /// opponent's.
    /// </summary>
    Challenge getCurrentChallenge(int overs)
    {
        Challenge toReturn = new Challenge(false, false);

        toReturn.challengeType = ChallengeType.ScoreRuns;
        toReturn.primaryConditions.targetScore = targetScore;
        toReturn.primaryConditions.oversLimit = overs;
        toReturn.opponentNation = SingleTon<GameManager>.Instance.ConvertToStoryNationEnums(currentData.teamB);
        toReturn.playerNation = SingleTon<GameManager>.Instance.ConvertToStoryNationEnums(currentData.teamA);
        toReturn.description = "Score " + targetScore + " in " + overs + " Overs";
        toReturn.storyGameplay = "Score " + targetScore + " in " + overs + " Overs";
        // The story text is taken from the displayed name and bet labels, so it reflects whatever
        // UpdateData last wrote to them.
        toReturn.story = "Challenge Sent By " + playerName.text + "\n" + "Target Score: " + targetScore + "\n" + "Overs: " + overs + "\n" + "Reward: " + betText.text + " Coins";
        toReturn.storyTitle = "Friend Challenge";
        toReturn.InitMatchData("TS-0, PS-0, RS-0, W-0, O-0");

        return toReturn;
    }
}
