/*
 * Builds the ad network objects named in a JSON config and sorts them into banner, interstitial
 * and video lists. The config keys Banner, Interstitial and VideoAds each hold an array of names,
 * handled in that order. Each distinct name gets one shared object, which is subscribed to
 * AdManager once, added to the list for every type it appears under and asked to load that type at
 * once. For {"Banner":["inmobi"],"VideoAds":["FacebookAds","inmobi"]}, one inmobi object sits in
 * both lists.
 */
using System.Collections.Generic;


using System;

using UnityEngine;



using SimpleJSON;



namespace PluginManager
{
	public class AdNetworksFactory
	{

		Dictionary<string,IAdBase> allAdNetworks;

		List<IAdBase> bannerAdNetworks;

		List<IAdBase> interstitialAdNetworks;

		List<IAdBase> videoAdNetworks;

		public AdNetworksFactory()
		{
		}

		/// <summary>
		/// Each call starts new, empty collections, so networks from an earlier call drop out of
		/// the lists.
		/// </summary>
		public void InitAdNetworks(string jsonString)
		{
			allAdNetworks = new Dictionary<string, IAdBase> ();

			bannerAdNetworks = new List<IAdBase> ();

			interstitialAdNetworks = new List<IAdBase> ();

			videoAdNetworks = new List<IAdBase> ();

			JSONNode node = JSON.Parse (jsonString);
			Debug.Log ("jsonString string :  " + jsonString);
			
			InstantiateAdNetworks (node, "Banner");

			InstantiateAdNetworks (node, "Interstitial");

			InstantiateAdNetworks (node, "VideoAds");

		}

		void InstantiateAdNetworks(JSONNode node, string adType)	 {

			for (int i = 0; i < node [adType].Count; i++) {

				IAdBase adNetwork = null;

				string networkName = node [adType] [i];

				// Lowercasing makes the matching case-insensitive, so FacebookAds and facebookads
				// map to the same object.
				networkName = networkName.ToLower ();

				Debug.Log("Initialising ad network :  " + networkName);

				switch (networkName) {

				case "inmobi":

					if (!(allAdNetworks.TryGetValue (networkName, out adNetwork))) {

						adNetwork = new NormetixInmobi ();

					}

					break;
				case "mobvista":

					if (!(allAdNetworks.TryGetValue (networkName, out adNetwork))) {

						adNetwork = new NormetixMobvista ();

					}

					break;

				

				
				case "zedo":

					if (!(allAdNetworks.TryGetValue (networkName, out adNetwork))) {

						adNetwork = new NormetixZedo ();

					}

					break;

					case "facebookads":

					if (!(allAdNetworks.TryGetValue (networkName, out adNetwork))) {

						// This network is a component, so it needs its own GameObject, which
						// DontDestroyOnLoad keeps across scene loads.
						GameObject go = new GameObject ("FacebookAds");

						adNetwork = go.AddComponent<NormetixFbAds> ();

						GameObject.DontDestroyOnLoad (go);

					}

					break;

				case "ironsource":
					
					if (!(allAdNetworks.TryGetValue(networkName, out adNetwork)))
					{
						Debug.Log("Ironsource creating gameObject");
						GameObject ironsourceObject = new GameObject("NormetixIronSource");

						ironsourceObject.AddComponent<IronSourceEvents>();
						ironsourceObject.AddComponent<NormetixIronSource>();

						adNetwork = ironsourceObject.GetComponent<NormetixIronSource>();
					}
					break;
				
				default:

					Debug.LogError ("Given Network is not available  :" + networkName);
					// Unknown names are logged and skipped, so they get no list entry and no
					// request.
					continue;
				}

				// Subscribing must come before the Add below, because once the name is in the
				// dictionary this check fails and the events would never be wired.
				if (!allAdNetworks.ContainsKey (networkName)) {

					// Events sbscribed only once

					adNetwork.OnInterstitialAdDisplayed += AdManager.Instance.OnInterstitialAdDisplayed;

					adNetwork.OnInterstitialAdFailed += AdManager.Instance.OnInterstitialAdFailed;

					adNetwork.OnVideoAdDismissed += AdManager.Instance.OnVideoAdDismissed;

					adNetwork.OnVideoAdFailed += AdManager.Instance.OnVideoAdFailed;

				}
					
				if (!allAdNetworks.ContainsKey (networkName)) {

					allAdNetworks.Add (networkName, adNetwork);
				}

				// A name listed twice under one type is added twice to that list.
				if (string.Equals (adType, "Banner")) {

					bannerAdNetworks.Add (allAdNetworks [networkName]);
				} else if (string.Equals (adType, "Interstitial")) {

					interstitialAdNetworks.Add (allAdNetworks [networkName]);
				} else if (string.Equals (adType, "VideoAds")) {

					videoAdNetworks.Add (allAdNetworks [networkName]);
				}

				if (string.Equals (adType, "Banner")) {

					adNetwork.RequestBanner ();

				} else if (string.Equals (adType, "Interstitial")) {

					adNetwork.RequestInterstitial ();

				} else if (string.Equals (adType, "VideoAds")) {

					adNetwork.RequestVideoAd ();
				}
			}
		}

		public List<IAdBase> GetAdNetworksForBanner()
		{
			return bannerAdNetworks;
		}

		public List<IAdBase> GetAdNetworksForInterstitial()
		{
			return interstitialAdNetworks;
		}

		public List<IAdBase> GetAdNetworksForVideo()
		{
			return videoAdNetworks;
		}
	}
}
