// Stand-in for Android's android.content.Intent: the share intent the game builds and the chooser
// (the share sheet) that the current activity starts; the started intents stay on the activity.
using System.Collections.Generic;
using UnityEngine;

namespace Sdks.Android
{
    [JavaClass("android.content.Intent")]
    public class Intent
    {
        public const string ACTION_SEND = "android.intent.action.SEND";
        public const string ACTION_CHOOSER = "android.intent.action.CHOOSER";
        public const string EXTRA_SUBJECT = "android.intent.extra.SUBJECT";
        public const string EXTRA_TEXT = "android.intent.extra.TEXT";
        public const string EXTRA_INTENT = "android.intent.extra.INTENT";
        public const string EXTRA_TITLE = "android.intent.extra.TITLE";

        public string action, type;
        public readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent setAction(string value) { action = value; return this; }
        public Intent setType(string value) { type = value; return this; }
        public Intent putExtra(string name, string value) { extras[name] = value; return this; }

        public static Intent createChooser(Intent target, string title)
        {
            Intent chooser = new Intent { action = ACTION_CHOOSER };
            chooser.extras[EXTRA_INTENT] = target;
            chooser.extras[EXTRA_TITLE] = title;
            return chooser;
        }
    }
}
