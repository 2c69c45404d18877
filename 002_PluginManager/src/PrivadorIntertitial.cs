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
    /// Reports whether a video was watched to the end. No ad network is joined to the build yet
    /// (the ad manager comes with the ads step), so none is shown.
    /// </summary>
    public void Show_InterstitialRewardVideoAd(System.Action<bool> onComplete)
    {
        if (onComplete != null)
        {
            onComplete(false);
        }
    }
}
