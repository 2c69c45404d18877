/*
 * Adapts the Mobvista SDK to IAdBase, with both rewarded video and interstitials shown through the
 * SDK's rewarded-video API under different unit IDs taken from AdManager.Instance._adids. The
 * constructor initialises the SDK; the first RequestVideoAd or RequestInterstitial registers its
 * unit and subscribes its own handler set to the shared MobvistaManager rewarded-video events, so
 * once both are set up every load, show-failure and close event reaches both sets. The Show method
 * that ran last sets isShowingInterstitial, which decides which set acts on a show failure or
 * close. Banner methods are empty.
 */
using UnityEngine;
using PluginManager;

namespace PluginManager
{
    public class NormetixMobvista : IAdBase
    {
        bool isInterstitialAdsInitDone = false;
        /// <summary>
        /// These two flags make InitRewardVideoAds and InitRVInterstitialAds run once, on the first
        /// RequestVideoAd or RequestInterstitial, so each handler set is subscribed only once.
        /// </summary>
        bool isRewardVideoAdsInitDone = false;
        bool isVideoInterstitialinitDone = false;
        // Video and interstitial units share the SDK's show and close events; this tells whose they are.
        bool isShowingInterstitial = false;

        /// <summary>
        /// Unit ID for the next RequestRVAds, written just before it by RequestVideoAd or
        /// RequestVideoInterstitial.
        /// </summary>
        string videoAdID;
        string userId = "normetix"; //your user id

        public event OnAdDisplayed OnInterstitialAdDisplayed;
        public event OnAdError OnInterstitialAdFailed;
        public event OnAdDisplayed OnVideoAdDismissed;
        public event OnAdError OnVideoAdFailed;

        /// <summary>
        ///  Baisc Apis
        /// </summary>

        public NormetixMobvista()
        {
            Init();
        }

        public bool IsBannerAvailable { get; set; }

        public bool IsInterstitialAvailable { get; set; }

        /// <summary>
        /// Asks the SDK whether the rewarded video unit, not the interstitial unit, is ready; the
        /// setter discards writes.
        /// </summary>
        public bool IsVideoAvailable
        {
            get
            {
                return IsRewardedVideoReadyToPlay ();
            }
            set
            {

            }
        }

