using Privador;
using Privador.UI;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StoreTests : GameTest
    {
        static StoreManager Wallet => SingleTon<StoreManager>.Instance;
        static void Click(string name) => Play.Program.Execute("click " + name);

        void OpenStore()
        {
            StartToMenu();
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Store, true);
            Host.Step();
        }

        [Fact]
        public void CoinItemsAreBoughtWhenAffordableThenEquippedAndUnlocksLastOneMatch()
        {
            OpenStore();
            Click("BAT");
            Click("Item2");
            Assert.Equal(500, Wallet.GetCoins());
            Assert.False(Wallet.IsAlreadyPurchased(2));
            Assert.Equal(Privador.GameConsts.Enums.StoreITemType.COINS, Store.GetInstance().curStoreType);

            Wallet.AddCoins(1000);
            Click("BAT");
            Click("Item2");
            Assert.Equal(500, Wallet.GetCoins());
            Assert.True(Wallet.IsAlreadyPurchased(2));
            Assert.Equal("OWNED", GameObject.Find("Item2").transform.Find("Price").GetComponent<Text>().text);
            Click("Item2");
            Assert.Equal(2, Wallet.EquippedBatId);
            Assert.Equal(2, SaveManager.GetInt("EquippedBatID"));

            Wallet.UnlockItemForOnce(3);
            Click("Item3");
            Assert.Equal(3, Wallet.EquippedBatId);
            Assert.Equal(500, Wallet.GetCoins());
            Wallet.ResetAllItemsUnlockedPerMatch();
            Assert.Equal(0, Wallet.EquippedBatId);
            Assert.Equal(23, Wallet.EquippedBallId);
            Assert.True(Wallet.IsAlreadyPurchased(23));
        }

        [Fact]
        public void AnInAppPurchaseIsRefusedUnpaidAndGrantedOnceWhenTheTestPays()
        {
            OpenStore();
            Click("COINS");
            Click("AlphaPack");
            Assert.False(Wallet.isItemsInfoLoaded);
            Assert.Equal(500, Wallet.GetCoins());
            Assert.False(Wallet.IsAlreadyPurchased(StoreManager.StoreItems.RemoveAds));

            UnityPurchasing.AnswerPaid = true;
            try
            {
                Host.Reset();
                ResetChecks();
                OpenStore();
                Assert.True(Wallet.isItemsInfoLoaded);
                Click("COINS");
                Click("AlphaPack");
                Assert.Equal(5500, Wallet.GetCoins());
                Click("RemoveAds");
                Assert.True(Wallet.IsRemoveAdsPurchased());
                Assert.False(GameObject.Find("RemoveAds").GetComponent<Button>().interactable);
                Click("CoinsDoubler");
                Assert.Equal(5530, Wallet.GetCoins());
                Wallet.AddCoins(100, true);
                Assert.Equal(5730, Wallet.GetCoins());
            }
            finally
            {
                UnityPurchasing.AnswerPaid = false;
            }
        }

        [Fact]
        public void RevivePacksAskTheStoreOnlineAndShowThePopupOffline()
        {
            UnityPurchasing.AnswerPaid = true;
            try
            {
                StartToMenu();
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ReviveUIScreen, true);
                Host.Step();
                Click("NOVICE");
                Assert.Equal(8, Wallet.GetRevivesCount());

                System.Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", "0");
                Click("MASTER");
                Assert.Equal(8, Wallet.GetRevivesCount());
                Assert.True(GameObject.Find("Coins_Loading_Window").activeSelf);
                Click("BacktoRevivePacks");
                Assert.Null(GameObject.Find("Coins_Loading_Window"));
            }
            finally
            {
                UnityPurchasing.AnswerPaid = false;
                System.Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", null);
            }
        }

        [Fact]
        public void TheNineAppsScreenListsTheGamesProductsAfterInitAndAPaymentComesBackUnpaid()
        {
            var logs = new System.Collections.Generic.List<string>();
            Application.LogCallback onLog = (text, stack, type) => logs.Add(text);
            Application.logMessageReceived += onLog;
            try
            {
                Assert.DoesNotContain("[Alpha Pack]", Play.Program.Execute("scene NineApps"));
                Assert.Contains("[Alpha Pack] [Umpteen Pack]", Play.Program.Execute("click Init"));
                Assert.True(Helper_9Apps.Instance.IsSDKInitilized);
                Play.Program.Execute("click Alpha Pack");
                Assert.Contains(logs, l => l.Contains("\\\"pro_name\\\":\\\"Alpha Pack\\\""));
                Assert.Contains("Payment Failed, hip-hip", logs);
                Assert.Equal(string.Empty, TestingWrapper.purchased);
            }
            finally
            {
                Application.logMessageReceived -= onLog;
            }
        }

        [Fact]
        public void TheMenuCoinsScreenAsksTheStoreForAPackRefusedUnpaidAndGrantedWhenTheTestPays()
        {
            StartToMenu();
            Click("Coins");
            Assert.Equal(UIEnums.UIScreenID.StoreCoinsScreen, Object.FindObjectOfType<UIScreen>().screenID);
            Click("JumboPack");
            Assert.Equal(500, Wallet.GetCoins());

            UnityPurchasing.AnswerPaid = true;
            try
            {
                Host.Reset();
                ResetChecks();
                StartToMenu();
                Click("Coins");
                Click("JumboPack");
                Assert.Equal(50500, Wallet.GetCoins());
            }
            finally
            {
                UnityPurchasing.AnswerPaid = false;
            }
        }
    }
}
