// Stand-in for the InMobi ads SDK (InMobiAds.Api): a banner, an interstitial and a rewarded video.
// An ad is ready once loaded; Show ends at once with the events the SDK raises. The setting
// ADS_FAILING naming "inmobi", InMobiPlugin.Failing, or no internet makes loads and shows fail.
using System;
using System.Linq;
using UnityEngine;

namespace InMobiAds.Api
{
    public class InMobiPlugin
    {
        public static bool Failing = (Environment.GetEnvironmentVariable("ADS_FAILING") ?? "").Split(',').Contains("inmobi");

        public InMobiPlugin(string accountId)
        {
        }

        internal static bool CanServe => !Failing && Application.internetReachability != NetworkReachability.NotReachable;
    }

    public class AdLoadFailedEventArgs : EventArgs
    {
        public string Error { get; set; }
    }

    public class AdInteractionEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class AdRewardActionCompletedEventArgs : EventArgs
    {
        public string Rewards { get; set; }
    }

    /// <summary>What the three ad kinds share: the placement, the loaded state and the events.</summary>
    public abstract class InMobiAd
    {
        protected readonly string placementId;
        protected bool loaded;

        public event EventHandler OnAdLoadSucceeded;
        public event EventHandler<AdLoadFailedEventArgs> OnAdLoadFailed;
        public event EventHandler OnAdDisplayed;
        public event EventHandler OnAdDismissed;
        public event EventHandler<AdInteractionEventArgs> OnAdInteraction;
        public event EventHandler OnUserLeftApplication;
        public event EventHandler OnAdReceived;
        public event EventHandler OnAdDisplayFailed;
        public event EventHandler OnAdWillDisplay;
        public event EventHandler<AdRewardActionCompletedEventArgs> OnAdRewardActionCompleted;

        protected InMobiAd(string placementId)
        {
            this.placementId = placementId;
        }

        protected abstract string Kind { get; }

        public void LoadAd()
        {
            loaded = InMobiPlugin.CanServe;
            if (loaded)
            {
                Raise(OnAdReceived, EventArgs.Empty);
                Raise(OnAdLoadSucceeded, EventArgs.Empty);
                Loaded();
            }
            else
            {
                Raise(OnAdLoadFailed, new AdLoadFailedEventArgs { Error = "No fill for " + Kind + " " + placementId });
            }
        }

        protected virtual void Loaded()
        {
        }

        public bool isReady()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded || !InMobiPlugin.CanServe)
            {
                Raise(OnAdDisplayFailed, EventArgs.Empty);
                return;
            }
            loaded = false;
            Raise(OnAdWillDisplay, EventArgs.Empty);
            Raise(OnAdDisplayed, EventArgs.Empty);
            Debug.Log("[InMobi] " + Kind + " shown: " + placementId);
            if (this is RewardedVideoAd)
            {
                Raise(OnAdRewardActionCompleted, new AdRewardActionCompletedEventArgs { Rewards = "1" });
            }
            Raise(OnAdDismissed, EventArgs.Empty);
        }

        // Events come from the native side: an exception in a handler is logged, as the engine does.
        protected void Raise<T>(EventHandler<T> handler, T args)
        {
            try { handler?.Invoke(this, args); }
            catch (Exception e) { Debug.LogException(e); }
        }

        protected void Raise(EventHandler handler, EventArgs args)
        {
            try { handler?.Invoke(this, args); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>A banner goes on screen when it loads and leaves it when destroyed.</summary>
    public class BannerAd : InMobiAd
    {
        public BannerAd(string placementId, int width, int height, int refreshInterval) : base(placementId)
        {
        }

        protected override string Kind => "banner";

        protected override void Loaded()
        {
            Debug.Log("[InMobi] banner shown: " + placementId);
        }

        public void DestroyAd()
        {
            if (loaded)
            {
                Debug.Log("[InMobi] banner hidden: " + placementId);
            }
            loaded = false;
        }
    }

    public class InterstitialAd : InMobiAd
    {
        public InterstitialAd(string placementId) : base(placementId)
        {
        }

        protected override string Kind => "interstitial";
    }

    public class RewardedVideoAd : InMobiAd
    {
        public RewardedVideoAd(string placementId) : base(placementId)
        {
        }

        protected override string Kind => "rewarded video";
    }
}
