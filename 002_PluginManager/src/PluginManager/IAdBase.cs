namespace PluginManager
{
    public delegate void OnAdDisplayed(IAdBase adBase);

    public delegate void OnAdError(IAdBase adBase, string error);

    /// <summary>
    /// One ad network as AdManager, AdNetworksFactory and the plug-in test screen drive it.
    /// OnInterstitialAdDisplayed reports a closed interstitial, OnVideoAdDismissed a rewarded video.
    /// </summary>
    public interface IAdBase
    {
        event OnAdDisplayed OnInterstitialAdDisplayed;
        event OnAdDisplayed OnVideoAdDismissed;
        event OnAdError OnInterstitialAdFailed;
        event OnAdError OnVideoAdFailed;

        void RequestBanner();
        void ShowBanner();
        void HideBanner();

        void RequestInterstitial();
        void ShowInterstitial();

        void RequestVideoAd();
        void ShowVideoAd();

        bool IsInterstitialAvailable { get; }
        bool IsVideoAvailable { get; }
    }
}
