/*
 * Singleton holding sprite arrays set in the inspector; Instance is assigned in Awake, and store
 * sprites are looked up by name.
 */
using UnityEngine;

public class ResourceItems : MonoBehaviour
{
    public Sprite[] TeamImages_Edge;
    public Sprite[] PlayerType;
    public Sprite[] StoreItems;
    public Sprite[] StadiumType;
    public Sprite[] botImages;

    public static ResourceItems Instance = null;

    void Awake()
    {
        Debug.Log("Resources ittt... ");
        Instance = this;
    }

    /// <summary>
    /// Linear search for the first sprite whose name matches exactly; an unmatched name logs an
    /// error and returns null, so callers must handle null.
    /// </summary>
    public Sprite GetStoreImageByName(string itemName)
    {
        Sprite[] items = StoreItems;
        int indexOfStoreItemImage = -1;

        for (int i = 0; i < items.Length; ++i)
        {
            if (items[i].name == itemName)
            {
                indexOfStoreItemImage = i;
                break;
            }
        }

        if (indexOfStoreItemImage == -1)
        {
            Debug.LogError("ResourceItem - Given spriteName not found on Resouces game object");
            return null;
        }

        return items[indexOfStoreItemImage];
    }

}
