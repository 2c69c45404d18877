/*
 * Shows the end-of-week contest screen. On each enable it asks IPLContestManager for the previous
 * contest's leaderboard, which fills three tier texts through a callback. It also starts a
 * coroutine that waits, frame by frame, for the previous week's reward images before showing them.
 * The enter button first checks the network. It then opens the contest screen directly for a
 * logged-in non-guest, logs into the contest first when a Facebook or Google Play Games session
 * exists, or else hides itself and opens the sign-in pop-up.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Privador.Network;
using System.Collections.Generic;
using Privador.UI;
using static Privador.UI.UIEnums;

public class IPLContestWeekEndScreen : MonoBehaviour {

    public Text weekCompletedText;
    public Text tierOneWinners;
    public Text tierTwoWinners;
    public Text tierThreeWinners;
    public Text nextContestText;

    public List<Image> rewardImages;
    public Button closeButton;
    public Button enterButton;

    public GameObject signInPopUp;
    /// <summary>
    /// Listeners are added in Awake, which runs once, so enabling the screen again does not add
    /// them twice.
    /// </summary>
    void Awake()
    {
        closeButton.onClick.AddListener(OnClose);
        enterButton.onClick.AddListener(OnEnterContest);
    }

    // Shown at a new week: last week's board fills the tiers, and the reward images come in.
    void OnEnable()
    {
        SingleTon<IPLContestManager>.Instance.GetPreviousContestLeaderboard(OnLeaderBoardsReceived);
        StartCoroutine(LoadRewardImages());
    }

    IEnumerator LoadRewardImages()
    {
        // Polls once per frame until the manager's flag is set; if it never is, the coroutine
        // waits until the object is disabled.
        while(!SingleTon<IPLContestManager>.Instance.loadedPreviousWeekRewardImages)
        {
            yield return new WaitForEndOfFrame();
        }

        // Images are assigned only when the counts match exactly; otherwise every slot keeps its
        // current sprite.
        if (rewardImages.Count == SingleTon<IPLContestManager>.Instance.previousWeekRewardImages.Count)
        {
            for (int i = 0; i < rewardImages.Count; i++)
            {
                rewardImages[i].sprite = SingleTon<IPLContestManager>.Instance.previousWeekRewardImages[i];
            }
        }
    }



    public void OnLeaderBoardsReceived(IPLContestManager.UserContestLeaderboardData[] data, IPLContestManager.UserContestLeaderboardData[] nearByData)
    {
        string firstTeirNames = string.Empty;
        string secondTeirNames = string.Empty;
        string thirdTeirNames = string.Empty;
        // With fewer than 20 entries all three tier texts are set to empty. Otherwise entries 0-2
        // fill tier one, 3-9 tier two and 10-19 tier three, joined with commas: 3, 7 and 10 names.
        // Entries past index 19 and nearByData are not shown.
        if (data.Length >= 20)
        {
            for (int i = 0; i < 2; i++)
            {
                firstTeirNames = firstTeirNames + data[i].name + ", ";
            }
            firstTeirNames = firstTeirNames + data[2].name;

            for (int i = 3; i < 9; i++)
            {
                secondTeirNames = secondTeirNames + data[i].name + ", ";
            }
            secondTeirNames = secondTeirNames + data[9].name;

            for (int i = 10; i < 19; i++)
            {
                thirdTeirNames = thirdTeirNames + data[i].name + ", ";
            }
            thirdTeirNames = thirdTeirNames + data[19].name;
        }


        tierOneWinners.text = firstTeirNames;
        tierTwoWinners.text = secondTeirNames;
        tierThreeWinners.text = thirdTeirNames;
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// When the network is unreachable, the press does nothing.
    /// </summary>
    public void OnEnterContest()
    {
        if (OnlinedConnectivity.Instance.IsNetReachable(true))
        {
            if (SingleTon<NetworkManager>.Instance.IsLoggedIn && !SingleTon<NetworkManager>.Instance.isGuest)
            {

                UIScreenManager.Instance.GoToScreen(UIScreenID.IPLContest, true);
                gameObject.SetActive(false);
            }
            else if (MeldeLia.PrivadorFb.GetInstance().IsLoggedIn() || MeldeLia.PrivadorGPGS.GetInstance().isLoggedIn())
            {
                // The screen stays open until the login callback reports success; a failed login
                // leaves it open.
                SingleTon<IPLContestManager>.Instance.Login((success, data) => { OnLoginToIPLContest(success, data, UIScreenID.IPLContest); }, false);

            }
            else
            {
                gameObject.SetActive(false);
                signInPopUp.SetActive(true);
                // The pop-up is told which screen to open after sign-in.
                signInPopUp.gameObject.GetComponent<SignIn>().SignInMethod(UIScreenID.IPLContest);
            }
        }
    }

    /// <summary>
    /// Callback from IPL Contest Login
    /// </summary>
    /// <param name="Success">Success.</param>
    /// <param name="userdata">Userdata.</param>
    void OnLoginToIPLContest(bool Success, IPLContestManager.UserData userdata, UIScreenID screenId)
    {
        if (Success)
        {
            UIScreenManager.Instance.GoToScreen(screenId, true);
            gameObject.SetActive(false);
        }
    }
}
