/*
 * Drives the menu through the test program's text commands ("click" plus an object name, or "key"
 * plus a key), then checks the result by finding the open UIScreen and panel objects in the scene.
 * Each test starts from the menu that StartToMenu brings up.
 */
using Privador.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class NavigationTests : GameTest
    {
        /// <summary>
        /// Looked up again on every call, so it always shows the screen after the latest click.
        /// </summary>
        static UIScreen Open() => Object.FindObjectOfType<UIScreen>();
        static void Click(string name) => Play.Program.Execute("click " + name);

        [Fact]
        public void TermsAndInfoOpenTheirPanelAndCloseBackToTheMenu()
        {
            StartToMenu();
            Click("IPLContestTerms");
            Assert.Equal(UIEnums.UIScreenID.IPLContestTermsAndInfo, Open().screenID);
            Assert.True(GameObject.Find("TermsPanel").activeSelf);
            // GameObject.Find skips inactive objects, so a null here means the other panel is not
            // showing.
            Assert.Null(GameObject.Find("InfoPanel"));

            Click("Close");
            Assert.Equal(UIEnums.UIScreenID.MainMenu, Open().screenID);
            Click("IPLContestInfo");
            Assert.True(GameObject.Find("InfoPanel").activeSelf);
            Assert.Null(GameObject.Find("TermsPanel"));
        }

        [Fact]
        public void EscapeOnTheMenuAsksToExitAndYesQuitsWithoutAnotherFrame()
        {
            StartToMenu();
            Play.Program.Execute("key Escape");
            Assert.Contains("Do you want to exit?", Play.Program.Show());
            Click("No");
            Assert.DoesNotContain("Do you want to exit?", Play.Program.Show());
            Play.Program.Execute("key Escape");
            Click("Yes");
            // Checked right after the click with no frame run, so the quit request is made inside
            // the click itself.
            Assert.True(Host.QuitRequested);
            Assert.Empty(errors);
        }
    }
}
