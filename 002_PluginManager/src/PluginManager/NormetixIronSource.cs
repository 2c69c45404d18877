using UnityEngine;
using UnityEngine.UI;

namespace PluginManager
{
    /// <summary>
    /// MonoBehaviour adapter for ironSource; Awake runs before Start, so every request made before
    /// Start finishes is refused by the isInitialized checks.
    /// </summary>
    public class NormetixIronSource : MonoBehaviour, IAdBase
    {
        private bool isInterstitialAvailable;
        private bool isVideoAvailable;
        private bool isInitialized;
        public static string uniqueUserId = "demoUserUnity";

        private string appID = "IRONSOURCE_APP_ID";

        public event OnAdDisplayed OnInterstitialAdDisplayed;
        public event OnAdDisplayed OnVideoAdDismissed;
        public event OnAdError OnInterstitialAdFailed;
        public event OnAdError OnVideoAdFailed;

        void Awake()
        {
            isInitialized = false;
            Init();
        }

        void Start()
        {
            IronSource.Agent.reportAppStarted();
            // Client side callbacks are turned on before init, so reward events come through the
            // client listeners below.
            IronSourceConfig.Instance.setClientSideCallbacks(true);

            string id = IronSource.Agent.getAdvertiserId();
            Debug.Log("unity-script: IronSource.Agent.getAdvertiserId : " + id);


            Debug.Log("unity-script: IronSource.Agent.validateIntegration");
            IronSource.Agent.validateIntegration();


            Debug.Log("unity-script: IronSource.Agent.init");
            // Passes the literal text, not the uniqueUserId field.
            IronSource.Agent.setUserId("uniqueUserId");

            Debug.Log("unity-script: 1");
            // All three ad units are initialised in one call using the app key from AdManager.
            IronSource.Agent.init(AdManager.Instance._adids.ironSourceAppKey, new string[] { IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL, IronSourceAdUnits.BANNER });
            Debug.Log("Ironsource appa id: " + AdManager.Instance._adids.ironSourceAppKey);

            //Add Rewarded Video Event Listeners
            IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
            IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
            IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
            IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
            IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
            IronSourceEvents.onRewardedVideoAdClickedEvent += RewardedVideoAdClickedEvent;


            // Set only at the end of Start, after init and the video listeners are attached.
            isInitialized = true;
        }

        public void Init()
        {
        }

        bool bannerListenersAdded, interstitialListenersAdded;

        public void RequestBanner()
        {
            if(!isInitialized)
            {
                Debug.Log("Cannot request for Banner--NormetixIronSource not initialized");
                return;
            }
            
            // The listeners are added on the first request only, so each event reaches them once.
            if (!bannerListenersAdded)
            {
            bannerListenersAdded = true;
            IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
            IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
            IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
            IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
            IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
            IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;
            }


            IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.TOP);
        }
        
        public void ShowBanner()
        {
            if(!isInitialized)
            {
                Debug.Log("Cannot ShowBanner--NormetixIronSource not initialized");
                return;
            }
            
            IronSource.Agent.displayBanner();
        }
        
        /// <summary>
        /// No initialisation check here, unlike ShowBanner.
        /// </summary>
        public void HideBanner()
        {
            IronSource.Agent.hideBanner();
        }

        public void RequestInterstitial()
        {
            if(!isInitialized)
            {
                Debug.Log("Cannot request interstitial--NormetixIronSource not initialized");
                return;
            }
            
            // As for banners, the listeners are added on the first request only.
            if (!interstitialListenersAdded)
            {
            interstitialListenersAdded = true;
            IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
            IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
            IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
            IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
            IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
            IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
            IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
            }
            Debug.Log("Ironsource Requesting interstitial");
            IronSource.Agent.loadInterstitial();
        }

        public void ShowInterstitial()
        {
            if(!isInitialized)
            {
                Debug.Log("Cannot ShowInterstitial--NormetixIronSource not initialized");
                return;
            }

            Debug.Log("Ironsource Showing Interstitial");
            IronSource.Agent.showInterstitial();
        }

        /// <summary>
        /// Rewarded videos are loaded by the SDK itself after init, so there is nothing to request
        /// here.
        /// </summary>
        public void RequestVideoAd()
        {

        }

        /// <summary>
        /// No readiness or initialisation check; a failed show arrives through
        /// RewardedVideoAdShowFailedEvent.
        /// </summary>
        public void ShowVideoAd()
        {
            Debug.Log("Ironsource Showing Reward Videos");
            IronSource.Agent.showRewardedVideo();
        }

        public bool IsBannerAvailable { get; set; }

        /// <summary>
        /// Readiness always comes from the SDK; the setter ignores its value.
        /// </summary>
        public bool IsInterstitialAvailable
        {
            get
            {
                Debug.Log("is interstitial avaliable " + IronSource.Agent.isInterstitialReady());

                return IronSource.Agent.isInterstitialReady();
            }
            set
            {
            }
        }

        public bool IsVideoAvailable
        {
            get
            {
                Debug.Log("is video avaliable " + IronSource.Agent.isRewardedVideoAvailable());

                return IronSource.Agent.isRewardedVideoAvailable();
            }
            set
            {

            }
        }


        void RewardedVideoAvailabilityChangedEvent(bool canShowAd)
        {
            Debug.Log("unity-script: I got RewardedVideoAvailabilityChangedEvent, value = " + canShowAd);
        }

