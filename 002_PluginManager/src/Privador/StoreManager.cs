using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

#if UNITY_IOS
using System.Runtime.InteropServices;
#endif

namespace Privador
{
    public class StoreManager : SingleTon<StoreManager>
    {
        public enum StoreItemConsumeType
        {
            Consumable,
            NonConsumable,
            Subscription
        }
        public List<string> offerPeriodItems = null;
        public class CoinStoreItem
        {
            public string name = string.Empty;
            public string androidSkuName = string.Empty;
            public string iOSSkuName = string.Empty;
            public string price = string.Empty;
            public int coinReward = 0;
            public string priceCurrencyCode = string.Empty;
            public StoreManager.StoreItemConsumeType itemConsumeType;

            public CoinStoreItem(string name, string androidSku, string iOSSku, string price, int coins, StoreItemConsumeType itemConsumeType)
            {
                this.name = name;
                this.androidSkuName = androidSku;
                this.iOSSkuName = iOSSku;
                this.price = price;
                this.coinReward = coins;
                this.itemConsumeType = itemConsumeType;
            }
        }

        public enum StoreItems
        {
            AlphaPack,
            UmpteenPack,
            JumboPack,
            MammothPack,
            ColossalPack,
            RemoveAds,
            NovicePack,
            MasterPack,
            LegendPack,

            coins_1,
            coins_2,
            coins_3,
            coins_4,
            coins_5,

            Players_1Star,
            Players_2Star,
            Players_3Star,
            Players_Combo,

            Bats_Advanced_Bat_1,
            Bats_Pro_Bat,
            Bats_Mongoose,
            Bats_Combo,
            Bats_SubscribeAll,

            Balls_Cork,
            Balls_Brown,
            Balls_Pink,
            Balls_Combo,
            Balls_SubscribeAll,

            Tournaments_WorldT20,
            Tournaments_AsiaCup,
            Tournaments_BBL,
            Tournaments_Combo,
            Tournaments_SubscribeAll,

            CoinsDoubler,
            OfflineMode,
            BuyEntireStore,

            Stadiums_Colombo,
            Stadiums_Galle,
            Stadiums_ComboPack,
            Stadiums_SubscribeAll,

            Bats_Default,
            Balls_Default,

            HelicopterShot,
            ReverseSweepShot,
            FrontFootShot,
            DilscoopShot,
            _360Shot,
            SpecialShotsCombo,
            SpecialShots_SubscribeAll,
            CoinsDoubler_Subscribe,
            OfflineMode_Subscribe,
            Tournaments_IPL,
            None
        }

        private string removeAdsPrefsKey = "REM_ADS_9@#";
        private string savePrefix_PrefKey = "$$$$_";

