// Stand-in for the ironSource mediation SDK: the agent, its config, and IronSourceEvents, the
// component whose static events carry the SDK's callbacks. After init the rewarded video loads
// by itself; an interstitial or banner is ready once loaded; showing ends at once with the events
// the SDK raises. The setting ADS_FAILING naming "ironsource", IronSource.Failing, or no internet
// makes loads and shows fail.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class IronSource
{
    public static bool Failing = (Environment.GetEnvironmentVariable("ADS_FAILING") ?? "").Split(',').Contains("ironsource");

    public static IronSource Agent { get; } = new IronSource();

    bool initialized;
    bool interstitialReady;
    bool videoAvailable;
    bool bannerLoaded;

    static bool CanServe => !Failing && Application.internetReachability != NetworkReachability.NotReachable;

    public void reportAppStarted()
    {
    }

    /// <summary>
    /// Gives the device's unique identifier in this stub, where the SDK gives the platform's
    /// advertising ID.
    /// </summary>
    public string getAdvertiserId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// Logs one fixed line in this stub, where the SDK logs a check of each integrated ad network
    /// adapter.
    /// </summary>
    public void validateIntegration()
    {
        Debug.Log("[IronSource] integration: stand-in SDK");
    }

    public void setUserId(string userId)
    {
    }

    /// <summary>
    /// The app key is ignored in this stub, while the SDK needs it to initialize for that app.
    /// </summary>
    public void init(string appKey, string[] adUnits)
    {
        initialized = true;
        interstitialReady = false;
        bannerLoaded = false;
        if (adUnits.Contains(IronSourceAdUnits.REWARDED_VIDEO))
        {
            LoadVideo();
        }
    }

    void LoadVideo()
    {
        videoAvailable = CanServe;
        IronSourceEvents.Send(nameof(IronSourceEvents.onRewardedVideoAvailabilityChangedEvent), videoAvailable);
    }

    public void loadInterstitial()
    {
        interstitialReady = initialized && CanServe;
        if (interstitialReady)
        {
            IronSourceEvents.Send(nameof(IronSourceEvents.onInterstitialAdReadyEvent));
        }
        else
        {
            IronSourceEvents.Send(nameof(IronSourceEvents.onInterstitialAdLoadFailedEvent), new IronSourceError(509, "No fill"));
        }
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    /// <summary>
    /// In this stub every event is raised before the call returns, while the SDK raises them later,
    /// as the ad opens and closes.
    /// </summary>
    public void showInterstitial()
    {
        if (!interstitialReady || !CanServe)
        {
            IronSourceEvents.Send(nameof(IronSourceEvents.onInterstitialAdShowFailedEvent), new IronSourceError(520, "No ads to show"));
            return;
        }
        interstitialReady = false;
        IronSourceEvents.Send(nameof(IronSourceEvents.onInterstitialAdOpenedEvent));
        IronSourceEvents.Send(nameof(IronSourceEvents.onInterstitialAdShowSucceededEvent));
        Debug.Log("[IronSource] interstitial shown");
        IronSourceEvents.Send(nameof(IronSourceEvents.onInterstitialAdClosedEvent));
    }

    public bool isRewardedVideoAvailable()
    {
        return videoAvailable;
    }

    public void showRewardedVideo()
    {
        if (!videoAvailable || !CanServe)
        {
            IronSourceEvents.Send(nameof(IronSourceEvents.onRewardedVideoAdShowFailedEvent), new IronSourceError(509, "No ads to show"));
            return;
        }
        videoAvailable = false;
        IronSourceEvents.Send(nameof(IronSourceEvents.onRewardedVideoAvailabilityChangedEvent), false);
        IronSourceEvents.Send(nameof(IronSourceEvents.onRewardedVideoAdOpenedEvent));
        IronSourceEvents.Send(nameof(IronSourceEvents.onRewardedVideoAdStartedEvent));
        Debug.Log("[IronSource] rewarded video shown");
        IronSourceEvents.Send(nameof(IronSourceEvents.onRewardedVideoAdEndedEvent));
        IronSourceEvents.Send(nameof(IronSourceEvents.onRewardedVideoAdRewardedEvent), new IronSourcePlacement("DefaultRewardedVideo", "Virtual Item", 1));
        IronSourceEvents.Send(nameof(IronSourceEvents.onRewardedVideoAdClosedEvent));
        // The SDK loads the next video by itself.
        LoadVideo();
    }

    /// <summary>
    /// Size and position are ignored and nothing is drawn in this stub, while the SDK lays out a
    /// banner of that size at that edge of the screen.
    /// </summary>
    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        bannerLoaded = initialized && CanServe;
        if (bannerLoaded)
        {
            IronSourceEvents.Send(nameof(IronSourceEvents.onBannerAdLoadedEvent));
        }
        else
        {
            IronSourceEvents.Send(nameof(IronSourceEvents.onBannerAdLoadFailedEvent), new IronSourceError(606, "No fill"));
        }
    }

    /// <summary>
    /// This stub only logs here and in hideBanner, while the SDK shows or hides the banner view.
    /// </summary>
    public void displayBanner()
    {
        if (bannerLoaded)
        {
            Debug.Log("[IronSource] banner shown");
        }
    }

    public void hideBanner()
    {
        if (bannerLoaded)
        {
            Debug.Log("[IronSource] banner hidden");
        }
    }
}

public class IronSourceConfig
{
    public static IronSourceConfig Instance { get; } = new IronSourceConfig();

    public void setClientSideCallbacks(bool status)
    {
    }
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
    public const string BANNER = "banner";
}

public enum IronSourceBannerSize { BANNER }

public enum IronSourceBannerPosition { TOP, BOTTOM }

public class IronSourceError
{
    readonly int code;
    readonly string description;

    public IronSourceError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public int getCode() => code;
    public string getDescription() => description;
    public override string ToString() => code + " : " + description;
}

public class IronSourcePlacement
{
    readonly string placementName;
    readonly string rewardName;
    readonly int rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }

    public string getRewardName() => rewardName;
    public int getRewardAmount() => rewardAmount;
    public override string ToString() => placementName + " : " + rewardName + " : " + rewardAmount;
}

/// <summary>
/// The SDK's receiver object: it lives across scene loads, and when it is gone its listeners go too.
/// </summary>
public class IronSourceEvents : MonoBehaviour
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdClickedEvent;

    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;

    public static event Action onBannerAdLoadedEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
    public static event Action onBannerAdClickedEvent;
    public static event Action onBannerAdScreenPresentedEvent;
    public static event Action onBannerAdScreenDismissedEvent;
    public static event Action onBannerAdLeftApplicationEvent;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // The host's reset destroys the receiver without OnDestroy: its listeners go then too.
    static IronSourceEvents() { Host.Resetting += RemoveListeners; }

    void OnDestroy()
    {
        RemoveListeners();
    }

    static void RemoveListeners()
    {
        foreach (FieldInfo f in typeof(IronSourceEvents).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
        {
            if (typeof(Delegate).IsAssignableFrom(f.FieldType))
            {
                f.SetValue(null, null);
            }
        }
    }

    // Events come from the native side: an exception in a listener is logged, as the engine does.
    internal static void Send(string eventName, params object[] args)
    {
        Delegate listeners = (Delegate)typeof(IronSourceEvents).GetField(eventName, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        try { listeners?.DynamicInvoke(args); }
        catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
    }
}
