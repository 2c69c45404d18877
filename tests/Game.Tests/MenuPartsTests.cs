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

            Host.Reset();
            SceneBuilders();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Logos");
            Host.Run(1.6f, 0.1f);
            Sprite sprite = Host.Roots()[0].transform.Find("SponsorLogo").GetComponent<Image>().sprite;
            Assert.NotNull(sprite);
            Assert.Equal(4, sprite.texture.width);
        }

        void SceneBuilders() => Play.SceneBuilders.Register(server.Url);

        [Fact]
        public void OptionsCreditsScrollTheCreditsFileAndTermsShowTheChosenPanel()
        {
            StartToMenu();
            Play.Program.Execute("click Options");
            Play.Program.Execute("click Credits");
            Text credits = GameObject.Find("CreditsText").GetComponent<Text>();
            Assert.StartsWith("CREDITS", credits.text);
            float y = credits.rectTransform.anchoredPosition.y;
            Host.Run(1f);
            Assert.True(credits.rectTransform.anchoredPosition.y > y);
            Play.Program.Execute("click Credits_B");
            Assert.Null(GameObject.Find("CreditsText"));

            IplContestTermsUI.showTerms = false;
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.IPLContestTermsAndInfo);
            IplContestTermsUI.showTerms = true;
            Assert.True(GameObject.Find("InfoPanel").activeSelf);
            Assert.Null(GameObject.Find("TermsPanel"));
        }

        [Fact]
        public void TimersCountDownPerObjectAndAreDroppedWhenFinished()
        {
            StartToMenu();
            UIHelper helper = UIHelper.Instance;
            GameObject a = new GameObject("A"), b = new GameObject("B");
            helper.StartTimer(1f, a);
            helper.StartTimer(3f, b);
            Host.Run(0.5f, 0.1f);
            Assert.Equal(0.5f, helper.GetTimeLeft(a), 1);
            Assert.Equal(2.5f, helper.GetTimeLeft(b), 1);

            Host.Run(1f, 0.1f);
            Assert.Equal(0f, helper.GetTimeLeft(a));
            Assert.Single(helper.timers);
        }
    }
}