        public Dictionary<StoreItems, CoinStoreItem> items = new Dictionary<StoreItems, CoinStoreItem>()
        {
            { StoreItems.AlphaPack, new CoinStoreItem("5000 COINS" , "alpha_coin_pack" , "com.privador.cricketnormetix2016.pack1" , "60" , 5000,StoreItemConsumeType.Consumable) },
            { StoreItems.UmpteenPack, new CoinStoreItem("10,000 COINS" , "umpteen_coin_pack" , "com.privador.cricketnormetix2016.pack2" , "150" , 10000,StoreItemConsumeType.Consumable) },
            { StoreItems.JumboPack, new CoinStoreItem("50,000 COINS" , "jumbo_pack", "com.privador.cricketnormetix2016.pack3" , "250" , 50000,StoreItemConsumeType.Consumable) },
            { StoreItems.MammothPack, new CoinStoreItem("1,25,000 COINS" , "mammoth_pack" , "com.privador.cricketnormetix2016.pack4", "500" , 125000,StoreItemConsumeType.Consumable) },
            { StoreItems.ColossalPack, new CoinStoreItem("2,25,000 COINS" , "colossal_pack" , "com.privador.cricketnormetix2016.pack5" , "750" , 225000,StoreItemConsumeType.Consumable) },
            
            { StoreItems.NovicePack, new CoinStoreItem("NOVICE REVIVIE PACK" , "novie_revival_pack" , "com.privador.cricketnormetix2016.pack7" , "10" , 5,StoreItemConsumeType.Consumable) },
            { StoreItems.MasterPack, new CoinStoreItem("MASTER REVIVE PACK" , "master_revive_pack" , "com.privador.cricketnormetix2016.pack6" , "15" , 15,StoreItemConsumeType.Consumable) },
            { StoreItems.LegendPack, new CoinStoreItem("LEGEND REVIVE PACK" , "legend_revive_pack" , "com.privador.cricketnormetix2016.pack8" , "30" , 30,StoreItemConsumeType.Consumable) },

            { StoreItems.FrontFootShot, new CoinStoreItem("FRONT FOOT SHOT" , "frontfoot_shot" , "com.privador.cricketnormetix2016.pack8" , "30" , 30,StoreItemConsumeType.NonConsumable) },
            { StoreItems.DilscoopShot, new CoinStoreItem("DILSCOOP SHOT" , "dilscoop_shot" , "com.privador.cricketnormetix2016.pack8" , "30" , 30,StoreItemConsumeType.NonConsumable) },
            { StoreItems._360Shot, new CoinStoreItem("360 SHOT" , "360_shot" , "com.privador.cricketnormetix2016.pack8" , "30" , 30,StoreItemConsumeType.NonConsumable) },
            { StoreItems.SpecialShotsCombo, new CoinStoreItem("SPECIAL SHOTS COMBO" , "specialshot_combo" , "com.privador.cricketnormetix2016.pack8" , "30" , 30,StoreItemConsumeType.NonConsumable) },
            { StoreItems.SpecialShots_SubscribeAll, new CoinStoreItem("Subscribe To All Special Shots" , "specialshot_subscription" , string.Empty , "50" , 0,StoreItemConsumeType.Subscription) },

            { StoreItems.CoinsDoubler, new CoinStoreItem("COINS DOUBLER" , "coins_doubler" , "com.privador.cricketnormetix2016.pack8" , "30" , 30,StoreItemConsumeType.NonConsumable) },
            { StoreItems.CoinsDoubler_Subscribe, new CoinStoreItem("Subscribe To Coins Doubler" , "coinsdoubler_subscription" , string.Empty , "50" , 0,StoreItemConsumeType.Subscription) },

            { StoreItems.OfflineMode, new CoinStoreItem("OFFLINE PACK" , "offline_pack" , "com.privador.cricketnormetix2016.pack8" , "30" , 30,StoreItemConsumeType.NonConsumable) },
            { StoreItems.OfflineMode_Subscribe, new CoinStoreItem("Subscribe To Offline Mode" , "offlinepack_subscription" , string.Empty , "50" , 0,StoreItemConsumeType.Subscription) },

            { StoreItems.RemoveAds, new CoinStoreItem("REMOVE ADS" , "remove_ads_id" , string.Empty , "100" , 0,StoreItemConsumeType.NonConsumable) },

            { StoreItems.BuyEntireStore, new CoinStoreItem("BUT ENTIRE STORE" , "buy_thestore" , "com.privador.cricketnormetix2016.pack8" , "30" , 30,StoreItemConsumeType.NonConsumable) }
        };

        private List<int> unlockedItemsPerOneMatch = new List<int>();
        public List<int> newItemsID = new List<int>();

        private static Dictionary<string, int> completeInappProducts = null;
        private static Dictionary<string, int> partialInappProducts = null;

        public int EquippedBallId { get; set; }
        public int EquippedBatId { get; set; }

        public int DefaultBatID { get; set; }
        public int DefaultBallID { get; set; }

        public bool isItemsInfoLoaded { get; set; }

