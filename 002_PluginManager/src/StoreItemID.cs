/*
 * Binds a store row to its item. Init stores the type and id, copies the price from DataManager's
 * store data, and can write the name and a state label into the row's texts.
 */
using Privador;
using Privador.GameConsts.Enums;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One item of the coin store: its store-data id, kind and price; its child texts "Name" and
/// "Price" show them.
/// </summary>
public class StoreItemID : MonoBehaviour
{
    public StoreITemType type;
    public int itemID;
    public int price;

    public void Init(StoreITemType type, int id, bool showTexts)
    {
        this.type = type;
        itemID = id;
        DataManager.StoreData data = SingleTon<DataManager>.Instance.GetStoreData(id);
        // Missing store data leaves the price at 0 and the texts untouched.
        price = data != null ? data.price : 0;
        if (showTexts && data != null)
        {
            GlobalHelper.FindChildGameObject(transform, "Name", true).GetComponent<Text>().text = data.name;
            GlobalHelper.FindChildGameObject(transform, "Price", true).GetComponent<Text>().text = GetState();
        }
    }

    string GetState()
    {
        StoreManager store = SingleTon<StoreManager>.Instance;
        // && binds before ||, so an item counts as equipped when a bat matches the equipped bat or
        // a ball matches the equipped ball. Equipped takes precedence over owned, and any other
        // item shows its price number.
        if (type == StoreITemType.BAT && store.EquippedBatId == itemID || type == StoreITemType.BALL && store.EquippedBallId == itemID)
        {
            return "EQUIPPED";
        }
        return store.IsAlreadyPurchased(itemID) ? "OWNED" : price.ToString();
    }
}
