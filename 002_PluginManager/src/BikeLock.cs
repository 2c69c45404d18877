using UnityEngine;

/// <summary>
/// Whether a bike of the bike menu is owned. Bikes are named bike_1 to bike_5; their owned flags
/// are kept in order as "1_0_0_0_0" under B@UnLocked.
/// </summary>
public class BikeLock : MonoBehaviour
{
    const string UnlockedKey = "B@UnLocked";

    public int price;

    // Speed, acceleration and handling, shown on the menu's sliders.
    public Vector3 bikeStats;

    int Index
    {
        get { return int.Parse(name.Substring(name.LastIndexOf('_') + 1)) - 1; }
    }

    public bool IsUnlocked
    {
        get
        {
            string[] flags = SaveManager.GetString(UnlockedKey, "1_0_0_0_0").Split('_');
            return Index < flags.Length && flags[Index] == "1";
        }
    }

    /// <summary>
    /// Pays the price in coins and keeps the bike; without the coins nothing changes.
    /// </summary>
    public void Unlock()
    {
        if (IsUnlocked || !Privador.StoreManager.Instance.HasEnoughCoins(price))
        {
            return;
        }
        Privador.StoreManager.Instance.AddCoins(-price);
        string[] flags = SaveManager.GetString(UnlockedKey, "1_0_0_0_0").Split('_');
        flags[Index] = "1";
        SaveManager.SetString(UnlockedKey, string.Join("_", flags));
    }
}