        public bool IsAlreadyPurchased(StoreItems item)
        {
            if(item == StoreItems.RemoveAds)
            {
                return SaveManager.GetBool(savePrefix_PrefKey + item.ToString()) || IsRemoveAdsPurchased();
            }

            if (SingleTon<GameManager>.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.CricketNormetix)
            {
                if (item == StoreItems.FrontFootShot || item == StoreItems.DilscoopShot || item == StoreItems._360Shot)
                {
                    return (SaveManager.GetBool(savePrefix_PrefKey + item.ToString()) || (SaveManager.GetBool(savePrefix_PrefKey + StoreItems.SpecialShots_SubscribeAll.ToString())));
                }
                else if(item == StoreItems.CoinsDoubler)
                {
                    return (SaveManager.GetBool(savePrefix_PrefKey + item.ToString()) || (SaveManager.GetBool(savePrefix_PrefKey + StoreItems.CoinsDoubler_Subscribe.ToString())));
                }
                else if(item == StoreItems.OfflineMode)
                {
                    return (SaveManager.GetBool(savePrefix_PrefKey + item.ToString()) || (SaveManager.GetBool(savePrefix_PrefKey + StoreItems.OfflineMode_Subscribe.ToString())));
                }
            }

            return SaveManager.GetBool(savePrefix_PrefKey + item.ToString()) || (IsOfferPeriodItem(item.ToString()));
        }

        public bool IsRemoveAdsPurchased()
        {
            return SaveManager.GetInt(removeAdsPrefsKey) > 0;
        }

        public bool IsIngameCoinsItemPurchased(string item)
        {
            return IsOfferPeriodItem(item);
        }

        private bool IsOfferPeriodItem(string item)
        {
            if (offerPeriodItems == null || string.IsNullOrEmpty(item))
                return false;

            for (int i = 0; i < offerPeriodItems.Count;i++)
            {
                if (offerPeriodItems[i].Equals(item))
                {
                    Debug.Log("StoreManager - IsOfferPeriodItem : true, item : " + item);
                    return true;
                }
            }
            return false;
        }

        private void Awake()
        {
            DoNotDestroyOnLoad = true;
            // Remove-ads owned: no ad is shown from the start (a banner the scene's first screen
            // asked for is taken down).
            if (IsAlreadyPurchased(StoreItems.RemoveAds))
            {
                PluginManager.AdManager.Instance.StopShowingAds = true;
                SingleTon<GameManager>.Instance.DisplayAds = false;
                PluginManager.AdManager.Instance.HideBanner();
            }
            for (int i = 10; i <= 22; i++)
            {
                newItemsID.Add(i);
            }
        }

        public void SetClassicItem ()
		{

            int defaultBallId = 23;
            int defaultBatId = 0;

            DefaultBallID = defaultBallId;
            DefaultBatID = defaultBatId;

            EquippedBallId = SaveManager.GetInt ("EquippedBallID",defaultBallId);
            EquippedBatId = SaveManager.GetInt ("EquippedBatID",defaultBatId);

            if (!IsAlreadyPurchased (EquippedBallId)) {
				EquippedBallId = defaultBallId;
				SaveManager.SetInt ("EquippedBallID", EquippedBallId);
			}

			if (!IsAlreadyPurchased (EquippedBatId)) {
				EquippedBatId = defaultBatId;
				SaveManager.SetInt ("EquippedBatID", EquippedBatId);
			}

            if (!IsAlreadyPurchased (defaultBallId)) {
				AddToPurchasedIDsList (defaultBallId);
			}

			if (!IsAlreadyPurchased (defaultBatId)) {
				AddToPurchasedIDsList (defaultBatId);
			}
		}

        private void Start()
        {
            offerPeriodItems = new List<string>();

            List<object> offerItems = (List<object>)BundleVersionInfo.Instance.GetOfferItems();
            if (offerItems != null)
            {
                for (int i = 0; i < offerItems.Count; i++)
                {
                    if (offerItems[i] != null)
                    {
                        string item = offerItems[i].ToString();
                        if (string.IsNullOrEmpty(item) == false)
                        {
                            offerPeriodItems.Add(item);
                        }
                    }
                }
            }

            Init();
            SetClassicItem();
        }

        public void Init()
        {
            Debug.Log("Store Manager Start");
            UnityIAP UnityIAP = UnityIAP.Instance;
        }

        public void AddGalrotroCoins(int count)
        {
            int currentCoins = GetGalrotroCoins();
            currentCoins += count;

            SaveManager.SetInt("GalrotroC0unt", currentCoins);
        }

        public int GetGalrotroCoins()
        {
            int coins = SaveManager.GetInt("GalrotroC0unt", 0);

            return coins;
        }

