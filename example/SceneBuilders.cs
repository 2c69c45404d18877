using System;
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// Plays each scene's part: creates its root objects with the program's own components and sets
    /// what the scene holds (screen ids, the buttons the screens handle by name, server URLs).
    /// </summary>
    public static class SceneBuilders
    {
        public static void Register(string serverUrl)
        {
            Host.RegisterScene("Logos", () => BuildSplash(serverUrl));
            Host.RegisterScene("Menu", () => BuildMenu(serverUrl));
        }

        static void BuildSplash(string serverUrl)
        {
            GameObject root = new GameObject("Logos");
            Logos logos = root.AddComponent<Logos>();
            GameObject sponsor = Child("SponsorLogo", root.transform, typeof(Image), typeof(Brandeditem));
            sponsor.GetComponent<Brandeditem>().itemType = Branding.BrandPlacement.Splash;
            logos.logos = new[] { Child("CompanyLogo", root.transform, typeof(Image)), sponsor };
            GameObject loading = Child("LoadingScreen", root.transform);
            Label(loading.transform, "LoadingText", "Loading game data...");
            loading.SetActive(false);
            logos.bundleVersionChecker = Child("BundleVersionChecker", root.transform).AddComponent<BundleVersionChecker>();
            logos.bundleVersionChecker.url = serverUrl;
            logos.serverTimerGetter = Child("ServerTimerGetter", root.transform).AddComponent<ServerTimerGetter>();
            logos.serverTimerGetter.url = serverUrl;
        }

        static void BuildMenu(string serverUrl)
        {
            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<UIScreenManager>();
            new GameObject("UIHelper").AddComponent<Privador.UI.UIHelper>();

            GameObject credits = Screen<CreditsUI>(canvas.transform, "Credits", UIEnums.UIScreenID.Credits);
            Credits scroller = credits.AddComponent<Credits>();
            scroller.m_CreditsTextFile = Resources.Load<TextAsset>("Credits");
            scroller.m_CreditsDisplay = Label(credits.transform, "CreditsText", "").GetComponent<Text>();

            GameObject terms = Screen<IplContestTermsUI>(canvas.transform, "IPLContestTermsAndInfo", UIEnums.UIScreenID.IPLContestTermsAndInfo);
            IplContestTermsUI termsUI = terms.GetComponent<IplContestTermsUI>();
            termsUI.termsPanel = Child("TermsPanel", terms.transform);
            Label(termsUI.termsPanel.transform, "TermsText", "Contest terms and conditions");
            termsUI.infoPanel = Child("InfoPanel", terms.transform);
            Label(termsUI.infoPanel.transform, "InfoText", "How the contest works");
            ButtonNamed(terms.transform, "Close");
            terms.SetActive(false);

            GameObject winners = Screen<LastWeeksWinnerScreen>(canvas.transform, "LastWeeksWinnerScreen", UIEnums.UIScreenID.LastWeeksWinnerScreen);
            ButtonNamed(winners.transform, "Close");
            winners.SetActive(false);

            new GameObject("PrivadorGPGS").AddComponent<MeldeLia.PrivadorGPGS>();
            new GameObject("PrivadorAnalytics").AddComponent<PrivadorAnalytics>();
            GameObject signIn = Child("SignInPopup", canvas.transform, typeof(SignIn));
            Label(signIn.transform, "SignInText", "Sign in with Google or Facebook to take part");
            SignIn signInPopup = signIn.GetComponent<SignIn>();
            signInPopup.Google = ButtonNamed(signIn.transform, "Google");
            signInPopup.Facebook = ButtonNamed(signIn.transform, "Facebook");
            signInPopup.Close = ButtonNamed(signIn.transform, "Close");
            signIn.SetActive(false);
            ButtonNamed(Child("InviteFriends", canvas.transform, typeof(InviteFriendsManager)).transform, "Invite");
            GameObject matchMaker = new GameObject("MatchMaker", typeof(HttpWebHelper));
            matchMaker.AddComponent<MatchMaker>().rootUrl = serverUrl + "/matchmaking";

            GameObject popups = Child("PopUps", canvas.transform);
            popups.AddComponent<UIPopUpManager>();
            GameObject popup = Child("Popup", popups.transform);
            Label(popup.transform, "Title", "");
            Label(popup.transform, "Message", "");
            ButtonNamed(popup.transform, "Yes");
            ButtonNamed(popup.transform, "No");
            ButtonNamed(popup.transform, "Ok");

            GameObject defaultUI = Child("DefaultUI", canvas.transform);
            defaultUI.AddComponent<DefaultUI>();
            GameObject exit = Child("ExitPopup", defaultUI.transform);
            Label(exit.transform, "ExitText", TextUtils.Get(Locale.CONFIRM_EXIT_TITLE));
            ButtonNamed(exit.transform, "Yes");
            ButtonNamed(exit.transform, "No");
        }

        static GameObject Screen<T>(Transform parent, string name, UIEnums.UIScreenID id) where T : UIScreen
        {
            GameObject go = Child(name, parent, typeof(T));
            go.GetComponent<T>().screenID = id;
            return go;
        }

        public static GameObject Child(string name, Transform parent, params Type[] components)
        {
            GameObject go = new GameObject(name, components);
            go.transform.SetParent(parent, false);
            return go;
        }

        static GameObject Label(Transform parent, string name, string text)
        {
            GameObject go = Child(name, parent, typeof(Text));
            go.GetComponent<Text>().text = text;
            return go;
        }

        public static Button ButtonNamed(Transform parent, string name)
        {
            GameObject go = Child(name, parent, typeof(Image), typeof(Button));
            Label(go.transform, "Text", name);
            return go.GetComponent<Button>();
        }
    }
}
