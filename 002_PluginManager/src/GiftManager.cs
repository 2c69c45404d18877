/*
 * Runs a gift inbox screen with four toggle-driven tabs: received gifts, sent gifts, friends to
 * send to, and an invite panel. Picking a tab sets currentTabType and asks the contest manager
 * singleton for data. The reply refills the lists and rebuilds rows under GiftScrollViewContent,
 * and it checks currentTabType so that a late reply does not draw over another tab. Friend rows
 * post a fixed coin gift, and GiftScreenItem rows claim a received gift. While a SendGift contest
 * task runs, a successful send or leaving the screen goes to the task end screen, with
 * contestGiftSent set to true or false.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MeldeLia;
using Privador.UI;
using Privador;


public class GiftManager : UIScreen
{
    /// <summary>
    /// Both gift lists are cleared and refilled in place by OnPendingGiftsDataReceived.
    /// friendsList, by contrast, is replaced by whatever list reference the friends callback hands
    /// over.
    /// </summary>
    List<IPLContestManager.GiftData> receivedGiftList = null;
    List<IPLContestManager.GiftData> sentGiftList = null;
    List<IPLContestManager.UserData> friendsList = null;
    public enum InboxType
    {
        None,
        Sent,
        Received,
        Send,
        InviteFriend
    }

    /// <summary>
    /// Item ids are cast to and from the int itemId of GiftData, so the member order fixes the ids:
    /// Coins is 0, Bat is 1 and Ball is 2. A row's text prints the member name, for example
    /// "Coins".
    /// </summary>
    public enum ItemType
    {
        Coins,
        Bat,
        Ball
    }

    /// <summary>
    /// Starts as Received, so the UpdateScrollViewContent call in Awake draws the received list and
    /// its empty-state text.
    /// </summary>
    InboxType currentTabType = InboxType.Received;

    private string ConvertedData;

    public GameObject GiftScrollViewContent;
    public GameObject receivedGiftPrefab;
    public GameObject SentGiftPrefab;
    public GameObject FriendGiftPrefab;
    public GameObject SendGiftsPopup;
    public Text warningText;

    /// <summary>
    /// The lists are created here, before any data request can call back. At this point they are
    /// empty, so the first draw only shows the "haven't received" warning.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        receivedGiftList = new List<IPLContestManager.GiftData>();
        sentGiftList = new List<IPLContestManager.GiftData>();
        friendsList = new List<IPLContestManager.UserData>();
        UpdateScrollViewContent();
    }

    public GameObject inviteFriendsPanel;

    private void OnEnable()
    {
        onEscape += OnEscape;
        Debug.Log("OnEnable");
        // Setting isOn fires OnValueChange, which loads that tab. OnDisable turns every toggle
        // off, so this assignment is a real change each time the screen opens and the handler is
        // not skipped.
        if (SingleTon<IPLContestManager>.Instance.isPlayingContestTask)
        {
            GlobalHelper.FindChildGameObject(this.transform, "SendToggle").GetComponent<Toggle>().isOn = true;
        }
        else
        {
            GlobalHelper.FindChildGameObject(this.transform, "ReceivedToggle").GetComponent<Toggle>().isOn = true;
        }
        warningText.enabled = true;
        TogglePanels();
    }

    private void OnDisable()
    {
        // Resetting all four toggles lets the next OnEnable's isOn = true count as a change. It
        // also restores the scroll view over the invite panel for the next visit.
        GlobalHelper.FindChildGameObject(this.transform, "ReceivedToggle").GetComponent<Toggle>().isOn = false;
        GlobalHelper.FindChildGameObject(this.transform, "SentToggle").GetComponent<Toggle>().isOn = false;
        GlobalHelper.FindChildGameObject(this.transform, "SendToggle").GetComponent<Toggle>().isOn = false;
        GlobalHelper.FindChildGameObject(this.transform, "InviteFriends").GetComponent<Toggle>().isOn = false;
        inviteFriendsPanel.SetActive(false);
        GiftScrollViewContent.SetActive(true);
        // Removing the handler here balances the += in OnEnable, so repeated enable and disable
        // cycles do not stack OnEscape calls.
        onEscape -= OnEscape;
        Debug.Log("OnEnable");
    }

    void OnEscape()
    {
        Debug.Log("OnEnable");
        // Escape closes the send popup first; only a second press leaves the screen.
        if (SendGiftsPopup.activeSelf)
        {
            SendGiftsPopup.SetActive(false);

        }
        else
        {
            // Leaving during a SendGift task without a successful send records contestGiftSent as
            // false and goes to the task end screen instead of back.
            if (SingleTon<IPLContestManager>.Instance.isPlayingContestTask && SingleTon<IPLContestManager>.Instance.currentTask.type == IPLContestManager.ContestTaskType.SendGift)
            {
                SingleTon<IPLContestManager>.Instance.contestGiftSent = false;
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.TaskEndScreen, true);
            }
            else
            {
                UIScreenManager.Instance.GoBack();
            }
        }
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "Close":
                OnEscape();
                break;

            case "SendGift":
                // This closes the popup and, for a SendGift task, goes to the task end screen
                // without changing contestGiftSent.
                SendGiftsPopup.SetActive(false);
                if (SingleTon<IPLContestManager>.Instance.isPlayingContestTask && SingleTon<IPLContestManager>.Instance.currentTask.type == IPLContestManager.ContestTaskType.SendGift)
                {
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.TaskEndScreen, true);
                }
                break;

            case "Claim":
                // Claiming is handled by each GiftScreenItem through its own button listener, not
                // here.
                break;

            case "Coins":
                Debug.Log("Clickend coins");
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.StoreCoinsScreen, true);
                break;

            case "FbInvite":
                // The invite coroutine runs on this component, and its result callback does
                // nothing.
                StartCoroutine(PrivadorFb.GetInstance().FBInvite(OnInviteFreind));
                break;

        }
    }

    void OnInviteFreind(bool success)
    {
    }

    void ShowSentInbox()
    {
        // One request returns both the sent and received lists; which list is drawn depends on
        // currentTabType when the reply is handled.
        PopulateGifts();
        currentTabType = InboxType.Sent;
        TogglePanels();
    }

    void ShowReceivedInbox()
    {
        PopulateGifts();
        currentTabType = InboxType.Received;
        TogglePanels();
    }

    void ShowSendInbox()
    {
        PopulateFriendList();
        currentTabType = InboxType.Send;
        TogglePanels();
    }

    void ShowInviteFriend()
    {
        // No data is requested; only the panels are swapped.
        currentTabType = InboxType.InviteFriend;
        TogglePanels();
    }

    public override void OnValueChange(Toggle toggle, bool isOn)
    {
        Debug.Log("value changed " + toggle.name + " is on " + isOn);
        base.OnValueChange(toggle, isOn);
        // Only the toggle turning on loads its tab; the one turning off fires too.
        if (!isOn)
            return;
        if (toggle.name == "SentToggle")
        {
            ShowSentInbox();
        }
        else if (toggle.name == "ReceivedToggle")
        {
            ShowReceivedInbox();

        }
        else if (toggle.name == "SendToggle")
        {
            ShowSendInbox();
        }
        else if (toggle.name == "InviteFriends")
        {
            ShowInviteFriend();
        }
    }

    void TogglePanels()
    {
        // Two separate switches hide the warning. warningText.enabled is set here per tab, while
        // its GameObject's active state is set by the content methods depending on whether there
        // are rows.
        if(currentTabType == InboxType.InviteFriend)
        {
            warningText.enabled = false;
            inviteFriendsPanel.SetActive(true);
            GiftScrollViewContent.SetActive(false);
        }
        else
        {
            warningText.enabled = true;
            inviteFriendsPanel.SetActive(false);
            GiftScrollViewContent.SetActive(true);
        }
    }

    void PopulateGifts()
    {
        SingleTon<IPLContestManager>.Instance.GetPendingGifts(OnPendingGiftsDataReceived);
    }

    void OnPendingGiftsDataReceived(IPLContestManager.GiftData[] sentData, IPLContestManager.GiftData[] receivedData)
    {
        sentGiftList.Clear();
        receivedGiftList.Clear();
        // A null or empty array leaves the list empty, so the tab shows its warning text.
        if (sentData == null || sentData.Length == 0)
        {
        }
        else
        {
            sentGiftList.AddRange(sentData);
        }

        if (receivedData == null || receivedData.Length == 0)
        {
        }
        else
        {
            receivedGiftList.AddRange(receivedData);
        }

        // A reply arriving after the user has gone to the Send tab leaves the friend rows alone.
        if (currentTabType == InboxType.Send)
            return;

        // Old rows are destroyed at the end of the frame while the new rows are made now, so the
        // rebuild shows no empty gap.
        ClearScrollViewContent();
        UpdateScrollViewContent();
    }

    void PopulateFriendList()
    {
        SingleTon<IPLContestManager>.Instance.GetGiftableFriends(OnFriendsListReceived);
    }

    void OnFriendsListReceived(List<IPLContestManager.UserData> userData)
    {
        // Only the Send tab's rows are cleared. UpdateFriendContent itself returns unless the tab
        // is Send, so a reply arriving on another tab only updates friendsList.
        friendsList = userData;
        if (currentTabType == InboxType.Send)
            ClearScrollViewContent();
        UpdateFriendContent();
    }

    void UpdateScrollViewContent()
    {
        List<IPLContestManager.GiftData> dataList;
        GameObject prefab;

        // Any tab other than Sent, including Send and None, takes the received list and prefab.
        if (currentTabType == InboxType.Sent)
        {
            dataList = sentGiftList;
            prefab = SentGiftPrefab;
            warningText.text = "You haven't sent any gifts recently.";
        }
        else
        {
            dataList = receivedGiftList;
            prefab = receivedGiftPrefab;
            warningText.text = "You haven't received any gifts recently.";
        }

        if (dataList.Count > 0)
        {
            warningText.gameObject.SetActive(false);
            //populate pending GiftsList
            foreach (var gift in dataList)
            {
                // Each row's GiftScreenItem builds its own sentence from the gift and handles its
                // own claim.
                GameObject row = Instantiate(prefab, GiftScrollViewContent.transform);
                GiftScreenItem tableItem = row.GetComponent<GiftScreenItem>();
                tableItem.UpdateData(gift);
            }
        }
        else
        {
            warningText.gameObject.SetActive(true);
        }
    }

    void UpdateFriendContent()
    {
        if (currentTabType != InboxType.Send)
            return;

        warningText.gameObject.SetActive(false);

        if (friendsList != null && friendsList.Count > 0)
        {
            warningText.gameObject.SetActive(false);
            foreach (var friend in friendsList)
            {
                GameObject row = Instantiate(FriendGiftPrefab, GiftScrollViewContent.transform);

                // The listener captures the row's button, and FriendSendButton finds the friend
                // from it through the parent FriendListItem.
                var button = row.GetComponentInChildren<Button>();
                if (button != null)
                {
                    button.onClick.AddListener(() => FriendSendButton(button));
                }
                FriendListItem tableItem = row.GetComponent<FriendListItem>();
                tableItem.UpdateData(friend.name, friend.userId, friend.imageUrl);
            }
        }
        else
        {
            warningText.text = "No friends to send gifts.";
            warningText.gameObject.SetActive(true);
        }
    }

    private void FriendSendButton(Button button)
    {
        // With no network the click does nothing: no request is made and the row stays.
        if (!OnlinedConnectivity.Instance.IsNetReachable())
        {
            return;
        }
        FriendListItem friend = button.GetComponentInParent<FriendListItem>();

        // Every send is itemId 0 (Coins) with quantity 500, and it carries the current user's id,
        // name and image as the sender.
        IPLContestManager.GiftData gift = new IPLContestManager.GiftData(SingleTon<IPLContestManager>.Instance.userData.userId, friend.playerId, (int)ItemType.Coins, 500, SingleTon<IPLContestManager>.Instance.userData.name, SingleTon<IPLContestManager>.Instance.userData.imageUrl);
        SingleTon<IPLContestManager>.Instance.SendGift(gift, (success) =>
        {
            OnGiftSent(success, button);
        });
    }

    void OnGiftSent(bool success,Button button)
    {
        // A successful send removes that friend's row, so the same friend cannot be sent another
        // gift from this list. A failed send leaves the row in place.
        if (success)
        {
            FriendListItem friend = button.GetComponentInParent<FriendListItem>();
            if (friend != null)
            {
                Destroy(friend.gameObject);

                if (SingleTon<IPLContestManager>.Instance.isPlayingContestTask && SingleTon<IPLContestManager>.Instance.currentTask.type == IPLContestManager.ContestTaskType.SendGift)
                {
                    // Marks the contest task's gift as sent before going to the task end screen,
                    // the counterpart of the false that OnEscape sets.
                    SingleTon<IPLContestManager>.Instance.contestGiftSent = true;
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.TaskEndScreen, true);
                }
            }
        }
    }

    void ClearScrollViewContent()
    {
        // The warning text is blanked; the content methods that follow set the text for the new
        // tab.
        warningText.text = string.Empty;
        foreach (Transform child in GiftScrollViewContent.transform)
        {
            Destroy(child.gameObject);
        }
    }

    struct FriendData
    {
        public string playerName;
        public string playerId;
    };
}

/// <summary>
/// One inbox row: UpdateData stores the gift and writes its sentence, and the optional claim button
/// accepts the gift from its sender and removes the row on success.
/// </summary>
public class GiftScreenItem : MonoBehaviour
{
    public IPLContestManager.GiftData data;
    public bool isReceived;

    public Text description;

    public GameObject claimButton;

    public bool isRewardAvailable;

    void Awake()
    {
        if (claimButton != null)
        {
            // Awake runs during Instantiate, before UpdateData, so the listener only reads data
            // later, when it is clicked.
            claimButton.GetComponent<Button>().onClick.AddListener(ClaimGift);
        }
    }

    public void UpdateData(IPLContestManager.GiftData gift)
    {
        data = gift;
        // Example: receiverId equal to the user's id, itemQuantity 500 and itemId 0 give
        // "<friendName> has sent you 500 Coins". An itemId outside 0 to 2 prints as a bare number.
        description.text = CreateGiftItemText(data.friendName.ToString(), data.itemQuantity, (GiftManager.ItemType)data.itemId);
    }

    string CreateGiftItemText(string name, int quantity, GiftManager.ItemType item)
    {
        if (data.receiverId == SingleTon<IPLContestManager>.Instance.userData.userId)
        {
            return name + " has sent you " + quantity + " " + item;
        }
        else
        {
            return "You have sent " + quantity + " " + item + " to " + name;
        }
    }

    public void ClaimGift()
    {
        // The gift is accepted by its senderId alone, not by any id of the gift itself.
        SingleTon<IPLContestManager>.Instance.AcceptGift(data.senderId,OnGiftAccepted);
    }

    void OnGiftAccepted(bool success)
    {
        if(success)
        {
            // Only coins are credited locally. A Bat or Ball gift removes its row without adding
            // anything here.
            if (data.itemId == (int)GiftManager.ItemType.Coins)
            {
                SingleTon<StoreManager>.Instance.AddCoins(data.itemQuantity, false);
            }
            Destroy(this.gameObject);
        }
    }
}