        public void Init()
        {
            Mobvista.initMVSDK(AdManager.Instance._adids.MobVistaAppID, AdManager.Instance._adids.MobVistaAPIKey);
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

        private void Log(string s)
        {
            s = "Mobvista:  " + s;
            Debug.Log(s);
        }

        /// <summary>
        /// Reward Video Ads
        /// </summary>
        private void InitRewardVideoAds()
        {

            // Registers only the video unit with the SDK before subscribing; the interstitial unit
            // is registered separately by InitRVInterstitialAds.
            string[] adUnits = { AdManager.Instance._adids.MobVistaVideoUnitId };
            Mobvista.loadRewardedVideoPluginsForAdUnits(adUnits);
            MobvistaManager.onRewardedVideoLoadedEvent += onRewardedVideoLoaded;
            MobvistaManager.onRewardedVideoFailedEvent += onRewardedVideoFailedToLoad;
            MobvistaManager.onRewardedVideoShownFailedEvent += onRewardedVideoShownFailed;
            MobvistaManager.onRewardedVideoClosedEvent += onRewardedVideoClosed;
            isRewardVideoAdsInitDone = true;
            Debug.Log("video initialized");
        }

        private void RequestVideoInterstitial()
        {
            if (!isVideoInterstitialinitDone)
            {
                InitRVInterstitialAds();
            }

            videoAdID = AdManager.Instance._adids.MobVistaVideoInterstitialUnitId;
            RequestRVAds();

        }

        public void RequestVideoAd()
        {
            if (!isRewardVideoAdsInitDone)
            {
                InitRewardVideoAds();
            }

            // Example: RequestVideoAd sets videoAdID to the video unit and RequestRVAds asks the
            // SDK for that unit; a later RequestInterstitial overwrites videoAdID with the
            // interstitial unit before its own request.
            videoAdID = AdManager.Instance._adids.MobVistaVideoUnitId;
            RequestRVAds();

        }

        public void ShowVideoAd()
        {
            Debug.Log("NormetixMobvista show video");
            // Cleared before showing so that show-failure and close events from this show are
            // handled by the video handlers and ignored by the interstitial ones.
            isShowingInterstitial = false;
            Mobvista.showRewardedVideo(AdManager.Instance._adids.MobVistaVideoUnitId, AdManager.Instance._adids.MobVistaVideoRewardId, userId);
        }

        private void RequestRVAds()
        {
            Mobvista.requestRewardedVideo(videoAdID);
            Debug.Log("AdManager -> Reqesting Mobvista video called ... >>>>>>>>>>>>>");
        }

        private bool IsRewardedVideoReadyToPlay()
        {
            return Mobvista.isVideoReadyToPlay(AdManager.Instance._adids.MobVistaVideoUnitId);
        }

        void onRewardedVideoLoaded(string s)
        {
            IsVideoAvailable = true;
        }

        void onRewardedVideoFailedToLoad(string s)
        {
            IsVideoAvailable = false;
        }

        void onRewardedVideoShownFailed(string s)
        {
            // Returns early while an interstitial show is current, leaving the event to
            // onRVInterstitialShownFailed; the SDK message is not forwarded, and the game gets an
            // empty string.
            if (isShowingInterstitial) return;
            if (OnVideoAdFailed != null)
            {
                OnVideoAdFailed (this, string.Empty);
            }
        }

        void onRewardedVideoClosed(MobvistaManager.MVRewardData rewardData)
        {
            // Video and interstitial handlers share the same SDK events, so a close of the
            // interstitial unit is left to onRVInterstitialClosed.
            if (isShowingInterstitial) return;
            // A converted close counts as a completed video and reaches the game as
            // OnVideoAdDismissed; any other close is reported through OnVideoAdFailed with an
            // empty message.
            if (rewardData.converted)
            {
                if(OnVideoAdDismissed != null)
                {
                    OnVideoAdDismissed(this);
                }
            }
            else
            {
                if (OnVideoAdFailed != null)
                {
                    OnVideoAdFailed (this, string.Empty);
                }
            }
        }

        /// <summary>
        /// Interstitial Ads
        /// </summary>

        private void InitInterstitialAds()
        {
            // Builds a one-entry array describing the interstitial unit with category
            // MVAD_CATEGORY_ALL and registers it, then subscribes the native interstitial events
            // handled by the onInterstitial methods below.
            MVInterstitialInfo[] interstitialAdUnits = new MVInterstitialInfo[1];
            string mvUnitId = AdManager.Instance._adids.MobVistaInterstitialUnitId;
            MVInterstitialInfo interstitialAdUnit;
            interstitialAdUnit.adUnitId = mvUnitId;
            interstitialAdUnit.adCategory = MVAdCategory.MVAD_CATEGORY_ALL;
            interstitialAdUnits[0] = interstitialAdUnit;
            Mobvista.loadInterstitialPluginsForAdUnits(interstitialAdUnits);
            MobvistaManager.onInterstitialLoadedEvent += onInterstitialLoaded;
            MobvistaManager.onInterstitialFailedEvent += onInterstitialFailedToLoad;
            MobvistaManager.onInterstitialShownEvent += onInterstitialShown;
            MobvistaManager.onInterstitialShownFailedEvent += onInterstitialShownFailed;
            MobvistaManager.onInterstitialDismissedEvent += onInterstitialDismissed;
            Debug.Log("Interstitial initialized");
        }

        /// <summary>
        /// Takes the video-based path: RequestVideoInterstitial sets up the interstitial unit on
        /// first use and requests it.
        /// </summary>
        public void RequestInterstitial()
        {
            RequestVideoInterstitial();

            Debug.Log("AdManager -> Requesting Interstitial -> Mobvista");
        }

        public void ShowInterstitial()
        {
            // Set before showing so the shared show-failure and close events are taken by the
            // onRVInterstitial handlers and skipped by the video ones; it stays true until
            // ShowVideoAd runs.
            isShowingInterstitial = true;
            Mobvista.showRewardedVideo(AdManager.Instance._adids.MobVistaVideoInterstitialUnitId, AdManager.Instance._adids.MobVistaVideoRewardId, userId);
        }

        /// <summary>
        /// Handlers for the native interstitial events subscribed in InitInterstitialAds; each
        /// shown, failed or dismissed outcome clears IsInterstitialAvailable.
        /// </summary>
        void onInterstitialLoaded()
        {
            IsInterstitialAvailable = true;
        }

        void onInterstitialFailedToLoad(string s)
        {
            IsInterstitialAvailable = false;
        }

        void onInterstitialShown()
        {
            IsInterstitialAvailable = false;
        }

        void onInterstitialShownFailed(string s)
        {
            IsInterstitialAvailable = false;
            if(OnInterstitialAdFailed != null)
            {
                OnInterstitialAdFailed(this, s);
            }
        }

        void onInterstitialDismissed()
        {
            IsInterstitialAvailable = false;
            if(OnInterstitialAdDisplayed != null)
            {
                OnInterstitialAdDisplayed(this);
            }
        }
        //NEW VIDEO BASED INTERSTITIALS
        private void InitRVInterstitialAds()
        {
            // Registers the interstitial unit as a rewarded-video unit and subscribes the
            // onRVInterstitial handlers to the same events the video handlers use.
            string[] adUnits = { AdManager.Instance._adids.MobVistaVideoInterstitialUnitId };
            Mobvista.loadRewardedVideoPluginsForAdUnits(adUnits);
            MobvistaManager.onRewardedVideoLoadedEvent += onRVInterstitialLoaded;
            MobvistaManager.onRewardedVideoFailedEvent += onRVInterstitialFailedToLoad;
            MobvistaManager.onRewardedVideoShownFailedEvent += onRVInterstitialShownFailed;
            MobvistaManager.onRewardedVideoClosedEvent += onRVInterstitialClosed;
            isVideoInterstitialinitDone = true;
            Debug.Log("video Interstitial initialized");
        }

        void onRVInterstitialLoaded(string adUnitId)
        {
            // The loaded event of every rewarded video unit arrives here; adUnitId is the unit loaded.
            if (adUnitId == AdManager.Instance._adids.MobVistaVideoInterstitialUnitId)
                IsInterstitialAvailable = true;
        }

        /// <summary>
        /// Unlike onRVInterstitialLoaded, this does not compare unit IDs, so a load failure of the
        /// video unit also clears IsInterstitialAvailable.
        /// </summary>
        void onRVInterstitialFailedToLoad(string s)
        {
            IsInterstitialAvailable = false;
        }

        void onRVInterstitialShownFailed(string s)
        {
            // Acts only while an interstitial show is current; the SDK message s is passed on to
            // the game.
            if (!isShowingInterstitial) return;
            IsInterstitialAvailable = false;
            if(OnInterstitialAdFailed != null)
            {
                OnInterstitialAdFailed (this, s);
            }

        }

        void onRVInterstitialClosed(MobvistaManager.MVRewardData rewardData)
        {
            // Any close of the interstitial unit, converted or not, is reported to the game as a
            // displayed interstitial.
            if (!isShowingInterstitial) return;
            IsInterstitialAvailable = false;
            if(OnInterstitialAdDisplayed != null)
            {
                OnInterstitialAdDisplayed(this);
            }
        }
    }
}
