/*
 * Wraps the Audience Network rewarded-video and interstitial ads behind IAdBase, while the banner
 * methods do nothing. Each Request method builds its ad object on the first call and attaches
 * callbacks that keep an availability flag in step with the SDK, then asks for a load. The Show
 * methods play an ad only while that flag is true. Closing an ad clears the flag and raises an
 * event that AdNetworksFactory connects to AdManager, which then requests the next ad.
 */
using PluginManager;

using UnityEngine;



public class NormetixFbAds : MonoBehaviour, IAdBase 
{

	public event OnAdDisplayed OnInterstitialAdDisplayed;

	public event OnAdDisplayed OnVideoAdDismissed;

	public event OnAdError OnInterstitialAdFailed;

	public event OnAdError OnVideoAdFailed;

	bool isInterstitialAvailable = false;
	bool isVideoAvailable = false;
	bool isBannerAvailable = false;
	private AudienceNetwork.RewardedVideoAd rewardedVideoAd;
	private AudienceNetwork.InterstitialAd interstitialAd;

	public void Init () {
	}

	public void RequestBanner () {
	}

	public void ShowBanner () {
	}

	public void HideBanner () {
	}

	public void RequestVideoAd () {
		// The ad object and its callbacks are built once and later calls reuse them, so the
		// placement ID is read only on the first request.
		if (rewardedVideoAd == null) {

			rewardedVideoAd = new AudienceNetwork.RewardedVideoAd(AdManager.Instance._adids.facebookRewardVideoAdId);
 
			rewardedVideoAd.Register(this.gameObject);

			// Set Callback functions
			rewardedVideoAd.RewardedVideoAdDidLoad = delegate () {
				IsVideoAvailable = true;
			};
			rewardedVideoAd.RewardedVideoAdDidFailWithError = delegate (string error) {
				IsVideoAvailable = false;
				Debug.Log("RewardedVideo ad failed to load with error: " + error);
			};
			rewardedVideoAd.RewardedVideoAdWillLogImpression = delegate () {
				Debug.Log("RewardedVideo ad logged impression.");
			};
			// Closing clears the flag so that ShowVideoAd cannot replay the used ad before a new
			// one has loaded.
			rewardedVideoAd.RewardedVideoAdDidClose = delegate () {
				Debug.Log("RewardedVideo ad Closed.");
				IsVideoAvailable = false;
				if (OnVideoAdDismissed != null) OnVideoAdDismissed(this);
			};

		}

		// This runs on every call, also when the object already exists, so each request starts a
		// fresh load.
		rewardedVideoAd.LoadAd();
  	}

	public void ShowVideoAd () {

		if (IsVideoAvailable) {
			
			rewardedVideoAd.Show();

		}
	}

	public void ShowInterstitial () {

		if (IsInterstitialAvailable) {

			interstitialAd.Show();

		}
	}

	public void RequestInterstitial () {
		if (interstitialAd == null) {
			interstitialAd = new AudienceNetwork.InterstitialAd(AdManager.Instance._adids.facebookInterstitialAdId);

			interstitialAd.Register(this.gameObject);

			// Set delegates for logging
			interstitialAd.InterstitialAdDidLoad = delegate () {
				Debug.Log("Interstitial ad loaded.");
				IsInterstitialAvailable = true;
			};
			interstitialAd.InterstitialAdDidFailWithError = delegate (string error) {
				IsInterstitialAvailable = false;
				Debug.Log("Interstitial ad failed to load with error: " + error);
			};
			interstitialAd.InterstitialAdWillLogImpression = delegate () {
				Debug.Log("Interstitial ad logged impression.");
			};
			// The close callback raises OnInterstitialAdDisplayed, so subscribers hear about the
			// ad once it is dismissed, not when it appears.
			interstitialAd.InterstitialAdDidClose = delegate () {
				Debug.Log("Interstitial ad Closed.");
				IsInterstitialAvailable = false;
				if (OnInterstitialAdDisplayed != null) OnInterstitialAdDisplayed(this);
			};

			

		}
			
		interstitialAd.LoadAd();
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

    public string adNetworkName
    {
        get
        {
            return "facebookads";
        }
    }
}