        // You can use the IronSourceEvents.onInterstitialAdReadyEvent API to register to a server event which will be invoked when a new interstitial ad is loaded.
        void InterstitialAdReadyEvent()
        {
            Debug.Log("unity-script: I got InterstitialAdReadyEvent");
        }
        //You can use the IronSourceEvents.onInterstitialAdLoadFailedEvent API to register to a server event which will be invoked when a new interstitial ad fails loading.
        void InterstitialAdLoadFailedEvent(IronSourceError error)
        {
            isInterstitialAvailable = false;

            if(OnInterstitialAdFailed != null)
            {
                OnInterstitialAdFailed(this, error.ToString ());
            }
            Debug.Log("unity-script: I got InterstitialAdLoadFailedEvent, code: " +
                error.getCode() + ", description : " + error.getDescription());
        }
        //You can use the IronSourceEvents.onInterstitialAdShowSucceededEvent API to register to a server event which will be invoked when a new interstitial ad is opened.
        void InterstitialAdShowSucceededEvent()
        {
            Debug.Log("unity-script: I got InterstitialAdShowSucceededEvent");
            // The game is told on a successful show, not on close.
            if(OnInterstitialAdDisplayed != null)
            {
                OnInterstitialAdDisplayed(this);
            }
        }
        //You can use the IronSourceEvents.onInterstitialAdShowFailedEvent API to register to a server event which will be invoked when a new interstitial ad failed to show.
        void InterstitialAdShowFailedEvent(IronSourceError error)
        {
            Debug.Log("unity-script: I got InterstitialAdShowFailedEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
        }
        //You can use the IronSourceEvents.onInterstitialAdClickedEvent API to register to a client event which will be invoked when a new interstitial ad is clicked.
        void InterstitialAdClickedEvent()
        {
            Debug.Log("unity-script: I got InterstitialAdClickedEvent");
        }
        //You can use the IronSourceEvents.onInterstitialAdOpenedEvent API to register to a client event which will be invoked when a new interstitial ad is opened.
        void InterstitialAdOpenedEvent()
        {
            Debug.Log("unity-script: I got InterstitialAdOpenedEvent");
        }
        //You can use the IronSourceEvents.onInterstitialAdClosedEvent API to register to a client event which will be invoked when a new interstitial ad is closed.
        void InterstitialAdClosedEvent()
        {
            Debug.Log("unity-script: I got InterstitialAdClosedEvent");
        }
        //You can use the IronSourceEvents.onInterstitialAdRewardedEvent API to register to a client event which will be invoked when an S2S capped interstitial ad is closed.
        void InterstitialAdRewardedEvent()
        {
            Debug.Log("unity-script: I got InterstitialAdRewardedEvent");
        }
        //You can use the IronSourceEvents.onRewardedVideoAdOpenedEvent API to register to a client event which will be invoked when a rewarded video ad is opened.
        void RewardedVideoAdOpenedEvent()
        {
            Debug.Log("unity-script: I got RewardedVideoAdOpenedEvent");
        }

        //You can use the IronSourceEvents.onRewardedVideoAdRewardedEvent API to register to a server event which will be invoked when a new rewarded video ad is rewarded.
        void RewardedVideoAdRewardedEvent(IronSourcePlacement ssp)
        {
            // Reward, not close, is what is reported to the game as a finished video.
            if (OnVideoAdDismissed != null)
            {
                OnVideoAdDismissed(this);
            }
            Debug.Log("unity-script: I got RewardedVideoAdRewardedEvent, amount = " + ssp.getRewardAmount() + " name = " + ssp.getRewardName());
        }
        //You can use the IronSourceEvents.onRewardedVideoAdShowFailedEvent API to register to a server event which will be invoked when a new rewarded video ad has failed to show.
        void RewardedVideoAdShowFailedEvent(IronSourceError error)
        {
            isVideoAvailable = false;
            if (OnVideoAdFailed != null)
            {
                OnVideoAdFailed(this, error.ToString ());
            }
            Debug.Log("unity-script: I got RewardedVideoAdShowFailedEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
        }
        //You can use the IronSourceEvents.onRewardedVideoAdClickedEvent API to register to a client event which will be invoked when a new rewarded video ad is clicked.
        void RewardedVideoAdClickedEvent(IronSourcePlacement ssp)
        {
            Debug.Log("unity-script: I got RewardedVideoAdClickedEvent, name = " + ssp.getRewardName());
        }

        void RewardedVideoAdClosedEvent()
        {
            Debug.Log("NormetixIronSource --- RewardedVideoAdClosedEvent ELSE: I got RewardedVideoAdClosedEvent");
        }

        void RewardedVideoAdStartedEvent()
        {
            Debug.Log("unity-script: I got RewardedVideoAdStartedEvent");
        }

        void RewardedVideoAdEndedEvent()
        {
            Debug.Log("unity-script: I got RewardedVideoAdEndedEvent");
        }

        void BannerAdLoadedEvent()
        {
            Debug.Log("unity-script: I got BannerAdLoadedEvent");
        }

        void BannerAdLoadFailedEvent(IronSourceError error)
        {
            Debug.Log("unity-script: I got BannerAdLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());
        }
        void BannerAdClickedEvent()
        {
            Debug.Log("unity-script: I got BannerAdClickedEvent");
        }
        void BannerAdScreenPresentedEvent()
        {
            Debug.Log("unity-script: I got BannerAdScreenPresentedEvent");
        }
        void BannerAdScreenDismissedEvent()
        {
            Debug.Log("unity-script: I got BannerAdScreenDismissedEvent");
        }
        void BannerAdLeftApplicationEvent()
        {
            Debug.Log("unity-script: I got BannerAdLeftApplicationEvent");
        }

    }
}
