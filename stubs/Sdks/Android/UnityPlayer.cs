// Stand-in for the Android player's Java side (com.unity3d.player.UnityPlayer): the current
// activity, whose location a setting or a test sets, and messages sent back to the game objects.
using System;
using System.Globalization;
using UnityEngine;

namespace Sdks.Android
{
    [JavaClass("com.unity3d.player.UnityPlayer")]
    public class UnityPlayer
    {
        public static Activity currentActivity = new Activity();

        public static void UnitySendMessage(string gameObject, string method, string message) =>
            GameObject.Find(gameObject)?.SendMessage(method, message);
    }

    /// <summary>The device: its location comes from DEVICE_LOCATION ("latitude,longitude,accuracy").</summary>
    public class Activity
    {
        public double latitude, longitude, accuracy;
        /// <summary>The intents started on the device, the latest last (e.g. a share sheet).</summary>
        public readonly System.Collections.Generic.List<Intent> startedActivities = new System.Collections.Generic.List<Intent>();

        public Activity()
        {
            string[] parts = (Environment.GetEnvironmentVariable("DEVICE_LOCATION") ?? "0,0,0").Split(',');
            latitude = double.Parse(parts[0], CultureInfo.InvariantCulture);
            longitude = double.Parse(parts[1], CultureInfo.InvariantCulture);
            accuracy = parts.Length > 2 ? double.Parse(parts[2], CultureInfo.InvariantCulture) : 0;
        }

        public void startActivity(Intent intent) => startedActivities.Add(intent);
    }
}
