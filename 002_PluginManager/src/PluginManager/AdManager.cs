/*
 * Keeps one shared coordinator that loads the ad settings, builds the network lists from a JSON
 * string and sends banner, interstitial and video calls to those networks in list order. Init must
 * run first: until it has, adNetworksHolder is null and every show or check returns early. The
 * availability checks also start loads on networks that are not ready. Networks report back
 * through OnInterstitialAdDisplayed, OnVideoAdDismissed and OnVideoAdFailed, which pass the
 * results on to OnInterstitialClosed and OnVideoComplete.
 */
using System;

namespace PluginManager
{
	public class AdManager
	{
		/// <summary>
		/// Called once with true after a dismissed video or with false after a failure, then set to
		/// null, so it must be assigned again before each video.
		/// </summary>
		public Action<bool> OnVideoComplete;

		public Action OnInterstitialClosed;

		AdNetworksFactory adNetworksHolder;

		private static AdManager instance;
		bool stopShowingAds = false;

		public PluginManager.Ads.ADIDS _adids;

		private AdManager(){
		}

        public bool StopRequestingVideo { get; set; }
        public bool StopRequestingInterstitial { get; set; }

     
        public static AdManager Instance {
			get {
				if (instance == null) {
					instance = new AdManager ();
				}
				return instance;
			}
		}

		public void Init(string adNetworksJsonString)
		{
			// If ads are stopped before Init, no settings or networks are loaded at all.
			if (StopShowingAds) {
				return;
			}

            // The settings load before the networks are built because building them requests ads,
            // and a network may read its IDs from _adids during that request.
            _adids = UnityEngine.Resources.Load<PluginManager.Ads.ADIDS>(PluginManager.Ads.ADIDS.NAME);
			
			adNetworksHolder = new AdNetworksFactory();
			adNetworksHolder.InitAdNetworks(adNetworksJsonString);
		}

		public void ShowBanner()
		{
			if (StopShowingAds || adNetworksHolder == null)
			{
				return;
			}
			System.Collections.Generic.List<IAdBase> adNetworks = adNetworksHolder.GetAdNetworksForBanner();
			for (int i = 0; i < adNetworks.Count; i++) {
				adNetworks [i].ShowBanner ();
			}
		}

		public void HideBanner()
		{
            // StopShowingAds is not checked here, so banners can still be hidden after ads are
            // stopped.
            if (adNetworksHolder == null)
            {
                return;
            }
            System.Collections.Generic.List<IAdBase> adNetworks = adNetworksHolder.GetAdNetworksForBanner();
            for (int i = 0; i < adNetworks.Count; i++) {
				adNetworks [i].HideBanner ();
			}
		}


		public bool StopShowingAds{
			get {
				return stopShowingAds;
			}
			set {
				stopShowingAds = value;
			}
		}

		public void ShowInterstitial()
		{
			if (StopShowingAds || adNetworksHolder == null)
			{
				return;
			}

			System.Collections.Generic.List<IAdBase> adNetworks = adNetworksHolder.GetAdNetworksForInterstitial();

			// Shows the first ready network and stops, and each unready network before it gets a
			// new request. With [A not ready, B ready, C], A is requested, B is shown and C is
			// left untouched.
			for (int i = 0; i < adNetworks.Count; i++) {

				if (adNetworks [i].IsInterstitialAvailable) {

					adNetworks[i].ShowInterstitial ();

					break;

				} else {

					adNetworks[i].RequestInterstitial ();
				}
			}
		}

		public void ShowVideoAd()
		{
			if (StopShowingAds || adNetworksHolder == null)
			{
				return;
			}

			bool videoAvailable = false;

			System.Collections.Generic.List<IAdBase> adNetworks = adNetworksHolder.GetAdNetworksForVideo();
			for (int i = 0; i < adNetworks.Count; i++) {

				// The flag lets only the first ready network show. Unlike interstitials, unready
				// video networks are not requested here.
				if (adNetworks [i].IsVideoAvailable && !videoAvailable) {

					adNetworks [i].ShowVideoAd ();

					videoAvailable = true;

				}
			}
		}

		public bool IsInterstitialAvailable()
        {
			if (StopShowingAds || adNetworksHolder == null)
			{
				return false;
			}
			
			System.Collections.Generic.List<IAdBase> adNetworks = adNetworksHolder.GetAdNetworksForInterstitial();

			for (int i = 0; i < adNetworks.Count; i++) {

				if (adNetworks [i].IsInterstitialAvailable) {

					return true;
				}
                else
                {
                    if(!StopRequestingInterstitial)
                        adNetworks[i].RequestInterstitial();
                }
			}

			return false;

		}

		public bool IsVideoAdAvailable()
			{
                if (!IsNetworkAvailable())
                {
                    return false;
                }

                if (StopShowingAds || adNetworksHolder == null)
			{
				return false;
			}

			System.Collections.Generic.List<IAdBase> adNetworks = adNetworksHolder.GetAdNetworksForVideo();
			for (int i = 0; i < adNetworks.Count; i++) {
                
				if (adNetworks [i].IsVideoAvailable) {

					return true;
				}
				else if (!adNetworks[i].IsVideoAvailable && !StopRequestingVideo)
				{
					adNetworks [i].RequestVideoAd ();
				}
			}

			return false; 
		}

		public void OnInterstitialAdDisplayed(IAdBase adBase)
		{
			adBase.RequestInterstitial();

			if (OnInterstitialClosed != null) {
				OnInterstitialClosed();
			}

		}

		public void OnVideoAdDismissed(IAdBase adBase)
		{
			adBase.RequestVideoAd ();

			if (OnVideoComplete != null) {

				OnVideoComplete (true);

				OnVideoComplete = null;

			}

		}

		public void OnInterstitialAdFailed(IAdBase adBase,string error)
		{
		}

		public void OnVideoAdFailed(IAdBase adBase,string error)
		{

			if (OnVideoComplete != null) {

				OnVideoComplete (false);

				OnVideoComplete = null;

			}
		}

		public bool IsNetworkAvailable(){
			if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable) {
				return false;
			} else {
				return true;
			}
		}
	}
}
