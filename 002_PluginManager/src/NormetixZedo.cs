/*
 * Adapts the WnE plugin to IAdBase as the zedo network, serving rewarded videos only; the banner
 * and interstitial calls only log or do nothing. Creating the component runs Init, which starts
 * the SDK with the config URL from AdManager. onRewarded and onAdClosed together decide whether a
 * finished video raises OnVideoAdDismissed.
 */
using UnityEngine;

public class NormetixZedo : MonoBehaviour, PluginManager.IAdBase {
  
    public static NormetixZedo instance;
    private bool isInterstitialAvailable;
    private bool isVideoAvailable;
    private bool isBannerAvailable;
    private bool rewardBool;


    /// <summary>
    /// Unity runs this constructor when the component is added, so the SDK starts from
    /// AddComponent.
    /// </summary>
    public NormetixZedo() {
        Init();
    }

    public event PluginManager.OnAdDisplayed OnInterstitialAdDisplayed;
    public event PluginManager.OnAdDisplayed OnVideoAdDismissed;
    public event PluginManager.OnAdError OnInterstitialAdFailed;
    public event PluginManager.OnAdError OnVideoAdFailed;


    WnE.Plugins.WnEPlugin zedo;

    public void Init() {
        // The static instance points at the most recently constructed NormetixZedo.
        instance = this;
        WnE.Plugins.WnEPlugin.runSDK(PluginManager.AdManager.Instance._adids.zedoAdConfigURL);
        Debug.Log("Normetix Zedo Initialize");
        rewardBool = false;
    }

    public int maxInterstitialPerDay {
        get {
            return 20;
        }
    }

    public string adNetworkName {
        get {
            return "zedo";
        }
    }

    public void RequestBanner() {
        Debug.Log("Normetix Zedo RequestBanner");
    }

    public void ShowBanner() {
        Debug.Log("Normetix Zedo ShowBanner");
    }

    public void HideBanner() {
        Debug.Log("Normetix Zedo HideBanner");
    }

    public void RequestVideoAd() {
        // Loading is skipped, with only a log, until the SDK reports it is initialized.
        if (WnE.Plugins.WnEPlugin.isInitialized()) {
            Debug.Log("Normetix Zedo -- Request Ad");
            WnE.Plugins.WnEPlugin.loadAd();
        }
        else {
            Debug.Log("Normetix Zedo -- Ad is not loaded, Request Ad");
        }
    }

    public void ShowVideoAd() {
        // In this class only onAdClosed and onError change IsVideoAvailable, both to false, so a
        // true value must come through the public setter.
        if (IsVideoAvailable) {
            Debug.Log("Normetix Zedo -- Display Ad");
            WnE.Plugins.WnEPlugin.showAd();
        }
        else {
            Debug.Log("Normetix Zedo -- Ad is not loaded, Display Ad");
        }
    }

    public void FinishInterstitial() {
        OnInterstitialAdDisplayed?.Invoke(this);
    }


    public void ShowInterstitial() {

    }

    public void RequestInterstitial() {

    }

    public bool IsBannerAvailable {
        get {
            return isBannerAvailable;
        }

        set {
            isBannerAvailable = value;
        }
    }

    public bool IsInterstitialAvailable {
        get {
            return isInterstitialAvailable;
        }

        set {
            isInterstitialAvailable = value;
        }
    }

    public bool IsVideoAvailable {
        get {
            return isVideoAvailable;
        }

        set {
            isVideoAvailable = value;
        }
    }

    public void onRewarded()
    {
        Debug.Log("Zedo video ad complete : ");
        // Marks the current video as earned; onAdClosed reads and clears the mark.
        rewardBool = true;
    }

    public void onAdClosed()
    {
        Debug.Log("Zedo onAdClosed : ");
        // A rewarded video raises OnVideoAdDismissed once when it is closed, and a video closed
        // without onRewarded raises no event. Either way both flags are reset for the next ad.
        if(rewardBool)
            OnVideoAdDismissed?.Invoke(this);

        rewardBool = false;
        IsVideoAvailable = false;
    }

    public void OnVideoAdSkipped() {
        OnVideoAdFailed?.Invoke(this, "Zedo unable to serve an ad");
    }

    public void onError() {
        IsVideoAvailable = false;
    }

}
