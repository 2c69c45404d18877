/*
 * Shows a sign-in popup that logs in with Google Play Games or Facebook and then logs into the
 * contest server, opening a chosen screen on success. SignInMethod must be called first to attach
 * the button handlers and store that screen. A successful platform login saves the user's id in
 * PlayerPrefs before the server login runs.
 */
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;
using MeldeLia;

public class SignIn : MonoBehaviour {
    public GameObject emailWarning;
    public GameObject emailInputField;
    public GameObject emailText;
    public Button Google;
    public Button Facebook;
    public Button Close;

    UIEnums.UIScreenID nextScreen;
    // Use this for initialization
    public void SignInMethod(UIEnums.UIScreenID nextScreenToShow) {
        // The listeners of an earlier showing are removed first, so one click acts once.
        Close.onClick.RemoveListener(OnClose);
        Close.onClick.AddListener(OnClose);
        Google.gameObject.SetActive(true);
        Google.onClick.RemoveListener(OnGoogleClick);
        Google.onClick.AddListener(OnGoogleClick);
        Facebook.gameObject.SetActive(true);
        Facebook.onClick.RemoveListener(OnFacebookClick);
        Facebook.onClick.AddListener(OnFacebookClick);
        nextScreen = nextScreenToShow;
    }

    void OnGoogleClick() {
			// The result arrives in OnLoggedIntoGoggle; the popup stays open until that reports
			// success.
			PrivadorGPGS.GetInstance().Activate(OnLoggedIntoGoggle,false);
    }

    void OnLoggedIntoGoggle(bool success) {
        if (success) {
            OnClose();
            PlayerPrefs.SetString("googleId", PrivadorGPGS.GetInstance().GetUserId());
            LoginToServer();
        }

    }

    void OnFacebookClick() {
			PrivadorFb.GetInstance().CallFBLogin(OnLoggedIntoFB);
			// Unlike the Google path, the popup is closed as soon as the Facebook login is
			// started.
			OnClose();
    }

    void OnLoggedIntoFB(bool success) {
        if (success) {
            OnClose();
            PlayerPrefs.SetString("facebookId", PrivadorFb.GetInstance().GetFBId());
            LoginToServer();
        }

    }

    void LoginToServer() {
        SingleTon<IPLContestManager>.Instance.Login(onLoginToServer);
    }

    void onLoginToServer(bool success, IPLContestManager.UserData userData) {
        // On a failed server login nothing navigates, and the popup, already closed, stays closed.
        if (success) {
            UIScreenManager.Instance.GoToScreen(nextScreen);
        }
    }

    void OnClose() {
        gameObject.SetActive(false);
    }
}
