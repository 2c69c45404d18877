/*
 * A do-nothing ad provider behind IAdBase: its request, show and hide methods are empty,
 * availability is whatever callers store in the three flags, and the one event it raises is
 * OnInterstitialAdDisplayed, from FinishInterstitial. Construction logs once and stores the new
 * object in the static instance field.
 */
using UnityEngine;
using UnityEngine.UI;
using PluginManager;

public class NormetixMobfox : IAdBase
{
    private bool isInterstitialAvailable;
    private bool isVideoAvailable;
    private bool isBannerAvailable;

    /// <summary>
    /// Set by the constructor, so it holds the most recently constructed object, and null before
    /// any is built.
    /// </summary>
    public static NormetixMobfox instance;

    public event OnAdDisplayed OnInterstitialAdDisplayed;
    public event OnAdDisplayed OnVideoAdDismissed;
    public event OnAdError OnInterstitialAdFailed;
    public event OnAdError OnVideoAdFailed;

    public NormetixMobfox()
    {
        instance = this;
        Init();
    }

    public void Init()
    {
        Debug.Log("Normetix MobFox Initialize");
    }

    public void RequestBanner()
    {
    }

    public void ShowBanner()
    {
    }

    public void HideBanner()
    {
    }

    public void RequestVideoAd()
    {
    }

    public void ShowVideoAd()
    {
    }

    public void FinishInterstitial()
    {
        // The event is invoked without a null check, so a handler has to be attached before this
        // is called.
        OnInterstitialAdDisplayed(this);
    }

    public void ShowInterstitial()
    {
    }

    public void RequestInterstitial()
    {
    }

    public bool IsBannerAvailable
    {
        get
        {
            return isBannerAvailable;
        }
        set
        {
            isBannerAvailable = value;
        }
    }

    public bool IsInterstitialAvailable
    {
        get
        {
            return isInterstitialAvailable;
        }
        set
        {
            isInterstitialAvailable = value;
        }
    }

    public bool IsVideoAvailable
    {
        get
        {
            return isVideoAvailable;
        }
        set
        {
            isVideoAvailable = value;
        }
    }
}
