/*
 * Gates the Challenge Friends and Gift screens behind connectivity and sign-in. Each button
 * returns at once if the network check fails. A logged-in, non-guest network user goes straight to
 * the screen. A player signed into Facebook or Google Play Games is first logged into the contest
 * service and moves on only when that succeeds. Anyone else gets the sign-in popup, which is told
 * which screen to open afterwards. Escape closes that popup before it leaves the screen.
 */
using UnityEngine;
using UnityEngine.Events;
using Privador;
using Privador.UI;
using Privador.GameConsts.Enums;
using Privador.Network;
using UnityEngine.UI;
using Privador.Ads;
using MeldeLia;

public class ChallengeFriendUI : UIScreen
{
    public GameObject signInPopUp;

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "ChallengeFriends":
                if (!OnlinedConnectivity.Instance.IsNetReachable(true)) return;
                if (SingleTon<NetworkManager>.Instance.IsLoggedIn && !SingleTon<NetworkManager>.Instance.isGuest)
                {
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ChallengeFriends, true);
                }
                else if (PrivadorFb.GetInstance().IsLoggedIn() || PrivadorGPGS.GetInstance().isLoggedIn())
                {
                    // The target screen is captured in the lambda, so the shared login callback
                    // knows where to go once login finishes.
                    SingleTon<IPLContestManager>.Instance.Login((bool success, IPLContestManager.UserData data) => { OnLoginToIPLContest(success, data, UIEnums.UIScreenID.ChallengeFriends); });
                }
                else
                {
                    signInPopUp.SetActive(true);
                    signInPopUp.gameObject.GetComponent<SignIn>().SignInMethod(UIEnums.UIScreenID.ChallengeFriends);
                }
                break;
            case "GiftScreen":
                if (!OnlinedConnectivity.Instance.IsNetReachable(true)) return;
                if (SingleTon<NetworkManager>.Instance.IsLoggedIn && !SingleTon<NetworkManager>.Instance.isGuest)
                {
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.GiftScreen, true);
                }
                else if (PrivadorFb.GetInstance().IsLoggedIn() || PrivadorGPGS.GetInstance().isLoggedIn())
                {
                    SingleTon<IPLContestManager>.Instance.Login((bool success, IPLContestManager.UserData data) => { OnLoginToIPLContest(success, data, UIEnums.UIScreenID.GiftScreen); });
                }
                else
                {
                    signInPopUp.SetActive(true);
                    signInPopUp.gameObject.GetComponent<SignIn>().SignInMethod(UIEnums.UIScreenID.GiftScreen);
                }
                break;

        }
    }

    private void OnEnable()
    {
        // Adding the handler in OnEnable and removing it in OnDisable keeps exactly one handler
        // attached, however often the screen is toggled.
        onEscape += OnEscape;
    }
    private void OnDisable()
    {
        onEscape -= OnEscape;
    }
    public void OnEscape()
    {
        if (signInPopUp != null && signInPopUp.activeSelf)
        {
            signInPopUp.SetActive(false);
            return;
        }
        UIScreenManager.Instance.GoBack();
    }

    void OnLoginToIPLContest(bool Success, IPLContestManager.UserData userdata, UIEnums.UIScreenID screenId)
    {
        // A failed login leaves the player on this screen with no message. The returned user data
        // is not used.
        if (Success)
        {
            UIScreenManager.Instance.GoToScreen(screenId, true);
        }
    }
}
