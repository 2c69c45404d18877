/*
 * Drives the main menu with named clicks and key presses, then checks which screen is open, which
 * game mode is set, and what the store and coin counts show. Open reads the screen ID of the first
 * UIScreen found, so it is meaningful only while a single screen is active. Network reachability
 * and purchase answers are switched through an environment variable and a static flag on
 * UnityPurchasing. Each test that sets them clears them in finally, so later tests start online
 * and unpaid.
 */
using System;
using Privador;
using Privador.GameConsts.Enums;
using Privador.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : GameTest
    {
        static void Click(string name) => Play.Program.Execute("click " + name);
        static UIEnums.UIScreenID Open() => UnityEngine.Object.FindObjectOfType<UIScreen>().screenID;

        [Fact]
        public void SinglePlayerModesNeedTheOfflinePurchaseOrANetwork()
        {
            // The purchasing stub answers purchases as paid, so the offline mode bought below
            // succeeds.
            UnityEngine.Purchasing.UnityPurchasing.AnswerPaid = true;
            StartToMenu();
            // Set after StartToMenu, so the menu itself loads online; "0" reports no network.
            Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", "0");
            try
            {
                Click("spBtnCricket");
                Click("spBtnTournament");
                // Without network or the offline purchase, the tournament is refused and an
                // explanatory prompt is shown.
                Assert.NotEqual(GameMode.Tournament, GameManager.Instance.GameMode);
                Assert.Contains("No internet connection", Play.Program.Show());
                Click("Ok");

                // Network back on for the store purchase, then off again before the tournament is
                // retried.
                Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", null);
                Click("Store");
                Click("COINS");
                Click("OfflineMode");
                Play.Program.Execute("key Escape");
                Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", "0");
                Click("spBtnCricket");
                Click("spBtnTournament");
                // With offline mode owned, the tournament opens with no network.
                Assert.Equal(GameMode.Tournament, GameManager.Instance.GameMode);
            }
            finally
            {
                Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", null);
                UnityEngine.Purchasing.UnityPurchasing.AnswerPaid = false;
            }
        }

        [Fact]
        public void TheVideoButtonPaysItsCoinsOnTheDisplay()
        {
            StartToMenu();
            // The expected total is computed before the click: the current coins plus the reward
            // set in the project settings.
            int coins = StoreManager.Instance.GetCoins() + GameManager.Instance.ProjectSettings.WatchVideoRewardCoins;
            Click("WatchVideoBtn");
            // The show listing prints a display's name and type, then its text on the next line
            // indented by four spaces.
            Assert.Contains("CoinsDisplay (Coins):" + Environment.NewLine + "    " + coins, Play.Program.Show());
        }

        [Fact]
        public void TheBowlStoreOpensOnItsTabAndEscapeReturnsToTheMenu()
        {
            StartToMenu();
            Click("spBtnCricket");
            Click("spBtnBowlStore");
            Assert.Equal(UIEnums.UIScreenID.Store, Open());
            // Entering the store from the bowl store button selects the BALL tab.
            Assert.Equal(StoreITemType.BALL, UnityEngine.Object.FindObjectOfType<Store>().curStoreType);
            Play.Program.Execute("key Escape");
            Assert.Equal(UIEnums.UIScreenID.MainMenu, Open());
        }

        [Fact]
        public void BikeMenuDownloadsTheBundleThenBuysWithCoinsOrSendsToTheCoinStore()
        {
            StartToMenu();
            Click("spBtnBikeMode");
            Click("DownloadDragRaceBundle");
            // The bundle download may take up to 10 s; BikePlay appears once it is ready, and the
            // bundle URL is saved.
            Assert.True(Host.RunUntil(() => GameObject.Find("BikePlay") != null, 10f, 0.1f));
            Assert.True(SaveManager.HasKey("B@Mode@BundleURL"));

            Swipe();
            Assert.Equal("LD 500CC", GameObject.Find("bikeTitle").GetComponent<UnityEngine.UI.Text>().text);
            Assert.NotNull(GameObject.Find("BikeBuy"));
            // The purchase below costs 2000, so adding that amount first makes it affordable
            // whatever the starting balance.
            StoreManager.Instance.AddCoins(2000);
            int coins = StoreManager.Instance.GetCoins();
            Click("BikeBuy");
            Click("Yes");
            Assert.Equal(coins - 2000, StoreManager.Instance.GetCoins());
            Assert.NotNull(GameObject.Find("BikePlay"));

            Swipe();
            // Adds the negative of the balance, leaving exactly zero coins.
            StoreManager.Instance.AddCoins(-StoreManager.Instance.GetCoins());
            Click("BikeBuy");
            Assert.Contains("Not enough coins", Play.Program.Show());
            // Yes on the not-enough-coins prompt leads to the coin store.
            Click("Yes");
            Assert.Equal(UIEnums.UIScreenID.StoreCoinsScreen, Open());
        }

        // A drag to the left across the carousel.
        static void Swipe()
        {
            // Press at x 600, one frame, then release at x 400: a 200-pixel drag to the left.
            Input.PressMouse(0, new Vector3(600, 300));
            Host.Step();
            Input.ReleaseMouse(0, new Vector3(400, 300));
            Host.Run(0.2f);
        }

        [Fact]
        public void PlayGamesPanelOpensAchievementsLeaderboardsAndItsScreen()
        {
            StartToMenu();
            Click("GPGS");
            // The GPGS button opens the selection panel by setting the animator's IsOpen flag.
            Assert.True(GameObject.Find("Gpgs_Selection").GetComponent<Animator>().GetBool("IsOpen"));
            Click("AcheivementsBtn");
            Assert.Equal("achievements", GooglePlayGames.PlayGamesPlatform.Instance.openUI);
            Click("LeaderBaordBtn");
            Assert.Equal("leaderboards", GooglePlayGames.PlayGamesPlatform.Instance.openUI);
            Click("GPGSBtn");
            Assert.Equal(UIEnums.UIScreenID.GPGSScreen, Open());
            Assert.True(MeldeLia.PrivadorGPGS.GetInstance().isLoggedIn());
        }

        [Fact]
        public void RewardsAndBeachCricketOpenTheirScreensAndTheBeachMatchStarts()
        {
            StartToMenu();
            Click("Rewards");
            Assert.Equal(UIEnums.UIScreenID.RewardsScreen, Open());
            Play.Program.Execute("key Escape");
            Assert.Equal(UIEnums.UIScreenID.MainMenu, Open());

            Click("spBtnCricket");
            Click("spBtnBeachCricket");
            Assert.Equal(UIEnums.UIScreenID.BeachExhibition, Open());
            Assert.True(GameManager.Instance.IsBeachMode);
            Click("One_Over");
            Assert.Equal(GameMode.Exibition, GameManager.Instance.GameMode);
            // In beach mode the One_Over button sets an exhibition game of three overs and loads
            // the Indoors scene.
            Assert.Equal(3, GameManager.Instance.numberOfOvers);
            Assert.StartsWith("Indoors", Host.ActiveScene);
        }
    }
}
