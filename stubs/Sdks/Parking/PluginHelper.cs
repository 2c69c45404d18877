// Stand-in for the native parking-detection plug-in (a device service). It holds the last parking
// it reported: the detected one (PARKING_DATA "latitude,longitude,accuracy,duration", or set by a
// test) on an update, or a fake one at the device's location; empty text when it holds none.
using System;
using System.Globalization;
using Sdks.Android;
using UnityEngine;

namespace Sdks.Parking
{
    [JavaClass("com.privador.anagogintegrationwraffer.PluginHelper")]
    public class PluginHelper
    {
        static PluginHelper _instance;
        public static string DetectedParking = Environment.GetEnvironmentVariable("PARKING_DATA");

        Activity context;
        DateTime initTime;
        string held = "";

        public static PluginHelper instance() => _instance ?? (_instance = new PluginHelper());

        public void Init(Activity activity)
        {
            context = activity;
            initTime = DateTime.UtcNow;
        }

        public void GetParkingUpdate()
        {
            Require();
            held = DetectedParking ?? "";
        }

        // A parking faked at the device's present location, parked since Init.
        public void GetFakeParking()
        {
            Require();
            held = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", context.latitude, context.longitude, context.accuracy,
                (int)(DateTime.UtcNow - initTime).TotalSeconds);
        }

        public string GetParkingDataStats() => held;

        void Require()
        {
            if (context == null) throw new InvalidOperationException("java.lang.IllegalStateException: PluginHelper not initialised");
        }
    }
}
