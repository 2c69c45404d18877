/// <summary>
/// What the start-up check of the game data found; the splash waits for it.
/// </summary>
public class BundleVersionInfo
{
    static BundleVersionInfo _instance;

    public static BundleVersionInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BundleVersionInfo();
            }
            return _instance;
        }
    }

    public bool IsFilesVersionCheckDone { get; set; }

    // The items the server gives for free this period: the game-data file OfferItems, a JSON list
    // of store item names; null when it is missing.
    public System.Collections.Generic.List<object> GetOfferItems()
    {
        return ReadList("OfferItems");
    }

    // The menu buttons the server turns off, and on, by name.
    public System.Collections.Generic.List<object> GetButtonsToDisableItems()
    {
        return ReadList("ButtonsToDisable");
    }

    public System.Collections.Generic.List<object> GetButtonsToEnableItems()
    {
        return ReadList("ButtonsToEnable");
    }

    static System.Collections.Generic.List<object> ReadList(string name)
    {
        string path = UnityEngine.Application.persistentDataPath + "/GameData/" + name + ".json";
        if (!System.IO.File.Exists(path))
        {
            return null;
        }
        return MiniJSON.Json.Deserialize(System.IO.File.ReadAllText(path)) as System.Collections.Generic.List<object>;
    }
}
