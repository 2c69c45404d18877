/*
 * Adapts the InMobi SDK's banner, interstitial and rewarded video ads to IAdBase, taking every ID
 * from AdManager.Instance._adids. Construction starts the SDK plugin; the interstitial and video
 * ad objects are built on their first request, while each RequestBanner builds a new banner
 * object. All three ad objects feed the same handler methods, which call SetAdAvailable to route
 * on the sender's runtime type. An interstitial dismissal is passed on as
 * OnInterstitialAdDisplayed and a completed reward as OnVideoAdDismissed. Each Show call expects
 * its Request to have run, since the ad objects start null.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using InMobiAds.Api;

namespace PluginManager
{
    public class NormetixInmobi : IAdBase
    {
        private bool isBannerAvailable;
        private bool isInterstitialAvailable;
        private bool isVideoAvailable;

        /// <summary>
        /// Null until the matching request method creates them; the Show methods and the
        /// interstitial and video availability getters dereference them without a check.
        /// </summary>
        private InMobiAds.Api.BannerAd bannerAd;
        private InMobiAds.Api.InterstitialAd interstitialAd;
        private InMobiAds.Api.RewardedVideoAd rewardedVideoAd;


        /// <summary>
        /// False after RequestBanner and true after HideBanner destroys the banner, so ShowBanner
        /// knows whether it must build a new banner object before loading.
        /// </summary>
        private bool isBannerDestroyed;
        /// <summary>
        /// Starts true so the first RequestVideoAd goes through; it is set back to true by any load
        /// failure and once the loaded video is shown, dismissed or fails to show, so a new video
        /// load is issued only when no video is loaded or loading.
        /// </summary>
        private bool isRequestFailed = true;

        public event OnAdDisplayed OnInterstitialAdDisplayed;
        public event OnAdDisplayed OnVideoAdDismissed;
        public event OnAdError OnInterstitialAdFailed;
        public event OnAdError OnVideoAdFailed;

        public NormetixInmobi()
        {
            Init();
        }

        /// <summary>
        /// Runs from the constructor, so the plugin exists before any Request method builds an ad
        /// object.
        /// </summary>
        public void Init()
        {
            Debug.Log("Inmobi init done with account ID : " + AdManager.Instance._adids.inMobiAccountID);
            InMobiAds.Api.InMobiPlugin plugin = new InMobiAds.Api.InMobiPlugin(AdManager.Instance._adids.inMobiAccountID);
        }

        /// <summary>
        /// Called once, from RequestInterstitial when interstitialAd is null; the load, dismiss and
        /// display-failure handlers it subscribes reach SetAdAvailable with an InterstitialAd
        /// sender.
        /// </summary>
        private void InitInterstitial()
        {
            Debug.Log("Inmobi InitInterstitial  done");
            // Interstitial
            interstitialAd = new InMobiAds.Api.InterstitialAd(AdManager.Instance._adids.inMobiInterstitialID);

            interstitialAd.OnAdLoadSucceeded += HandleOnAdLoadSucceeded;
            interstitialAd.OnAdLoadFailed += HandleAdLoadFailed;
            interstitialAd.OnAdDisplayed += HandleAdDisplayed;
            interstitialAd.OnAdDismissed += HandleAdDismissed;
            interstitialAd.OnAdInteraction += HandleAdInteraction;
            interstitialAd.OnUserLeftApplication += HandleUserLeftApplication;

            interstitialAd.OnAdReceived += HandleAdReceived;
            interstitialAd.OnAdDisplayFailed += HandleAdDisplayFailed;
            interstitialAd.OnAdWillDisplay += HandleAdWillDisplay;
        }

        /// <summary>
        /// Each call builds a fresh BannerAd and subscribes the shared handlers to it without
        /// loading it; ShowBanner does the loading.
        /// </summary>
        public void RequestBanner()
        {
            Debug.Log("AdManager ->Inmobi Banner Request :" + AdManager.Instance._adids.inMobiBannerID);
            //320x50 refreshInterval = 1
         
            bannerAd = new InMobiAds.Api.BannerAd(AdManager.Instance._adids.inMobiBannerID, 320, 50, 1);

            bannerAd.OnAdLoadSucceeded += HandleOnAdLoadSucceeded;
            bannerAd.OnAdLoadFailed += HandleAdLoadFailed;
            bannerAd.OnAdDisplayed += HandleAdDisplayed;
            bannerAd.OnAdDismissed += HandleAdDismissed;

            bannerAd.OnAdInteraction += HandleAdInteraction;
            bannerAd.OnUserLeftApplication += HandleUserLeftApplication;
            isBannerDestroyed = false;
        }


        public void ShowBanner()
        {
            // After HideBanner the old banner was destroyed, so showing builds a new one and loads
            // it.
            if (isBannerDestroyed)
            {
                RequestBanner();
                bannerAd.LoadAd();
            }
            else
            {
                Debug.Log("InMobi ShowBanner");
                bannerAd.LoadAd();
            }
        }
        
        /// <summary>
        /// Only the first call after the banner was built destroys it; later calls see
        /// isBannerDestroyed and do nothing until RequestBanner or ShowBanner builds a new one.
        /// </summary>
        public void HideBanner()
        {
            if (!isBannerDestroyed)
            {
                isBannerDestroyed = true;
                bannerAd.DestroyAd();
            }
                
        }

        /// <summary>
        /// Creates and wires the interstitial on the first call only, then starts a load on every
        /// call; readiness is later read through IsInterstitialAvailable or isReady.
        /// </summary>
        public void RequestInterstitial()
        {
            if(interstitialAd == null)
            {
                InitInterstitial();
            }

            interstitialAd.LoadAd();
            Debug.Log("AdManager ->Inmobi RequestInterstitial  done");
        }


        public void ShowInterstitial()
        {
            Debug.Log("Interstitial ShowInterstitial called -- inmobi");
            // If the load has not finished, the call only logs, and no failure event is raised to
            // the game.
            if (interstitialAd.isReady())
            {
                interstitialAd.Show();
            }
            else
            {
                Debug.Log("Interstitial is not ready yet");
            }
        }

        /// <summary>
        ///  Video Ads
        /// </summary>


        private void InitVideoAd()
        {
            Debug.Log("Inmobi InitVideoAd Request  done");
            rewardedVideoAd = new InMobiAds.Api.RewardedVideoAd(AdManager.Instance._adids.inMobiRewardedVideoID);
            rewardedVideoAd.OnAdLoadSucceeded += HandleOnAdLoadSucceeded;

            rewardedVideoAd.OnAdLoadFailed += HandleAdLoadFailed;
            rewardedVideoAd.OnAdDisplayed += HandleAdDisplayed;
            rewardedVideoAd.OnAdDismissed += HandleAdDismissed;
            rewardedVideoAd.OnAdInteraction += HandleAdInteraction;
            rewardedVideoAd.OnUserLeftApplication += HandleUserLeftApplication;

            rewardedVideoAd.OnAdReceived += HandleAdReceived;
            rewardedVideoAd.OnAdDisplayFailed += HandleAdDisplayFailed;
            rewardedVideoAd.OnAdWillDisplay += HandleAdWillDisplay;
            rewardedVideoAd.OnAdRewardActionCompleted += HandleRewardActionCompleted;
        }

        public void RequestVideoAd()
        {
            // Loads are skipped while a loaded or loading video is still unused.
            if (isRequestFailed)
            {
                Debug.Log("AdManager ->Reqesting INMOBI Video ad");
                // The video ad object and its handlers are created once and reused for later
                // loads.
                if (rewardedVideoAd == null)
                {
                    InitVideoAd();
                }
                rewardedVideoAd.LoadAd();
                // Cleared right after LoadAd. Example: the first call loads and sets false, a
                // second call before the load ends does nothing, and after a load failure the next
                // call loads again.
                isRequestFailed = false;
            }
        }

        public void ShowVideoAd()
        {
            if (rewardedVideoAd.isReady())
            {
                rewardedVideoAd.Show();
            }
            else
            {
                Debug.Log("Rewarded video ad is not ready yet");
            }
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

        /// <summary>
        /// The getter asks the SDK object directly, while the setter stores into the private field
        /// that this getter does not read.
        /// </summary>
        public bool IsInterstitialAvailable
        {
            get
            {
                return interstitialAd.isReady();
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
                return rewardedVideoAd.isReady();
            }
            set
            {
                isVideoAvailable = value;
            }
        }

        /// <summary>
        /// Maps a shared-handler event back to its ad kind by comparing the sender's exact runtime
        /// type; a sender of any other type changes nothing.
        /// </summary>
        private void SetAdAvailable(object sender, bool isAvailable)
        {
            if (sender.GetType() == typeof(InMobiAds.Api.BannerAd))
            {
                IsBannerAvailable = isAvailable;
            }
            else if (sender.GetType() == typeof(InMobiAds.Api.InterstitialAd))
            {
                IsInterstitialAvailable = isAvailable;
            }
            else if (sender.GetType() == typeof(InMobiAds.Api.RewardedVideoAd))
            {
                IsVideoAvailable = isAvailable;
                // Only the video branch touches isRequestFailed: an available video stops further
                // loads, and an unavailable one (load failed, dismissed, rewarded or failed to
                // show) lets the next RequestVideoAd load.
                isRequestFailed = !isAvailable;
            }
        }

        public void HandleOnAdLoadSucceeded(object sender, EventArgs args)
        {
            Debug.Log("HandleOnAdLoadSucceded event received " + args.ToString() + "      sender  " + sender);
             SetAdAvailable(sender, true);
            //Don't show banner ads directly when the ad is ready
            //Call the show method whenever you want to show the ad
        }
        /// <summary>
        /// Marks the failed kind unavailable; no OnInterstitialAdFailed or OnVideoAdFailed event is
        /// raised from here.
        /// </summary>
        public void HandleAdLoadFailed(object sender, AdLoadFailedEventArgs args)
        {
            isRequestFailed = true;
            Debug.Log("HandleAdLoadFailed event received with message: " + args.Error);
            SetAdAvailable(sender, false);
        }
        public void HandleAdDisplayed(object sender, EventArgs args)
        {
            Debug.Log("HandleAdDisplayed event received");


        }
        /// <summary>
        /// Dismissal makes the sender's kind unavailable, which for the video also re-enables
        /// loading; only an interstitial dismissal is reported to the game.
        /// </summary>
        public void HandleAdDismissed(object sender, EventArgs args)
        {
            Debug.Log("HandleAdDismissed event received");
            SetAdAvailable(sender, false);

            if (sender.GetType() == typeof(InMobiAds.Api.InterstitialAd))
            {
                // Raised only when the game has subscribed.
                if (OnInterstitialAdDisplayed != null) OnInterstitialAdDisplayed(this);
            }
        }
        public void HandleAdInteraction(object sender, AdInteractionEventArgs args)
        {
            Debug.Log("HandleAdDismissed event received " + args.Message);
        }

        public void HandleUserLeftApplication(object sender, EventArgs args)
        {
            Debug.Log("HandleUserLeftApplication event received");
        }
        public void HandleAdReceived(object sender, EventArgs args)
        {
            Debug.Log("HandleAdReceived event received");
        }
        public void HandleAdWillDisplay(object sender, EventArgs args)
        {
            Debug.Log("HandleAdWillDisplay event received with message: ");
        }
        /// <summary>
        /// A failed show makes the ad unavailable, so the game has to request it again before the
        /// next show.
        /// </summary>
        public void HandleAdDisplayFailed(object sender, EventArgs args)
        {
            SetAdAvailable(sender, false);
            Debug.Log("HandleAdDisplayFailed event received");
        }       
        /// <summary>
        /// Fires for the rewarded video only, since only rewardedVideoAd subscribes to it;
        /// SetAdAvailable then marks the video used and re-enables loading.
        /// </summary>
        public void HandleRewardActionCompleted(object sender, AdRewardActionCompletedEventArgs args)
        {
            Debug.Log("InMobi reward video complete");
            SetAdAvailable(sender, false);
            // The game learns of the reward through OnVideoAdDismissed, when it has subscribed.
            if (OnVideoAdDismissed != null) OnVideoAdDismissed(this);

            Debug.Log("HandleRewardActionCompleted event received for " + args.Rewards);
            
        }

    }
}
