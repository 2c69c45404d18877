/// <summary>
/// The rewarded interstitial that the 9Apps test screen offers.
/// </summary>
public class PrivadorIntertitial
{
    static PrivadorIntertitial _instance = null;

    public static PrivadorIntertitial GetInstance()
    {
        if (_instance == null)
        {
            _instance = new PrivadorIntertitial();
        }
        return _instance;
    }

    /// <summary>
    /// Shows the rewarded video through the ad manager and reports whether it was watched to the
    /// end; with no video ready it reports false at once.
    /// </summary>
    public void Show_InterstitialRewardVideoAd(System.Action<bool> onComplete)
    {
        if (PluginManager.AdManager.Instance.IsVideoAdAvailable())
        {
            PluginManager.AdManager.Instance.OnVideoComplete = onComplete;
            PluginManager.AdManager.Instance.ShowVideoAd();
        }
        else if (onComplete != null)
        {
            onComplete(false);
        }
    }
}
