/*
 * Buys from the store, the revive packs, the coins screen and the 9Apps screen, and checks the
 * wallet that StoreManager keeps. Billing answers unpaid unless a test sets
 * UnityPurchasing.AnswerPaid, and every test that sets it resets it in a finally block so the next
 * test starts unpaid. The asserted balances follow from a starting wallet of 500 coins and 3
 * revives.
 */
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
        /// <summary>
        /// Read on every use, so it always returns the current singleton instance.
        /// </summary>
        static StoreManager Wallet => SingleTon<StoreManager>.Instance;
        static void Click(string name) => Play.Program.Execute("click " + name);

        // The store, opened by the menu's Store button.
        void OpenStore()
        {
            StartToMenu();
            Click("Store");
        }

        [Fact]
        public void AnItemDearerThanTheWalletIsNotBoughtAndTheStoreTurnsToItsCoinPacks()
        {
            OpenStore();
            Click("BAT");
            Click("Item2");
            // The failed purchase leaves the starting 500 coins untouched.
            Assert.Equal(500, Wallet.GetCoins());
            Assert.False(Wallet.IsAlreadyPurchased(2));
            Assert.Equal(Privador.GameConsts.Enums.StoreITemType.COINS, Store.GetInstance().curStoreType);
        }

        [Fact]
        public void AnAffordableItemIsBoughtShownOwnedAndTheNextClickEquipsIt()
        {
            OpenStore();
            // 500 plus 1000 gives 1500; buying Item2 leaves 500, so the item costs 1000.
            Wallet.AddCoins(1000);
            Click("BAT");
            Click("Item2");
            Assert.Equal(500, Wallet.GetCoins());
            Assert.True(Wallet.IsAlreadyPurchased(2));
            // Once the item is bought, its price label reads OWNED.
            Assert.Equal("OWNED", GameObject.Find("Item2").transform.Find("Price").GetComponent<Text>().text);
            // A second click on an owned item equips it instead of buying it again.
            Click("Item2");
            Assert.Equal(2, Wallet.EquippedBatId);
            // The choice is also saved, under EquippedBatID.
            Assert.Equal(2, SaveManager.GetInt("EquippedBatID"));
        }

        [Fact]
        public void ACoinPackIsNotGrantedWhileBillingAnswersUnpaid()
        {
            OpenStore();
            Click("COINS");
            Click("AlphaPack");
            // The unpaid answer leaves the item info unloaded and grants no coins.
            Assert.False(Wallet.isItemsInfoLoaded);
            Assert.Equal(500, Wallet.GetCoins());
        }

        [Fact]
        public void APaidCoinPackGrantsItsCoins()
        {
            UnityPurchasing.AnswerPaid = true;
            try
            {
                OpenStore();
                Click("COINS");
                Click("AlphaPack");
                // The 500 starting coins plus the pack's 5000 give 5500.
                Assert.Equal(5500, Wallet.GetCoins());
            }
            finally
            {
                UnityPurchasing.AnswerPaid = false;
            }
        }

        // The revive packs, opened by the Options screen's button.
        void OpenRevivePacks()
        {
            StartToMenu();
            Click("Options");
            Click("Btn_RevivePack");
        }

        [Fact]
        public void APaidRevivePackAddsItsRevives()
        {
            UnityPurchasing.AnswerPaid = true;
            try
            {
                OpenRevivePacks();
                Click("NOVICE");
                // The 3 starting revives plus the NOVICE pack's 5 give 8.
                Assert.Equal(8, Wallet.GetRevivesCount());
            }
            finally
            {
                UnityPurchasing.AnswerPaid = false;
            }
        }

        [Fact]
        public void OfflineARevivePackWaitsInTheLoadingWindowUntilBack()
        {
            UnityPurchasing.AnswerPaid = true;
            try
            {
                OpenRevivePacks();
                // Set only after the packs are open, so the store itself was opened while online.
                System.Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", "0");
                Click("MASTER");
                // Offline, the purchase is held: the count stays at the starting 3 and the loading
                // window shows.
                Assert.Equal(3, Wallet.GetRevivesCount());
                Assert.True(GameObject.Find("Coins_Loading_Window").activeSelf);
                Click("BacktoRevivePacks");
                Assert.Null(GameObject.Find("Coins_Loading_Window"));
            }
            finally
            {
                UnityPurchasing.AnswerPaid = false;
                // The variable is removed, so later tests no longer see the offline setting.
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
                // Before Init, the screen's output lists no products.
                Assert.DoesNotContain("[Alpha Pack]", Play.Program.Execute("scene NineApps"));
                Assert.Contains("[Alpha Pack] [Umpteen Pack]", Play.Program.Execute("click Init"));
                Assert.True(Helper_9Apps.Instance.IsSDKInitilized);
                Play.Program.Execute("click Alpha Pack");
                // The purchase request is logged as escaped JSON that names the product.
                Assert.Contains(logs, l => l.Contains("\\\"pro_name\\\":\\\"Alpha Pack\\\""));
                Assert.Contains("Payment Failed, hip-hip", logs);
                // The failed payment records nothing as purchased.
                Assert.Equal(string.Empty, TestingWrapper.purchased);
            }
            finally
            {
                // Unsubscribing in finally stops the list from growing after the test, even when
                // an assert fails.
                Application.logMessageReceived -= onLog;
            }
        }

        [Fact]
        public void TheMenuCoinsScreenSellsAPackWhenBillingPays()
        {
            UnityPurchasing.AnswerPaid = true;
            try
            {
                StartToMenu();
                Click("Coins");
                Assert.Equal(UIEnums.UIScreenID.StoreCoinsScreen, Object.FindObjectOfType<UIScreen>().screenID);
                Click("JumboPack");
                // The 500 starting coins plus the JumboPack's 50000 give 50500.
                Assert.Equal(50500, Wallet.GetCoins());
            }
            finally
            {
                UnityPurchasing.AnswerPaid = false;
            }
        }
    }
}
