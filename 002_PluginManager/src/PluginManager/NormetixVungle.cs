/*
 * Presents a Vungle placeholder as an IAdBase whose ad methods, including Init, do nothing; the
 * video availability getter reads IsAdvertAvailable instead of its own field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace PluginManager {
    using PluginManager.Ads;

	public class NormetixVungle : IAdBase {

		private bool isBannerAvailable;
		private bool isInterstitialAvailable;
		private bool isVideoAvailable;

		private UnityEngine.Events.UnityAction<bool> videoCallback;
		private Action<string> callback;
		private string[] placementIds = new string[] {"YOUR_VUNGLE_PLACEMENT_ID"};

		public event OnAdDisplayed OnInterstitialAdDisplayed;
		public event OnAdDisplayed OnVideoAdDismissed;
		public event OnAdError OnInterstitialAdFailed;
		public event OnAdError OnVideoAdFailed;

		public NormetixVungle() {
			Init();
		}

		public void Init() {
		}

		public void RequestBanner() {

		}

		public void ShowBanner() {

		}

		public void HideBanner() {

		}



		public void ShowInterstitial() {

		}

		public void RequestInterstitial() {

		}

		public void RequestVideoAd() {

		}

		private void RegisterVideoCallback() {

		}

		private bool IsAdvertAvailable() {
			return false;
		}

		public void ShowVideoAd() {
			Dictionary<string, object> options = new Dictionary<string, object> { { "incentivized", true } };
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
				// IsAdvertAvailable returns false, so this getter reports false whatever was set,
				// and NormetixPluginManager's ShowVideo button only logs for Vungle.
				return IsAdvertAvailable();
			}

			set {
				// The value is stored in isVideoAvailable, which the getter does not read.
				isVideoAvailable = value;
			}
		}

		public void SetLogEnable(bool val, Action<string> callback) {
		}
	}
}
