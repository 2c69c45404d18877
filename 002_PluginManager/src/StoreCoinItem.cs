/*
 * Marks a store object with the store item it sells, None until set.
 */
using UnityEngine;
using Privador;
using UnityEngine.UI;

public class StoreCoinItem : MonoBehaviour {
    public StoreManager.StoreItems itemID = StoreManager.StoreItems.None;
}