        public void AddRevives(int count)
        {
            int currentViveCount = GetRevivesCount();
            currentViveCount += count;

            SaveManager.SetInt("RevivesC0unt", currentViveCount);
        }

        public int GetRevivesCount()
        {
            int revives = SaveManager.GetInt("RevivesC0unt", 3);

            return revives;
        }

        public int GetCoinsRequiredToRevive()
        {
            int required = 200;

            return required;
        }

        public int GetPowerShotsCount()
        {
            int count = SaveManager.GetInt("P0w@rShOT5", 5);
            return count;
        }

        public void AddPowerShots(int count)
        {
            int current = GetPowerShotsCount();
            current += count;

            SaveManager.SetInt("P0w@rShOT5", current);
        }

        public bool IsPowerShotsAvailable()
        {
            return GetPowerShotsCount() > 0;
        }

        public void AddCoins(int count,bool isDoublerCheckRequired = false)
        {
            int current = GetCoins();

            if (isDoublerCheckRequired && IsAlreadyPurchased(StoreItems.CoinsDoubler))
            {
                count *= 2;
            }

            current += count;

            if (CoinsDisplay.Instance)
            {
                CoinsDisplay.Instance.UpdateCoins(current);
            }

            SaveManager.SetInt("TotalCoins", current);
        }

        public bool IsItemUnlockedForcely(int id)
        {
            return unlockedItemsPerOneMatch.Contains(id);
        }

        public void ResetAllItemsUnlockedPerMatch()
        {
            unlockedItemsPerOneMatch.Clear();
            SetClassicItem();
        }

        public void RemoveItemFromUnlockedItems(int item)
        {
            if (unlockedItemsPerOneMatch.Contains(item))
            {
                unlockedItemsPerOneMatch.Remove(item);
            }
        }

        public void UnlockItemForOnce(int item)
        {
            Debug.Log("Added item : " + item);
            if (!unlockedItemsPerOneMatch.Contains(item))
            {
                unlockedItemsPerOneMatch.Add(item);
            }
        }

        string prefKey = "S@vedPl@yersL!$t";

        List<int> unlockedPlayers = new List<int>();

        List<int> GetUnlockedPlayers()
        {
            List<int> players = new List<int>();

            string currentSaved = PlayerPrefs.GetString(prefKey, string.Empty);

            if (!currentSaved.Equals(string.Empty))
            {
                string[] ids = currentSaved.Split('_');

                foreach (string id in ids)
                {
                    int idValue = int.Parse(id);
                    if (!players.Contains(idValue))
                    {
                        players.Add(idValue);
                    }
                }
            }

            return players;
        }

        void SaveUnlockedPlayers()
        {
            string saveIDs = string.Empty;
            for (int i = 0; i < unlockedPlayers.Count; i++)
            {
                saveIDs += unlockedPlayers[i];
                if (i != unlockedPlayers.Count - 1)
                {
                    saveIDs += "_";
                }
            }
            PlayerPrefs.SetString(prefKey, saveIDs);
        }

        public void UnLockPlayerByRating(GameConsts.Enums.StarType type)
        {
            unlockedPlayers.Clear();

            unlockedPlayers = GetUnlockedPlayers();

            List<GameConsts.Enums.Nation> supportedNations = SingleTon<DataManager>.Instance.GetAvailableTeams(true);

            List<GameConsts.Enums.Nation> iplTeams = SingleTon<DataManager>.Instance.GetIPLTeams();

            supportedNations.AddRange(iplTeams);

            List<GameConsts.Enums.Nation> bigBashTeams = SingleTon<DataManager>.Instance.GetBigBashTeams();

            supportedNations.AddRange(bigBashTeams);

            foreach (GameConsts.Enums.Nation nation in supportedNations)
            {
                List<int> ids = SingleTon<DataManager>.Instance.GetPlayerIDsInTeam(nation);

                Dictionary<int, DataManager.PlayerData> players = SingleTon<DataManager>.Instance.GetPlayersData(ids);

                foreach (KeyValuePair<int, DataManager.PlayerData> player in players)
                {
                    float param = 0;

                    if (player.Value.playerType == GameConsts.Enums.PlayerType.Bowler)
                    {
                        param = player.Value.bowlingParam1;
                    }
                    else if (player.Value.playerType == GameConsts.Enums.PlayerType.AllRounder)
                    {
                        param = (player.Value.bowlingParam1 + player.Value.battingParam1) * 0.5f;
                    }
                    else
                    {
                        param = player.Value.battingParam1;
                    }

                    if (type == SingleTon<GameManager>.Instance.GetStarsByRating(param))
                    {
                        if (!unlockedPlayers.Contains(player.Key))
                        {
                            unlockedPlayers.Add(player.Key);
                        }
                    }
                }
            }
            SaveUnlockedPlayers();
        }

