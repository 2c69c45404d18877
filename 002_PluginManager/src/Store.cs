using System;
using Privador;
using Privador.GameConsts.Enums;
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store screen. Tabs BAT, BALL, PACKS and COINS pick what it shows: the coin items
/// (StoreItemID) of that kind, or on COINS the in-app items, buttons named after
/// StoreManager.StoreItems under "InApp". A coin item is bought when the wallet holds its price,
/// and equipped once owned; an in-app item goes to the billing service.
/// </summary>
public class Store : UIScreen
{
    static Store _instance = null;

    public StoreITemType curStoreType = StoreITemType.BAT;

    public static Store GetInstance()
    {
        return _instance;
    }

    public override void Awake()
    {
        base.Awake();
        _instance = this;
    }

    // The menu's bat and ball store buttons say which tab opens.
    void OnEnable()
    {
        string show = SingleTon<GameManager>.Instance.whatToShowOnStoreScreen;
        if (show == "Bats" || show == "Balls")
        {
            curStoreType = show == "Bats" ? StoreITemType.BAT : StoreITemType.BALL;
        }
        ShowItems();
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    void ShowItems()
    {
        foreach (StoreItemID item in GetComponentsInChildren<StoreItemID>(true))
        {
            item.gameObject.SetActive(item.type == curStoreType);
            item.Init(item.type, item.itemID, true);
        }
        GlobalHelper.FindChildGameObject(transform, "InApp", true).SetActive(curStoreType == StoreITemType.COINS);
        RefreshInappItemsAfterPurchase();
    }

    /// <summary>
    /// Owned in-app items that are bought once can't be bought again.
    /// </summary>
    public void RefreshInappItemsAfterPurchase()
    {
        StoreManager store = SingleTon<StoreManager>.Instance;
        foreach (Button button in GlobalHelper.FindChildGameObject(transform, "InApp", true).GetComponentsInChildren<Button>(true))
        {
            StoreManager.StoreItems item;
            if (Enum.TryParse(button.name, out item) && store.items.ContainsKey(item))
            {
                button.interactable = store.items[item].itemConsumeType == StoreManager.StoreItemConsumeType.Consumable || !store.IsAlreadyPurchased(item);
            }
        }
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        StoreITemType tab;
        StoreManager.StoreItems inApp;
        StoreItemID item = button.GetComponent<StoreItemID>();
        if (item != null)
        {
            BuyOrEquip(item);
        }
        else if (Enum.TryParse(button.name, out tab))
        {
            curStoreType = tab;
            ShowItems();
        }
        else if (Enum.TryParse(button.name, out inApp))
        {
            SingleTon<StoreManager>.Instance.PurchaseItem(inApp);
        }
    }

    void BuyOrEquip(StoreItemID item)
    {
        StoreManager store = SingleTon<StoreManager>.Instance;
        if (store.IsAlreadyPurchased(item.itemID) || store.IsItemUnlockedForcely(item.itemID))
        {
            if (item.type == StoreITemType.BAT)
            {
                store.EquippedBatId = item.itemID;
                SaveManager.SetInt("EquippedBatID", item.itemID);
            }
            else if (item.type == StoreITemType.BALL)
            {
                store.EquippedBallId = item.itemID;
                SaveManager.SetInt("EquippedBallID", item.itemID);
            }
        }
        else if (store.HasEnoughCoins(item.price))
        {
            store.AddCoins(-item.price, false);
            store.AddToPurchasedIDsList(item.itemID);
        }
        else
        {
            // Short of coins: the coin packs are shown.
            curStoreType = StoreITemType.COINS;
        }
        ShowItems();
    }
}
