using Privador.InternetConnectivity;
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class NavigationTests : GameTest
    {
        static UIScreen Open() => Object.FindObjectOfType<UIScreen>();
        static void Click(string name) => Play.Program.Execute("click " + name);

        [Fact]
        public void ScreensOpenGoBackAndIgnoreAnUnknownId()
        {
            StartToMenu();
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.IPLContestTermsAndInfo, true);
            Assert.Equal(UIEnums.UIScreenID.IPLContestTermsAndInfo, Open().screenID);
            Assert.True(GameObject.Find("TermsPanel").activeSelf);

            Click("Close");
            Assert.Equal(UIEnums.UIScreenID.MainMenu, Open().screenID);
            Assert.True(UIScreenManager.Instance.IsPrevScreenThis(UIEnums.UIScreenID.IPLContestTermsAndInfo));

            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Ex_Store);
            Assert.Equal(UIEnums.UIScreenID.MainMenu, Open().screenID);
            Assert.Contains(errors, e => e.Contains("Ex_Store"));

            UIScreenManager.Instance.GoToScreen();
            Assert.Null(Open());
        }

        [Fact]
        public void EscapeGoesToTheScreensOwnHandlerWhileItIsOpen()
        {
            StartToMenu();
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.LastWeeksWinnerScreen, true);
            LastWeeksWinnerScreen winners = Object.FindObjectOfType<LastWeeksWinnerScreen>();
            Assert.NotNull(winners.onEscape);

            Play.Program.Execute("key Escape");
            Assert.Equal(UIEnums.UIScreenID.MainMenu, Open().screenID);
            Assert.Null(winners.onEscape);
        }

        [Fact]
        public void PopupsAskAndInform()
        {
            StartToMenu();
            string answer = null;
            UIPopUpManager.Instance.ShowPopup("Start a new game?", () => answer = "yes", () => answer = "no");
            Assert.Contains("Start a new game?", Play.Program.Show());
            Click("No");
            Assert.Equal("no", answer);
            Assert.DoesNotContain("popup", Play.Program.Show());

            System.Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", "0");
            try { Assert.False(OnlinedConnectivity.Instance.IsNetReachable(true)); }
            finally { System.Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", null); }
            Assert.Contains("No internet connection", Play.Program.Show());
            Click("Ok");
            Assert.DoesNotContain("popup", Play.Program.Show());
        }

        [Fact]
        public void ExitPopupTogglesAndYesQuits()
        {
            StartToMenu();
            DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive());
            Assert.True(DefaultUI.Instance.isExitPopupActive());
            Click("Yes");
            Assert.True(Host.QuitRequested);
            Assert.Empty(errors);
        }
    }
}