        public void UnlockAllPlayers()
        {
            unlockedPlayers.Clear();

            List<GameConsts.Enums.Nation> supportedNations = SingleTon<DataManager>.Instance.GetAvailableTeams(true);

            List<GameConsts.Enums.Nation> iplTeams = SingleTon<DataManager>.Instance.GetIPLTeams();

            supportedNations.AddRange(iplTeams);

            List<GameConsts.Enums.Nation> bigBashTeams = SingleTon<DataManager>.Instance.GetBigBashTeams();

            supportedNations.AddRange(bigBashTeams);

            foreach (GameConsts.Enums.Nation nation in supportedNations)
            {
                List<int> ids = SingleTon<DataManager>.Instance.GetPlayerIDsInTeam(nation);

                Dictionary<int, DataManager.PlayerData> players = SingleTon<DataManager>.Instance.GetPlayersData(ids);

                foreach (KeyValuePair<int, DataManager.PlayerData> player in players)
                {
                    if (!unlockedPlayers.Contains(player.Key))
                    {
                        unlockedPlayers.Add(player.Key);
                    }
                }
            }
            SaveUnlockedPlayers();
        }

        public int GetCoins()
        {
            int currentCoins = SaveManager.GetInt("TotalCoins",500);
            return currentCoins;
        }

        public bool HasEnoughCoins(int count)
        {
            int current = GetCoins();

            return current >= count;
        }

        public List<int> PurchasedItemIDs()
        {
            string purchasedIDs = SaveManager.GetString("PurchasedIDs");

            List<int> idsList = new List<int>();

            if (purchasedIDs.Length > 0)
            {
                string[] items = purchasedIDs.Split('_');
                for (int i = 0; i < items.Length; i++)
                {
                    idsList.Add(int.Parse(items[i]));
                }
            }

            return idsList;
        }

        public bool IsAlreadyPurchased(int id,bool isComboPackCheck = false)
        {
            List<int> purchasedIDs = PurchasedItemIDs();

            if (purchasedIDs.Contains(id) || (!isComboPackCheck && CheckIsOfferItemByIndex(id)))
            {
                return true;
            }

            return false;
        }

        bool CheckIsOfferItemByIndex(int id)
        {
            if(id <= 6)
            {
                return IsOfferPeriodItem("ALLBATS");
            }
            else if(id >= 7 && id <= 15)
            {
                return IsOfferPeriodItem("ALLBALLS");
            }

            return false;
        }

        public void AddToPurchasedIDsList(int id)
        {
            string purchasedIDs = SaveManager.GetString("PurchasedIDs");

            if (purchasedIDs.Length > 0)
            {
                string idValue = id.ToString();

                bool isAlreadyAdded = false;

                string[] items = purchasedIDs.Split('_');
                for (int i = 0; i < items.Length; i++)
                {
                    if (items[i].Equals(idValue))
                    {
                        isAlreadyAdded = true;
                        break;
                    }
                }

                if (!isAlreadyAdded)
                {
                    purchasedIDs += "_" + id.ToString();
                }
            }
            else
            {
                purchasedIDs = id.ToString();
            }

            SaveManager.SetString("PurchasedIDs", purchasedIDs);
        }

        public void QueryInventory()
        {
            var products = GetAvailableSKUs();
        }

        public void PurchaseItem(StoreItems item)
        {
            Debug.Log("store product to be purchased " + item.ToString());

            if (item == StoreItems.None || !items.ContainsKey(item))
                return;

            UnityIAP.Instance.PurchaseProduct(items[item].androidSkuName);
        }

