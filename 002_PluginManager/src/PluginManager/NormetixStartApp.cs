/*
 * Stands in for the StartApp network as an IAdBase whose request and show methods all do nothing.
 * Its availability flags therefore keep their default false unless set through the public setters.
 * NormetixPluginManager obtains it through the lazily created static instance.
 */
namespace PluginManager {

    public class NormetixStartApp : IAdBase{

        private bool isBannerAvailable;
        private bool isInterstitialAvailable;
        private bool isVideoAvailable;
        private static NormetixStartApp _instance;

        public event OnAdDisplayed OnInterstitialAdDisplayed;
        public event OnAdDisplayed OnVideoAdDismissed;
        public event OnAdError OnInterstitialAdFailed;
        public event OnAdError OnVideoAdFailed;


        public static NormetixStartApp instance {
            get {
                // Built on first access and reused; the public constructor can still make further
                // objects, which this property never returns.
                if (_instance == null) {
                    _instance = new NormetixStartApp();
                }
                return _instance;
            }
        }


        public NormetixStartApp() {
            // Init only logs, so constructing an object has no other effect.
            Init();
        }

        public void Init() {
            UnityEngine.Debug.Log("NormetixStartApp Init");
        }

        public void RequestBanner() {
            
        }

        public void ShowBanner() {
            
        }

        public void HideBanner() {
            
        }

        public void RequestInterstitial() {
            
        }

        public void ShowInterstitial() {
            
        }

        public void RequestVideoAd() {
            
        }

        /// <summary>
        /// With the flags false, NormetixPluginManager's show buttons log that nothing is available
        /// instead of calling these.
        /// </summary>
        public void ShowVideoAd() {
            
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
    }
}
