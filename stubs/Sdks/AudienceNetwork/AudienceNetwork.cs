// Stand-in for the Audience Network (Facebook ads) SDK: an interstitial and a rewarded video,
// whose callbacks the caller assigns. An ad is ready once loaded; Show ends at once with the
// impression and close callbacks. The setting ADS_FAILING naming "facebookads",
// AudienceNetworkAds.Failing, or no internet makes loads fail and shows refuse.
using System;
using System.Linq;
using UnityEngine;

namespace AudienceNetwork
{
    public static class AudienceNetworkAds
    {
        public static bool Failing = (Environment.GetEnvironmentVariable("ADS_FAILING") ?? "").Split(',').Contains("facebookads");

        internal static bool CanServe => !Failing && Application.internetReachability != NetworkReachability.NotReachable;

        // Callbacks come from the native side: an exception in one is logged, as the engine does.
        internal static void Call(Action callback)
        {
            try { callback?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>What both ad kinds share: the placement, the owner object and the loaded state.</summary>
    public abstract class FullScreenAd
    {
        readonly string placementId;
        bool loaded;

        protected FullScreenAd(string placementId)
        {
            this.placementId = placementId;
        }

        protected abstract string Kind { get; }

        public void Register(GameObject gameObject)
        {
        }

        public void LoadAd()
        {
            loaded = AudienceNetworkAds.CanServe;
            if (loaded)
            {
                AudienceNetworkAds.Call(DidLoad);
            }
            else
            {
                string error = "No fill";
                AudienceNetworkAds.Call(() => DidFail?.Invoke(error));
            }
        }

        public bool Show()
        {
            if (!loaded || !AudienceNetworkAds.CanServe)
            {
                return false;
            }
            loaded = false;
            AudienceNetworkAds.Call(WillLogImpression);
            Debug.Log("[AudienceNetwork] " + Kind + " shown: " + placementId);
            AudienceNetworkAds.Call(DidClose);
            return true;
        }

        protected abstract Action DidLoad { get; }
        protected abstract Action<string> DidFail { get; }
        protected abstract Action WillLogImpression { get; }
        protected abstract Action DidClose { get; }
    }

    public class InterstitialAd : FullScreenAd
    {
        public Action InterstitialAdDidLoad;
        public Action<string> InterstitialAdDidFailWithError;
        public Action InterstitialAdWillLogImpression;
        public Action InterstitialAdDidClose;

        public InterstitialAd(string placementId) : base(placementId)
        {
        }

        protected override string Kind => "interstitial";
        protected override Action DidLoad => InterstitialAdDidLoad;
        protected override Action<string> DidFail => InterstitialAdDidFailWithError;
        protected override Action WillLogImpression => InterstitialAdWillLogImpression;
        protected override Action DidClose => InterstitialAdDidClose;
    }

    public class RewardedVideoAd : FullScreenAd
    {
        public Action RewardedVideoAdDidLoad;
        public Action<string> RewardedVideoAdDidFailWithError;
        public Action RewardedVideoAdWillLogImpression;
        public Action RewardedVideoAdDidClose;

        public RewardedVideoAd(string placementId) : base(placementId)
        {
        }

        protected override string Kind => "rewarded video";
        protected override Action DidLoad => RewardedVideoAdDidLoad;
        protected override Action<string> DidFail => RewardedVideoAdDidFailWithError;
        protected override Action WillLogImpression => RewardedVideoAdWillLogImpression;
        protected override Action DidClose => RewardedVideoAdDidClose;
    }
}
