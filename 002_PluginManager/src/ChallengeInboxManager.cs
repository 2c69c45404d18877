/*
 * Drives a three-tab inbox: toggles under this object choose the tab, the choice is stored in
 * currentTabType, and a request goes to the IPLContestManager singleton, whose callback redraws
 * the scroll view with one prefab row per entry. Challenges and friend requests share one content
 * container and one warning label, so each callback checks that its tab is still current before
 * clearing and redrawing. Every enable lands on the Received tab and hides the not-enough-coins
 * popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador.GameConsts;

/// <summary>
/// Lists sent and received match challenges and pending friend requests under three tabs; each data
/// callback for the current tab wipes the scroll view and rebuilds it.
/// </summary>
public class ChallengeInboxManager : MonoBehaviour
{
    /// <summary>
    /// One challenge row as a value type; the constructor takes opponentId before opponentName,
    /// unlike the field order, so positional calls must follow the parameter list.
    /// </summary>
    public struct ChallengeData
    {
        public int challengeId;
        public string opponentName;
        public int opponentId;
        public int betValue;
        public Enums.Nation teamA;
        public Enums.Nation teamB;
        public int targetScore;
        public int targetOvers;
        public ChallengeFriendsManager.ChallengeStatus status;
        public bool isSentChallenge;
        public ChallengeData(int challengeId, int opponentId, string opponentName, int betValue,
            int targetScore, int targetOvers, ChallengeFriendsManager.ChallengeStatus status, Enums.Nation teamA, Enums.Nation teamB, bool isSentChallenge)
        {
            this.challengeId = challengeId;
            this.opponentName = opponentName;
            this.betValue = betValue;
            this.targetScore = targetScore;
            this.targetOvers = targetOvers;
            this.opponentId = opponentId;
            this.status = status;
            this.teamA = teamA;
            this.teamB = teamB;
            this.isSentChallenge = isSentChallenge;
        }
    }

    /// <summary>
    /// Starts as Sent, but OnEnable switches it to Received before anything is drawn; the callbacks
    /// compare against it to drop replies meant for a tab the user has left.
    /// </summary>
    ChallengeFriendsManager.InboxType currentTabType = ChallengeFriendsManager.InboxType.Sent;
    public GameObject notEnoughCoinsPopUp;
    public GameObject inboxScrollViewContent;
    public GameObject inboxItemPrefab;

    /// <summary>
    /// Both lists are replaced together on each challenge reply, but switching between Sent and
    /// Received still requests fresh data rather than reading them.
    /// </summary>
    List<ChallengeData> sentDataList;
    List<ChallengeData> receivedDataList;
    public Text WarningText;

    void Awake()
    {
        sentDataList = new List<ChallengeData>();
        receivedDataList = new List<ChallengeData>();

        // Each listener captures its own toggle, so OnValueChanged can tell the tabs apart by
        // name.
        foreach (var tog in GetComponentsInChildren<Toggle>())
        {
            tog.onValueChanged.AddListener((value) =>
            {
                OnValueChanged(tog, value);
            });
        }

        // Only the first Button found under the popup gets a listener, and OnClick acts on it only
        // if it is named ClosePopUp.
        if(notEnoughCoinsPopUp != null)
        {
            Button button = notEnoughCoinsPopUp.GetComponentInChildren<Button>();

            button.onClick.AddListener(() =>
            {
                OnClick(button);
            });
        }
    }

    private void OnClick(Button button)
    {
        if(button.name == "ClosePopUp")
        {
            notEnoughCoinsPopUp.SetActive(false);
        }
    }

    void OnEnable()
    {
        ShowReceivedInbox();

        notEnoughCoinsPopUp.SetActive(false);
    }

    void PopulateChallengeData()
    {
        SingleTon<IPLContestManager>.Instance.GetChallengeList(OnChallengesListReceived);
    }

    void PopulateFriendsRequests()
    {
        SingleTon<IPLContestManager>.Instance.GetPendingFriends(OnFriendReqsReceived);
    }

    void OnChallengesListReceived(List<ChallengeData> sentList, List<ChallengeData> receivedList)
    {
        sentDataList = sentList;
        receivedDataList = receivedList;
        // The lists are stored even while Friends is showing, but the view is left alone so friend
        // rows are not replaced by challenge rows.
        if (currentTabType == ChallengeFriendsManager.InboxType.Friends)
            return;

        ClearScrollViewContent();
        UpdateScrollViewContent();
    }

    void OnFriendReqsReceived(IPLContestManager.UserData[] sentList, IPLContestManager.UserData[] receivedList)
    {
        // A friend reply that arrives after the user moved to a challenge tab is dropped; nothing
        // from it is kept.
        if (currentTabType != ChallengeFriendsManager.InboxType.Friends)
            return;
        ClearScrollViewContent();
        UpdateScrollViewContentWithFriends(sentList, receivedList);
    }

    void UpdateScrollViewContent()
    {
        // Stays empty if the tab is neither Sent nor Received, which shows the warning with
        // whatever text it last held.
        List<ChallengeData> list = new List<ChallengeData>();

        if (currentTabType == ChallengeFriendsManager.InboxType.Sent)
        {
            list = sentDataList;
            WarningText.text = "You haven't sent any challenges recently.";
        }
        else if (currentTabType == ChallengeFriendsManager.InboxType.Received)
        {
            list = receivedDataList;
            WarningText.text = "You haven't received any challenges recently.";
        }

        // Example: three sent challenges on the Sent tab give three rows in order and a hidden
        // warning; zero give no rows and the sent-specific warning.
        if (list.Count > 0)
        {
            foreach (var item in list)
            {
                GameObject item_go = Instantiate(inboxItemPrefab, inboxScrollViewContent.transform);
                ChallengeInboxItem inboxMonoItem = item_go.GetComponent<ChallengeInboxItem>();
                inboxMonoItem.UpdateData(item, currentTabType);
            }
        }

        if(list.Count == 0)
        {
            WarningText.gameObject.SetActive(true);
        }
        else
        {
            WarningText.gameObject.SetActive(false);
        }
    }

    void UpdateScrollViewContentWithFriends(IPLContestManager.UserData[] sentList, IPLContestManager.UserData[] receivedList)
    {
        WarningText.text = "You have no friend requests pending.";

        // Sent requests are drawn first with true, then received ones with false, all in the same
        // container.
        if (sentList.Length > 0)
        {
            foreach (var item in sentList)
            {
                GameObject item_go = Instantiate(inboxItemPrefab, inboxScrollViewContent.transform);
                ChallengeInboxItem inboxMonoItem = item_go.GetComponent<ChallengeInboxItem>();
                inboxMonoItem.UpdateData(item, true);
            }
        }

        if(receivedList.Length > 0)
        {
            foreach (var item in receivedList)
            {
                GameObject item_go = Instantiate(inboxItemPrefab, inboxScrollViewContent.transform);
                ChallengeInboxItem inboxMonoItem = item_go.GetComponent<ChallengeInboxItem>();
                inboxMonoItem.UpdateData(item, false);
            }
        }

        // The warning shows only when both arrays are empty; a single sent request is enough to
        // hide it.
        if(sentList.Length == 0 && receivedList.Length == 0)
        {
            WarningText.gameObject.SetActive(true);
        }
        else
        {
            WarningText.gameObject.SetActive(false);
        }
    }

    void ClearScrollViewContent()
    {
        // Unity defers Destroy to the end of the frame, so the children stay in place during this
        // loop and briefly coexist with rows created right after it.
        foreach (Transform item in inboxScrollViewContent.transform)
        {
            Destroy(item.gameObject);
        }
    }

    void ShowSentInbox()
    {
        currentTabType = ChallengeFriendsManager.InboxType.Sent;
        PopulateChallengeData();
    }

    void ShowReceivedInbox()
    {
        currentTabType = ChallengeFriendsManager.InboxType.Received;
        PopulateChallengeData();
    }

    void ShowFriendInbox()
    {
        currentTabType = ChallengeFriendsManager.InboxType.Friends;
        PopulateFriendsRequests();
    }

    void OnValueChanged(Toggle toggle, bool isOn)
    {
        // A toggle turning off is ignored, so only the toggle turning on triggers a request.
        if (!isOn)
            return;

        if (toggle.name == "Sent")
        {
            ShowSentInbox();
        }
        else if (toggle.name == "Received")
        {
            ShowReceivedInbox();
        }
        else if (toggle.name == "Friend")
        {
            ShowFriendInbox();
        }
    }
}
