/*
 * Adapts an external ad SDK to IAdBase as a MonoBehaviour. The SDK reports events by placement
 * name to the On… methods, which compare that name with the adapter IDs in AdManager's settings.
 * Matching events set or clear the interstitial and video availability flags, and a finished
 * interstitial or an earned reward raises the event that AdManager listens to. Awake starts Init,
 * which schedules InitAATKitBinding half a second later. The Show methods return at once unless
 * initialized is true, and each Request method can start a load only on its first call.
 */
using System;



using UnityEngine;



namespace PluginManager
{
    public class NormetixAddappter: MonoBehaviour,IAdBase
	{
		private bool initialized = false;

		private bool isInterstitialAvailable = false;

		private bool isVideoAvailable = false;

		private bool isBannerAvailable = false;

		/// <summary>
		/// These record that a request was made, so a later request for the same type does not call
		/// its Init helper again.
		/// </summary>
		bool isBannerCalled = false;
		bool isVideoCalled = false;
		bool isInterstitialCalled = false;

		/// <summary>
		/// This prefix is on most log lines so that this adapter's output can be filtered.
		/// </summary>
		static readonly string debugFilter = "PrivadorAddappter - ";

        public event OnAdDisplayed OnInterstitialAdDisplayed;
		public event OnAdDisplayed OnVideoAdDismissed;
		public event OnAdError OnInterstitialAdFailed;
		public event OnAdError OnVideoAdFailed;

		void Awake()
		{
			Init ();
		}

		public IAdBase GetBaseObj(){
			return this;
		}
        

        public void Init()
		{
			// Invoke finds the method by its name string, so renaming InitAATKitBinding breaks the
			// delayed call without a compile error.
			Invoke ("InitAATKitBinding", 0.5f);
		}

		private void InitAATKitBinding()
		{
            
        }

		public void RequestBanner()
		{
			if (initialized) {
				
			} else {
				// A banner asked for before initialization is only noted.
				isBannerCalled = true;
			}
		}

		public void ShowBanner()
		{
            if (!initialized)
				return;

			if (AdManager.Instance != null) {
				
			} else {
				Debug.Log ("normetixPM instance is null");
			}
		}

		public void HideBanner()
		{
		}

        void InitVideoAd()
        {
           

           
        }

		void InitInterstitialAd()
		{

        }

		public void RequestInterstitial () {
			// The flag is set on every call, even before initialization, so InitInterstitialAd
			// runs only if the first call comes after initialized is true.
			if (!isInterstitialCalled && initialized) {
				InitInterstitialAd ();
			}
			isInterstitialCalled = true;
		}
	
		public void RequestVideoAd()
		{
			if (!isVideoCalled && initialized) {
				InitVideoAd ();
			}
			isVideoCalled = true;
		}

		public void ShowVideoAd()
		{
            if (!initialized)
				return;

			
		}

		public void ShowInterstitial()
		{
            if (!initialized)
				return;

			
        }

		public bool IsInterstitialAvailable {
			get {
				return isInterstitialAvailable;
			}
			set {
				isInterstitialAvailable = value;
			}
		}

		public bool IsBannerAvailable {
			get {
				return isBannerAvailable;
			}
			set {
				isBannerAvailable = value;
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

        public void OnHaveAd(String placementName)
        {
            Debug.Log(debugFilter + "onHaveAd event: " + placementName);

            // A placement matching neither ID, such as a banner placement, changes no flag.
            if (placementName == AdManager.Instance._adids.adapterInterstitialID)
            {
                IsInterstitialAvailable = true;
            }
            else if (placementName == AdManager.Instance._adids.adapterRewardVideoID)
            {
                IsVideoAvailable = true;
            }
        }

        public void OnHaveAdOnMultiSizeBanner(String placementName)
        {
            Debug.Log(debugFilter + "onHaveAdOnMultiSizeBanner event: " + placementName);
        }

        // Addapptr SDK calls onNoAd, when an ad is not available.
        public void OnNoAd(String placementName)
        {
            Debug.Log(debugFilter + "onNoAd event: " + placementName);

            if (placementName == AdManager.Instance._adids.adapterInterstitialID)
            {
                IsInterstitialAvailable = false;
            }
            else if (placementName == AdManager.Instance._adids.adapterRewardVideoID)
            {
                IsVideoAvailable = false;
            }
        }

        // Addapptr SDK calls onPauseForAd, when user taps on a full screen interstitial ad or video
        public void OnPauseForAd(String placementName)
        {
            Debug.Log(debugFilter + "onPauseForAd event: " + placementName);
        }

        // Addapptr SDK calls onResumeAfterAd after user has completely finished with a full screen interstitial ad or video
        public void OnResumeAfterAd(String placementName)
        {
            Debug.Log(debugFilter + "onResumeAfterAd event: " + placementName);

            // A finished interstitial clears the flag and raises OnInterstitialAdDisplayed, and
            // AdManager answers by requesting another and calling OnInterstitialClosed.
            if (placementName == AdManager.Instance._adids.adapterInterstitialID)
            {
                IsInterstitialAvailable = false;
                OnInterstitialAdDisplayed(this);
            }
            else if (placementName == AdManager.Instance._adids.adapterRewardVideoID)
            {
                // Closing a video only clears the flag, and the completion event comes from
                // OnUserEarnedIncentive.
                IsVideoAvailable = false;
            }
        }

        // Addapptr SDK calls onShowingEmpty, when you try to show an interstitial without an available ad
        public void OnShowingEmpty(String placementName)
        {
            Debug.Log(debugFilter + "onShowingEmpty event: " + placementName);
        }

        // Addapptr SDK calls onUserEarnedIncentive when the user earns the reward
        public void OnUserEarnedIncentive(String placementName)
        {
            Debug.Log("Addappter video complete");
            // AdManager handles this by calling OnVideoComplete with true once and requesting
            // another video.
            OnVideoAdDismissed(this);
            Debug.Log(debugFilter + "onUserEarnedIncentive event: " + placementName);
        }
        public void OnObtainedAdRules(String fromTheServer)
        {
            bool onObtainedRulesTest = fromTheServer == "true";
            Debug.Log(debugFilter + "onObtainedAdRules event: " + fromTheServer);
        }
    }
}
