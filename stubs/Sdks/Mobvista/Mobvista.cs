// Stand-in for the Mobvista ads SDK: rewarded video units (and the interstitial unit types), with
// MobvistaManager's static events carrying its callbacks. A unit is ready once requested; showing
// it ends at once with a converted (watched) close. The setting ADS_FAILING naming "mobvista",
// Mobvista.Failing, or no internet makes requests and shows fail.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Mobvista
{
    public static bool Failing = (Environment.GetEnvironmentVariable("ADS_FAILING") ?? "").Split(',').Contains("mobvista");

    static readonly HashSet<string> readyUnits = new HashSet<string>();

    static bool CanServe => !Failing && Application.internetReachability != NetworkReachability.NotReachable;

    public static void initMVSDK(string appId, string apiKey)
    {
    }

    public static void loadRewardedVideoPluginsForAdUnits(string[] adUnits)
    {
    }

    public static void loadInterstitialPluginsForAdUnits(MVInterstitialInfo[] adUnits)
    {
    }

    public static void requestRewardedVideo(string unitId)
    {
        if (CanServe)
        {
            readyUnits.Add(unitId);
            MobvistaManager.Send(nameof(MobvistaManager.onRewardedVideoLoadedEvent), unitId);
        }
        else
        {
            readyUnits.Remove(unitId);
            MobvistaManager.Send(nameof(MobvistaManager.onRewardedVideoFailedEvent), "No fill for " + unitId);
        }
    }

    public static bool isVideoReadyToPlay(string unitId)
    {
        return readyUnits.Contains(unitId);
    }

    public static void showRewardedVideo(string unitId, string rewardId, string userId)
    {
        if (!readyUnits.Remove(unitId) || !CanServe)
        {
            MobvistaManager.Send(nameof(MobvistaManager.onRewardedVideoShownFailedEvent), "No video ready for " + unitId);
            return;
        }
        Debug.Log("[Mobvista] rewarded video shown: " + unitId);
        MobvistaManager.Send(nameof(MobvistaManager.onRewardedVideoClosedEvent), new MobvistaManager.MVRewardData { converted = true });
    }
}

public static class MobvistaManager
{
    public class MVRewardData
    {
        public bool converted;
    }

    public static event Action<string> onRewardedVideoLoadedEvent;
    public static event Action<string> onRewardedVideoFailedEvent;
    public static event Action<string> onRewardedVideoShownFailedEvent;
    public static event Action<MVRewardData> onRewardedVideoClosedEvent;

    public static event Action onInterstitialLoadedEvent;
    public static event Action<string> onInterstitialFailedEvent;
    public static event Action onInterstitialShownEvent;
    public static event Action<string> onInterstitialShownFailedEvent;
    public static event Action onInterstitialDismissedEvent;

    // Events come from the native side: an exception in a listener is logged, as the engine does.
    internal static void Send(string eventName, params object[] args)
    {
        Delegate listeners = (Delegate)typeof(MobvistaManager).GetField(eventName, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        try { listeners?.DynamicInvoke(args); }
        catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
    }
}

public enum MVAdCategory { MVAD_CATEGORY_ALL, MVAD_CATEGORY_GAME, MVAD_CATEGORY_APP }

public struct MVInterstitialInfo
{
    public string adUnitId;
    public MVAdCategory adCategory;
}