        public void OnQueryEventSuccessful(UnityEngine.Purchasing.ProductCollection products, UnityEngine.Purchasing.IExtensionProvider extensions)
        {
            foreach (UnityEngine.Purchasing.Product p in products.all)
            {
                Debug.Log("IsAvailableToPurchase: " + p.availableToPurchase + ", HasReceipt: " + p.hasReceipt
                + "\nTransactionID: " + p.transactionID + "\n[Definition]\nID: " + p.definition.id
                + "\nStoreSpecificId: " + p.definition.storeSpecificId
                + "\nType: " + p.definition.type + "[Metadata]\nLocalizedTitle: " + p.metadata.localizedTitle
                + "\nLocalizedDescription: " + p.metadata.localizedDescription + "\nLocalizedPrice: " + p.metadata.localizedPrice
                + "\nLocalizedPriceString: " + p.metadata.localizedPriceString + "\nIsoCurrencyCode: " + p.metadata.isoCurrencyCode);

                SetPriceFromServer(p.definition.storeSpecificId, p.metadata.localizedPriceString, p.metadata.isoCurrencyCode);

                ProcessPurchase(p);
            }
        }

        public void ProcessPurchase(UnityEngine.Purchasing.Product product)
        {
            if (product.hasReceipt)
            {
                if(product.definition.type == UnityEngine.Purchasing.ProductType.Subscription)
                {
                    Debug.Log("StoreManager - checking SubscriptionStatus of, " + product.definition.storeSpecificId);
                    if (UnityIAP.Instance.ValidatePurchase(product.receipt))
                    {
                        var validator = new UnityEngine.Purchasing.Security.CrossPlatformValidator(UnityEngine.Purchasing.Security.GooglePlayTangle.Data(), UnityEngine.Purchasing.Security.AppleTangle.Data(), Application.identifier);
                        var result = validator.Validate(product.receipt);

                        bool isSubscribed = false;

                        foreach (UnityEngine.Purchasing.Security.IPurchaseReceipt productReceipt in result)
                        {
                            UnityEngine.Purchasing.Security.GooglePlayReceipt receipt = productReceipt as UnityEngine.Purchasing.Security.GooglePlayReceipt;
                            if (receipt != null)
                            {
                                Debug.Log("Google transaction details : \ntransactionID : " + receipt.transactionID + "\npurchaseState : " + receipt.purchaseState);

                                if (receipt.purchaseState == UnityEngine.Purchasing.Security.GooglePurchaseState.Purchased)
                                {
                                    isSubscribed = true;
                                }
                            }
                        }

                        Debug.Log("StoreManager - SubscriptionStatus, " + isSubscribed);

                        if (isSubscribed)
                        {
                            OnConsumePurchaseSuccessEvent(product.definition.storeSpecificId,true);
                        }
                        else
                        {
                            OnConsumePurchaseSuccessEvent(product.definition.storeSpecificId,false);
                        }
                    }
                    else
                    {
                        Debug.Log("StoreManager - Subscription receipt is not valid, " + product.definition.storeSpecificId);
                    }
                }
                else if (UnityIAP.Instance.ValidatePurchase(product.receipt))
                {
					OnConsumePurchaseSuccessEvent(product.definition.storeSpecificId);
				}
            }
        }

        string GetGoogleStoreName(string pName)
        {
            switch (pName)
            {

                case "Alpha Pack":
                    return "alpha_coin_pack";
                case "Umpteen Pack":
                    return "umpteen_coin_pack";
                case "Jumbo Pack":
                    return "jumbo_pack";
                case "Mammoth Pack":
                    return "mammoth_pack";
                case "Colossal Pack":
                    return "colossal_pack";
                case "NOVICE REVIVIE PACK":
                    return "novie_revival_pack";
                case "MASTER REVIVE PACK":
                    return "master_revive_pack";
                case "LEGEND REVIVE PACK":
                    return "legend_revive_pack";
            }

            return null;
        }

