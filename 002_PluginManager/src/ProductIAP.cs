/*
 * Serializable product entry pairing a Unity Purchasing ProductType with its store-independent and
 * store-specific IDs.
 */
using UnityEngine.Purchasing;

[System.Serializable]
public class ProductIAP {

    public string storeIndepID;
    public ProductType productType;
    public string storeSpecID;

    public ProductIAP(ProductType _type, string _storeIndepID, string _storeSpecID) {
        productType = _type;
        storeIndepID = _storeIndepID;
        storeSpecID = _storeSpecID;
    }
}
