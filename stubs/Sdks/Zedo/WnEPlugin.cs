// Stand-in for the Zedo (WnE) video ads SDK: started with its ad configuration URL, it loads and
// shows one video ad. The setting ADS_FAILING naming "zedo", WnEPlugin.Failing, or no internet
// keeps it from starting.
using System;
using System.Linq;
using UnityEngine;

namespace WnE.Plugins
{
    public class WnEPlugin
    {
        public static bool Failing = (Environment.GetEnvironmentVariable("ADS_FAILING") ?? "").Split(',').Contains("zedo");

        static bool initialized;
        static bool loaded;

        public static void runSDK(string adConfigUrl)
        {
            initialized = !Failing && Application.internetReachability != NetworkReachability.NotReachable;
        }

        public static bool isInitialized()
        {
            return initialized;
        }

        public static void loadAd()
        {
            loaded = initialized;
        }

        public static void showAd()
        {
            if (loaded)
            {
                loaded = false;
                Debug.Log("[Zedo] video shown");
            }
        }
    }
}
