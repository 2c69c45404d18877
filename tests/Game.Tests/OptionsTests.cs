/*
 * Checks the Options screen: its choices take effect and survive a restart, Hindi waits for its
 * commentary download, Remove Ads is not granted while billing answers unpaid, and Escape closes
 * the credits before Options itself. The toggles are read as Scrollbar values on children found by
 * name under the Options object.
 */
using Privador;
using Privador.GameConsts.Enums;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class OptionsTests : GameTest
    {
        static void Click(string name) => Play.Program.Execute("click " + name);
        /// <summary>
        /// Throws if no Options object is open, so call it only after clicking Options.
        /// </summary>
        static Scrollbar Toggle(string name) => GlobalHelper.FindChildGameObject(Object.FindObjectOfType<Options>().transform, name).GetComponent<Scrollbar>();

        [Fact]
        public void ChoicesApplyAndAreThereAfterARestart()
        {
            StartToMenu();
            Click("Options");
            // Each name is clicked once, in order: sound and vibration go off, tap input goes on,
            // and the hard-difficulty and back-view buttons are picked.
            foreach (string choice in new[] { "Sound_Off", "Vibration_Off", "Tap_Input", "HardBTN", "BackBTN" }) Click(choice);
            Assert.True(GameObject.Find("AudioManager").GetComponent<AudioManager>().MuteSFX);

            // A restart: the host and the test checks are reset, and the scene builders are
            // registered again against the same server, so only saved data carries over.
            Host.Reset();
            ResetChecks();
            Play.SceneBuilders.Register(server.Url);
            StartToMenu();
            Click("Options");
            Assert.Equal(GameDiffulty.Hard, GameManager.Instance.GameDifficulty);
            Assert.Equal(CameraView.Back, GameManager.Instance.CameraView);
            // Each toggle at 1 shows a choice that was clicked before the restart.
            Assert.Equal(1f, Toggle("MusicToggle").value);
            Assert.Equal(1f, Toggle("SwipeTapToggle").value);
            Assert.Equal(1f, Toggle("Vibration_ON_OFF_Toggle").value);
        }

        [Fact]
        public void HindiWaitsForItsCommentaryDownload()
        {
            StartToMenu();
            Click("Options");
            Click("LanguageHindi");
            // The language stays English while the download is pending.
            Assert.Equal(Language.English, GameManager.Instance.GameLanguage);
            Assert.Contains("Commentary is downloading", Play.Program.Show());
            Click("Ok");
            Assert.DoesNotContain("Commentary is downloading", Play.Program.Show());
        }

        [Fact]
        public void RemoveAdsStaysUnpaid()
        {
            StartToMenu();
            Click("Options");
            Click("RemoveAdsBtn");
            // Billing answers unpaid unless a test sets UnityPurchasing.AnswerPaid, so this click
            // does not remove the ads.
            Assert.False(StoreManager.Instance.IsRemoveAdsPurchased());
        }

        [Fact]
        public void EscapeClosesTheCreditsThenOptions()
        {
            StartToMenu();
            Click("Options");
            Click("Credits");
            Assert.True(GameObject.Find("Credits_Panel") != null);
            Play.Program.Execute("key Escape");
            // The first Escape closes only the credits panel; Options stays open until the second.
            Assert.Null(GameObject.Find("Credits_Panel"));
            Assert.NotNull(Object.FindObjectOfType<Options>());
            Play.Program.Execute("key Escape");
            Assert.Null(Object.FindObjectOfType<Options>());
        }
    }
}
