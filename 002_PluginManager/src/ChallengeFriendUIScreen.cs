/*
 * Drives the challenge screen's four panels: inbox, friend selection, challenge confirmation and
 * over selection. Awake looks the panels up by child name. Escape and Close buttons shut whichever
 * panel is topmost. The other buttons move the player from the inbox to the friend list, then to
 * confirmation and the choice of overs. The chosen opponent id is stored in
 * ChallengeFriendsManager, and the overs toggles set selectedOvers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.UI;
using Privador.GameConsts.Enums;
using MeldeLia;

public class ChallengeFriendUIScreen : UIScreen
{
    GameObject inboxPanel;
    GameObject selectFriendPanel;
    GameObject confirmChallengePanel;

    /// <summary>
    /// This field is public so ChallengeInboxItem can open the panel when resending. Whatever is
    /// set in the inspector is replaced in Awake by the child named OverSelection.
    /// </summary>
    public GameObject overSelectionPanel;

    enum Overs { Three, Ten, Twenty, Thirty, Fifty }
    Overs selectedOvers;
    public override void Awake()
    {
        base.Awake();

        inboxPanel = GlobalHelper.FindChildGameObject(transform, "Inbox");
        selectFriendPanel = GlobalHelper.FindChildGameObject(transform, "SelectFriend");
        confirmChallengePanel = GlobalHelper.FindChildGameObject(transform, "ConfirmChallenge");
        overSelectionPanel = GlobalHelper.FindChildGameObject(transform, "OverSelection");
        // Three overs is the default until a toggle picks another value.
        selectedOvers = Overs.Three;
    }

    void OnEnable()
    {
        onEscape += OnBackButton;
        // During a contest task the screen opens on the friend list instead of the inbox.
        if (SingleTon<IPLContestManager>.Instance.isPlayingContestTask)
        {
            selectFriendPanel.SetActive(true);
            inboxPanel.SetActive(false);
        }
    }
    void OnDisable()
    {
        onEscape -= OnBackButton;
    }

    void OnBackButton()
    {
        // Panels are checked from the topmost down, so one back press closes only the over
        // selection, even if the confirmation panel beneath it is also active.
        if (overSelectionPanel.activeSelf)
        {
            overSelectionPanel.SetActive(false);
        }
        else if (confirmChallengePanel.activeSelf)
        {
            confirmChallengePanel.SetActive(false);
        }
        else if (selectFriendPanel.activeSelf)
        {
            // In a contest task the screen is left through GoBack, and the friend panel is still
            // swapped for the inbox afterwards.
            if (SingleTon<IPLContestManager>.Instance.isPlayingContestTask)
            {
                UIScreenManager.Instance.GoBack();
            }
            selectFriendPanel.SetActive(false);
            inboxPanel.SetActive(true);
        }
        else if (inboxPanel.activeSelf)
        {
            UIScreenManager.Instance.GoBack();
        }
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        // The match is case-sensitive. The per-friend buttons named with sendChallenge are caught
        // here, while the confirmation button named SendChallenge falls through to the switch.
        if (button.name.Contains("sendChallenge"))
        {
            // The opponent id comes from the FriendsScrollViewItem row that owns the pressed
            // button.
            SingleTon<ChallengeFriendsManager>.Instance.opponentId = button.GetComponentInParent<FriendsScrollViewItem>().playerId;
            confirmChallengePanel.SetActive(true);
            return;
        }

        if (button.name.Contains("Close"))
        {
            OnBackButton();
            return;
        }

        switch (button.name)
        {
            case "CreateChallenge":
                selectFriendPanel.SetActive(true);
                inboxPanel.SetActive(false);
                break;
            case "SendChallenge":
                {
                    confirmChallengePanel.SetActive(false);
                    overSelectionPanel.SetActive(true);
                }
                break;
            case "SendFriendRequest":
                confirmChallengePanel.SetActive(false);
                break;
            case "Play":
                {
                    break;
                }

            case "WatchVideo":
                {

                    break;
                }
            case "Coins":
                Debug.Log("Coins cloivkksf");
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.StoreCoinsScreen, true);
                break;

            case "FbInvite":
                StartCoroutine(PrivadorFb.GetInstance().FBInvite(OnInviteFreind));
                break;
            default:
                break;
        }
    }

    void OnInviteFreind(bool success)
    {
    }

    public override void OnValueChange(Toggle t, bool val)
    {
        base.OnValueChange(t, val);
        // Toggles also report being switched off, and only the one switched on sets the overs.
        // Changing from 3 to 10 overs therefore gives one update, not two.
        if (!val) return;
        switch (t.name)
        {
            case "Overs3":
                selectedOvers = Overs.Three;
                break;
            case "Overs10":
                selectedOvers = Overs.Ten;
                break;
            case "Overs30":
                selectedOvers = Overs.Thirty;
                break;
            case "Overs20":
                selectedOvers = Overs.Twenty;
                break;
            case "Overs50":
                selectedOvers = Overs.Fifty;
                break;
            default:
                break;
        }
    }
}
