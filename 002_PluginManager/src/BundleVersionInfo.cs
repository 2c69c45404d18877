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
}
