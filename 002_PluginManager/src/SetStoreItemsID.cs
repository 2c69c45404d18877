/*
 * Start passes the static ItemType and ItemId, shared by all instances and read at Start, to this
 * object's StoreItemID.
 */
using UnityEngine;

using Privador.GameConsts.Enums;

public class SetStoreItemsID : MonoBehaviour
{
    public static StoreITemType ItemType;
    public static int ItemId;
    
    void Start()
    {
        GetComponent<StoreItemID>().Init(ItemType, ItemId, true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