        public void OnConsumePurchaseSuccessEvent(string productID , bool status_IfSubcriptionItem = false,StoreItems developerPurchaseItem = StoreItems.None)
        {
            StoreItems item;

            if (developerPurchaseItem == StoreItems.None)
            {
                Debug.Log("StorePurchase items from store value on consume success " + productID);

                item = GetCoinStoreItem(productID);

                if (item == StoreManager.StoreItems.None || !items.ContainsKey(item))
                {
                    Debug.Log("Product ID : " + productID + " Does not exist in items dictonary or it is none...");
                    return;
                }
            }
            else
            {
                Debug.Log("DevloperPurchase items from store value on consume success " + developerPurchaseItem);
                item = developerPurchaseItem;
            }

            SaveManager.SetBool(savePrefix_PrefKey + item.ToString(), true);

            bool isBuyEntireStore = false;

            if (item == StoreItems.BuyEntireStore)
            {
                isBuyEntireStore = true;

                for (int i = 0; i < SingleTon<GameManager>.Instance.StoreInfo.Count; i++)
                {
                    DataManager.StoreData data = SingleTon<DataManager>.Instance.GetStoreData(i);

                    if (data.ItemType == GameConsts.Enums.StoreITemType.BAT || data.ItemType == GameConsts.Enums.StoreITemType.BALL || data.ItemType == GameConsts.Enums.StoreITemType.PACKS)
                    {
                        AddToPurchasedIDsList(i);
                    }
                }

                foreach (StoreItems storeItem in (StoreItems[])Enum.GetValues(typeof(StoreItems)))
                {
                    SaveManager.SetBool(savePrefix_PrefKey + storeItem.ToString(), true);
                }

                SaveManager.SetBool(savePrefix_PrefKey + StoreItems.RemoveAds.ToString(), false);
            }

            if (item == StoreItems.Tournaments_WorldT20 || item == StoreItems.Tournaments_AsiaCup || item == StoreItems.Tournaments_Combo || item == StoreItems.Tournaments_SubscribeAll || isBuyEntireStore)
            {
                if (item == StoreItems.Tournaments_Combo || isBuyEntireStore)
                {
                    SaveManager.SetBool(savePrefix_PrefKey + StoreItems.Tournaments_WorldT20.ToString(), true);
                    SaveManager.SetBool(savePrefix_PrefKey + StoreItems.Tournaments_AsiaCup.ToString(), true);
                    SaveManager.SetBool(savePrefix_PrefKey + StoreItems.Tournaments_Combo.ToString(), true);
                }
                
                if(item == StoreItems.Tournaments_SubscribeAll)
                {
                    SaveManager.SetBool(savePrefix_PrefKey + StoreItems.Tournaments_SubscribeAll.ToString(), status_IfSubcriptionItem);
                }

                if (IsAlreadyPurchased(StoreItems.Tournaments_WorldT20) && IsAlreadyPurchased(StoreItems.Tournaments_AsiaCup))
                {
                    SaveManager.SetBool(savePrefix_PrefKey + StoreItems.Tournaments_Combo.ToString(), true);
                }
            }

            if(item == StoreItems.FrontFootShot || item == StoreItems.DilscoopShot || item == StoreItems._360Shot || item == StoreItems.SpecialShotsCombo || item == StoreItems.SpecialShots_SubscribeAll || isBuyEntireStore)
            {
                if (item == StoreItems.SpecialShotsCombo || isBuyEntireStore)
                {
                    SaveManager.SetBool(savePrefix_PrefKey + StoreItems.FrontFootShot.ToString(), true);
                    SaveManager.SetBool(savePrefix_PrefKey + StoreItems.DilscoopShot.ToString(), true);
                    SaveManager.SetBool(savePrefix_PrefKey + StoreItems._360Shot.ToString(), true);
                    SaveManager.SetBool(savePrefix_PrefKey + StoreItems.SpecialShotsCombo.ToString(), true);
                }

                if (item == StoreItems.SpecialShots_SubscribeAll)
                {
                    SaveManager.SetBool(savePrefix_PrefKey + StoreItems.SpecialShots_SubscribeAll.ToString(), status_IfSubcriptionItem);
                }
                
                if (IsAlreadyPurchased(StoreItems.FrontFootShot) && IsAlreadyPurchased(StoreItems.DilscoopShot) && IsAlreadyPurchased(StoreItems._360Shot))
                {
                    SaveManager.SetBool(savePrefix_PrefKey + StoreItems.SpecialShotsCombo.ToString(), true);
                }
            }

            if(item == StoreItems.CoinsDoubler_Subscribe)
            {
                SaveManager.SetBool(savePrefix_PrefKey + StoreItems.CoinsDoubler_Subscribe.ToString(), status_IfSubcriptionItem);
            }

            if(item == StoreItems.OfflineMode_Subscribe)
            {
                SaveManager.SetBool(savePrefix_PrefKey + StoreItems.OfflineMode_Subscribe.ToString(), status_IfSubcriptionItem);
            }

            if (item == StoreItems.RemoveAds)
            {
                SaveManager.SetInt(removeAdsPrefsKey, 1);
                PluginManager.AdManager.Instance.StopShowingAds = true;
                SingleTon<GameManager>.Instance.DisplayAds = false;
                PluginManager.AdManager.Instance.HideBanner();
            }
            else if (item == StoreItems.NovicePack || item == StoreItems.MasterPack || item == StoreItems.LegendPack)
            {
                AddRevives(items[item].coinReward);
            }
            else
            {
                if (items.ContainsKey(item))
                {
                    Debug.Log("rewarded coins " + items[item].coinReward);
                    AddCoins(items[item].coinReward);
                }
            }
            
            if(Store.GetInstance() != null)
            {
                Store.GetInstance().RefreshInappItemsAfterPurchase();
            }

        }

