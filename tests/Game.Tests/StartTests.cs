/*
 * Starts the program from its splash scene and checks when it reaches the menu. It must wait until
 * game data and server time are in, stay on the splash while the game-data server is down with
 * nothing saved, and go straight on when an earlier run has already saved the data.
 */
using System.IO;
using System.Linq;
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void SplashShowsItsLogosThenOpensTheMenuOnceGameDataAndServerTimeAreIn()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Logos");
            // One short step lets the splash show its first logo; the sponsor logo is not active
            // yet.
            Host.Step(0.1f);
            Assert.True(GameObject.Find("CompanyLogo").activeSelf);
            Assert.Null(GameObject.Find("SponsorLogo"));

            Assert.True(Host.RunUntil(() => Host.ActiveScene == "Menu", 20f, 0.1f));
            // One more frame lets the menu open its screen before the screen is checked.
            Host.Step();
            Assert.NotNull(ServerTimerInfo.Instance.ServerDateTimeAtLaunch);
            // Single also asserts that exactly one screen is open.
            UIScreen open = Object.FindObjectsOfType<UIScreen>().Single();
            Assert.Equal(UIEnums.UIScreenID.MainMenu, open.screenID);
        }

        [Fact]
        public void WithTheGameDataServerDownAndNoDataTheSplashWaitsForIt()
        {
            server.GameDataOnline = false;
            UnityEngine.SceneManagement.SceneManager.LoadScene("Logos");
            // After six seconds with no game data and nothing saved, the splash is still up.
            Host.Run(6f, 0.1f);
            Assert.Equal("Logos", Host.ActiveScene);

            server.GameDataOnline = true;
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "Menu", 20f, 0.1f));
        }

        [Fact]
        public void WithTheGameDataDownloadedBeforeAStartWithTheServerDownOpensTheMenu()
        {
            StartToMenu();
            Play.Program.Execute("key Escape");
            // Escape then Yes quits the first run, after the menu has downloaded and saved its
            // game data.
            Play.Program.Execute("click Yes");
            Host.Reset();
            ResetChecks();
            server.GameDataOnline = false;
            StartToMenu();
            Assert.Equal(UIEnums.UIScreenID.MainMenu, Object.FindObjectsOfType<UIScreen>().Single().screenID);
        }
    }
}
