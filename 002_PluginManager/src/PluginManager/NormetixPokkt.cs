namespace PluginManager {

    /// <summary>
    /// Pokkt adapter. The request and show methods do nothing; the availability flags change only
    /// through the callbacks below.
    /// </summary>
    public class NormetixPokkt : IAdBase {

        private bool isBannerAvailable;
        private bool isInterstitialAvailable;
        private bool isVideoAvailable;

        public event OnAdDisplayed OnInterstitialAdDisplayed;
        public event OnAdDisplayed OnVideoAdDismissed;
        public event OnAdError OnInterstitialAdFailed;
        public event OnAdError OnVideoAdFailed;


        public NormetixPokkt() {
            Init();
        }

        public void Init() {
        }

        public void RequestBanner() { }

        public void ShowBanner() { }

        public void HideBanner() { }

        public void RequestInterstitial() { }

        public void ShowInterstitial() {}

        public void RequestVideoAd() { }

        public void ShowVideoAd() { }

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
        
        /// <summary>
        /// Only the flag is used; the message, status and time are ignored.
        /// </summary>
        void AdCachingCompleted(string response, bool status, float t) {
            // RewardedVideo Caching Completed                    
            // response -> Status message.
            // status -> Status of the response
            // t -> Time in seconds
            IsVideoAvailable = true;
        }

        void AdCachingFailed(string response, bool status, string t) {
            // RewardedVideo Failed to cache
            // response -> Status message.
            // status -> Status of the response
            // t -> Tag by which user can identify the failed stat.
            IsVideoAvailable = false;
            // Raised only when a handler has subscribed.
            OnVideoAdFailed?.Invoke(this, response);
        }

        /// <summary>
        /// status carries the reward amount. The flag is cleared before the event fires, so
        /// handlers already see the video as unavailable.
        /// </summary>
        void AdCompleted(string response, float status) {
            // RewardedVideo is completed
            // response -> Status message.
            // status -> Reward
            UnityEngine. Debug.Log("Pokkt video ad complete : " + response + " , status: " + status);
            IsVideoAvailable = false;
            OnVideoAdDismissed?.Invoke(this);
        }

        /// <summary>
        /// Same outcome as a caching failure: the video is not available and OnVideoAdFailed fires
        /// with the message.
        /// </summary>
        void AdFailedToShow(string response, bool status, string t) {
            // RewardedVideo Failed to show
            // response -> Status message.
            // status -> Status of the response
            // t -> Tag by which user can identify the failed stat.
            IsVideoAvailable = false;
            OnVideoAdFailed?.Invoke(this, response);
        }

        //Interstitial calls
        void AdCachingInterstitialCompleted(string response, bool status, float t) {
            // Interstitial Caching Completed                    
            // response -> Caching status message.
            // status -> Status of the response
            // t -> Time in seconds, Time taken for Caching. 
            IsInterstitialAvailable = true;
        }

        void AdCachingInterstitialFailed(string response, bool status, string t) {
            // Interstitial Failed to cache
            // response -> Status message.
            // status -> Status of the response
            // t -> Tag by which user can identify the failed stat. 
            IsInterstitialAvailable = false;
            OnInterstitialAdFailed?.Invoke(this, response);
        }

        /// <summary>
        /// OnInterstitialAdDisplayed fires when the interstitial closes, not when it opens.
        /// </summary>
        void AdInterstitialClosed(string response, bool status) {
            // Interstitial viewing is completed
            // response -> Status message.
            // status -> Status of the response
            UnityEngine.Debug.Log("Pokkt video ad complete : " + response + " , status: " + status);
            IsInterstitialAvailable = false;
            OnInterstitialAdDisplayed?.Invoke(this);
        }

        /// <summary>
        /// A show failure clears the flag the same way a caching failure does.
        /// </summary>
        void AdInterstitialFailedToShow(string response, bool status, string t) {
            // Interstitial Failed to show
            // response -> Status message.
            // status -> Status of the response
            // t -> Tag by which user can identify the failed stat.
            IsInterstitialAvailable = false;
            OnInterstitialAdFailed?.Invoke(this, response);
        }
    }
}