        public void SetPriceFromServer(string productID, string price, string priceCurrencyCode)
        {
            StoreItems item = GetCoinStoreItem(productID);

            if (item != StoreItems.None && items.ContainsKey(item))
            {
                items[item].price = price;
                items[item].priceCurrencyCode = priceCurrencyCode;
            }
        }

        string[] GetAvailableSKUs()
        {
            string[] skus = new string[items.Count];

            CoinStoreItem[] availableItems = items.Values.ToArray();

            for (int i = 0; i < availableItems.Length; i++)
            {
                skus[i] = availableItems[i].androidSkuName;
            }

            return skus;
        }

        StoreItems GetCoinStoreItem(string productID)
        {
            switch (productID)
            {
                case "alpha_coin_pack":
                case "com.privador.cricketnormetix2016.pack1": return StoreItems.AlphaPack;
                case "umpteen_coin_pack":
                case "com.privador.cricketnormetix2016.pack2": return StoreItems.UmpteenPack;
                case "jumbo_pack":
                case "com.privador.cricketnormetix2016.pack3": return StoreItems.JumboPack;
                case "mammoth_pack":
                case "com.privador.cricketnormetix2016.pack4": return StoreItems.MammothPack;
                case "colossal_pack":
                case "com.privador.cricketnormetix2016.pack5": return StoreItems.ColossalPack;
                case "remove_ads_id" : return StoreItems.RemoveAds;
                case "novie_revival_pack": return StoreItems.NovicePack;
                case "master_revive_pack": return StoreItems.MasterPack;
                case "legend_revive_pack": return StoreItems.LegendPack;

                case "frontfoot_shot": return StoreItems.FrontFootShot;
                case "dilscoop_shot": return StoreItems.DilscoopShot;
                case "360_shot": return StoreItems._360Shot;
                case "specialshot_combo": return StoreItems.SpecialShotsCombo;
                case "specialshot_subscription": return StoreItems.SpecialShots_SubscribeAll;

                //Tournaments offer pack
                case "world_t20": return StoreItems.Tournaments_WorldT20;
                case "asia_cup": return StoreItems.Tournaments_AsiaCup;
                case "tournament_combopack": return StoreItems.Tournaments_Combo;
                case "tournament_subscription": return StoreItems.Tournaments_SubscribeAll;

                case "coins_doubler": return StoreItems.CoinsDoubler;
                case "coinsdoubler_subscription": return StoreItems.CoinsDoubler_Subscribe;

                case "offline_pack": return StoreItems.OfflineMode;
                case "offlinepack_subscription": return StoreItems.OfflineMode_Subscribe;

                case "buy_thestore": return StoreItems.BuyEntireStore;
            }

            Debug.LogError("StoreManager - ProductID not found, " + productID);
            return StoreItems.None;
        }

        void AutoCompleteSession()
        {
        }
    }
}
