/*
 * Drives a panel where the user picks an opponent from a global player list or a friends list, or
 * invites someone by email. Awake routes child toggles and buttons to OnValueChanged and OnClick,
 * which dispatch on the object's name. OnEnable requests both lists from IPLContestManager and
 * rebuilds the scroll view, and each list's callback rebuilds it again when its data arrives. The
 * tab held in currentPanel decides which list fills the view and whether the invite panel shows.
 * Choosing a row stores its player id on ChallengeFriendsManager and opens either the confirm
 * panel or the over-selection panel.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class FriendSelectionManager : MonoBehaviour {

    public GameObject friendScrollViewPanel;
    public GameObject inviteFriendsPanel;

    public GameObject friendItemPrefab;
    public GameObject friendScrollViewContent;
    public InputField emailInputField;

    public GameObject confirmChallengePanel;
    public GameObject overSelectionPanel;
    public Button confirmPopUpSendButton;
    /// <summary>
    /// Set when a row's sendChallenge button is clicked and read by the SendFriendRequest case; it
    /// holds 0 until a row is chosen.
    /// </summary>
    private int selectedPlayerId;

    private List<IPLContestManager.UserData> globalList;
    private List<IPLContestManager.UserData> myFriendsList;

    public Text warningText;



    private enum FriendSelectionPanel
    {
        Global = 0,
        Friends = 1,
        Invite = 2,
    }
    /// <summary>
    /// Starts as Global (0) until a toggle is turned on.
    /// </summary>
    FriendSelectionPanel currentPanel;

    private void Awake()
    {
        globalList = new List<IPLContestManager.UserData>();
        myFriendsList = new List<IPLContestManager.UserData>();

        emailInputField = GetComponentInChildren<InputField>();

        // GetComponentsInChildren skips inactive objects by default, so only the toggles and
        // buttons that are active at Awake get listeners here.
        Toggle[] toggles = GetComponentsInChildren<Toggle>();
        foreach (var item in toggles)
        {
            item.onValueChanged.AddListener((bool value) =>
            {
                OnValueChanged(item, value);
            });
        }

        Button[] buttons = GetComponentsInChildren<Button>();
        foreach (var item in buttons)
        {
            item.onClick.AddListener(() =>
            {
                OnClick(item);
            });
        }

        confirmPopUpSendButton.onClick.AddListener(() =>
        {
            OnClick(confirmPopUpSendButton);
        });
    }

    private void OnEnable()
    {
        // Both requests are asynchronous. The rebuild below uses whatever lists are held now, and
        // each callback rebuilds again when its data arrives.
        PopulateGlobalListData();
        PopulateFriendsData();
        ClearScrollViewContent();
        UpdateScrollViewContent();
        TogglePanels();
    }

    private void TogglePanels()
    {
        if (currentPanel == FriendSelectionPanel.Invite)
        {
            inviteFriendsPanel.SetActive(true);
            friendScrollViewPanel.SetActive(false);
        }
        else
        {
            inviteFriendsPanel.SetActive(false);
            friendScrollViewPanel.SetActive(true);
        }
    }
    private void OnValueChanged(Toggle toggle, bool isOn)
    {
        // Only the toggle being turned on is handled, so one tab change is processed once.
        if (isOn == false)
        {
            return;
        }
        // Dispatch is by GameObject name. An unknown name keeps the current tab but still rebuilds
        // the view.
        switch (toggle.name)
        {
            case "Global":
                {
                    currentPanel = FriendSelectionPanel.Global;
                    break;
                }
            case "Friends":
                {
                    currentPanel = FriendSelectionPanel.Friends;
                    break;
                }
            case "Invite":
                {
                    currentPanel = FriendSelectionPanel.Invite;
                    break;
                }
            default:
                break;
        }
        ClearScrollViewContent();
        TogglePanels();
        UpdateScrollViewContent();
    }
    private void UpdateScrollViewContent()
    {
        // The Invite tab returns before touching the view, so its scroll content stays cleared.
        // The warning text is set first and shown only when the chosen list is empty.
        List<IPLContestManager.UserData> currentDataList;
        if (currentPanel == FriendSelectionPanel.Global)
        {
            currentDataList = globalList;
            warningText.text = "No players found. try again later.";
        }
        else if (currentPanel == FriendSelectionPanel.Friends)
        {
            currentDataList = myFriendsList;
            warningText.text = "You have no friends to send a challenge.";
        }
        else
        {
            return;
        }

        if (currentDataList.Count > 0)
        {
            foreach (var item in currentDataList)
            {
                GameObject friendItemObj = Instantiate(friendItemPrefab, friendScrollViewContent.transform);
                FriendsScrollViewItem scrollViewItem = friendItemObj.GetComponent<FriendsScrollViewItem>();
                scrollViewItem.UpdateData(item.userId, item.name, item.coinsEarned, item.challengesWon);

                Button button = friendItemObj.GetComponentInChildren<Button>();
                // Each row's button gets its own listener; destroying the row in
                // ClearScrollViewContent also removes it.
                button.onClick.AddListener(() =>
                {
                    OnClick(button);
                });
            }
            warningText.gameObject.SetActive(false);
        }
        else
        {
            warningText.gameObject.SetActive(true);
        }
    }

    private void ClearScrollViewContent()
    {
        foreach (Transform child in friendScrollViewContent.transform)
        {
            // Destroy takes effect at the end of the frame, so old rows are still children while
            // new ones are added in the same call.
            GameObject.Destroy(child.gameObject);
        }
    }

    public void OnClick(Button button)
    {
        switch (button.name)
        {
            case "sendChallenge":
                {
                    // Reads the id from a FriendsScrollViewItem on the button's ancestors, so the
                    // button must sit inside a row built from friendItemPrefab.
                    selectedPlayerId = button.GetComponentInParent<FriendsScrollViewItem>().playerId;
                    SingleTon<ChallengeFriendsManager>.Instance.opponentId = selectedPlayerId;
                    // From the Global tab the confirm popup opens, whose send button triggers
                    // SendFriendRequest; from the Friends tab the over-selection panel opens
                    // instead.
                    if (currentPanel == FriendSelectionPanel.Global)
                    {
                        confirmChallengePanel.SetActive(true);
                    }
                    else
                    {
                        overSelectionPanel.SetActive(true);
                    }
                    break;
                }
            case "EmailInvite":
                {
                    SingleTon<IPLContestManager>.Instance.SendFriendRequest(null, emailInputField.text, null);
                    break;
                }
            case "FbInvite":
                {
                    break;
                }
            case "SendFriendRequest":
                {
                    SingleTon<IPLContestManager>.Instance.SendFriendRequest(selectedPlayerId, null, OnFriendRequestSent);
                    break;
                }
            default:
                break;
        }
    }

    public void OnFriendRequestSent(bool success)
    {
        // Closes the confirm popup whatever the result.
        if (confirmChallengePanel.activeSelf)
        {
            confirmChallengePanel.SetActive(false);
        }
    }

    private void PopulateFriendsData()
    {
        SingleTon<IPLContestManager>.Instance.GetFriendList(OnFriendsDataReceived);
    }

    private void OnFriendsDataReceived(IPLContestManager.UserData[] userdata)
    {
        // The list is replaced, not appended to, so the fetch made on each OnEnable does not
        // duplicate rows.
        myFriendsList.Clear();
        myFriendsList.AddRange(userdata);
        ClearScrollViewContent();
        UpdateScrollViewContent();
    }

    private void PopulateGlobalListData()
    {
        SingleTon<IPLContestManager>.Instance.GetRandomPlayerList(OnRandomPlayersDataReceived);
    }

    private void OnRandomPlayersDataReceived(IPLContestManager.UserData[] userdata)
    {
        globalList.Clear();
        globalList.AddRange(userdata);
        ClearScrollViewContent();
        UpdateScrollViewContent();
    }
}
