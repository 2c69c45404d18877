/*
 * Checks two menu pieces: the splash screen's sponsor image and the scrolling credits in Options.
 * The sponsor test loads the Logos scene twice. The first load stores the branding string fetched
 * from the test server in PlayerPrefs. A host reset and re-registered scene builders then give a
 * fresh scene, which builds its image from that stored string.
 */
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuPartsTests : GameTest
    {
        [Fact]
        public void SponsorImageFromTheBrandingDataReachesTheSplash()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Logos");
            Assert.True(Host.RunUntil(() => PlayerPrefs.HasKey("Br@Nd1nG"), 10f, 0.1f));
            Assert.StartsWith("1_/splash.png_/mainmenu.png", PlayerPrefs.GetString("Br@Nd1nG"));

            // Resets the host but keeps the saved preferences, then registers the scene builders
            // again for the fresh scene.
            Host.Reset();
            SceneBuilders();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Logos");
            // 1.6 s in 0.1 s steps lets the splash load its sponsor image.
            Host.Run(1.6f, 0.1f);
            Sprite sprite = Host.Roots()[0].transform.Find("SponsorLogo").GetComponent<Image>().sprite;
            Assert.NotNull(sprite);
            Assert.Equal(4, sprite.texture.width);
        }

        /// <summary>
        /// Points the scene builders at this test's server URL.
        /// </summary>
        void SceneBuilders() => Play.SceneBuilders.Register(server.Url);

        [Fact]
        public void OptionsCreditsScrollTheCreditsFileUntilClosed()
        {
            StartToMenu();
            Play.Program.Execute("click Options");
            Play.Program.Execute("click Credits");
            Text credits = GameObject.Find("CreditsText").GetComponent<Text>();
            Assert.StartsWith("CREDITS", credits.text);
            float y = credits.rectTransform.anchoredPosition.y;
            Host.Run(1f);
            // After a second the credits have moved up.
            Assert.True(credits.rectTransform.anchoredPosition.y > y);
            Play.Program.Execute("click Credits_B");
            Assert.Null(GameObject.Find("CreditsText"));
        }
    }
}
