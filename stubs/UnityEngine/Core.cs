// Stand-in for Unity's static services: Time, Debug, Input, Screen, Application, PlayerPrefs,
// Resources, SystemInfo, GUI, the yield instructions and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt; unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime; timeSinceLevelLoad += deltaTime;
            frameCount++;
        }
        internal static void ResetClock() { time = deltaTime = unscaledTime = unscaledDeltaTime = timeSinceLevelLoad = 0; frameCount = 0; timeScale = 1; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    /// <summary>The device: vibration is not run, only counted for a test to read.</summary>
    public static class Handheld
    {
        public static int Vibrations { get; set; }
        public static void Vibrate() { Vibrations++; }
    }

    /// <summary>Editor drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public static class Debug
    {
        static readonly bool echo = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";
        /// <summary>
        /// Always true here; in Unity it is true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception e) => LogException(e, null);
        public static void LogException(Exception e, Object context)
        {
            Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace);
            if (!echo) Console.Error.WriteLine("[exception] " + e);
        }
        public static void DrawLine(Vector3 a, Vector3 b, Color c = default, float d = 0) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c = default, float d = 0) { }
        static void Write(LogType type, object message, string stack = "")
        {
            string text = message?.ToString() ?? "Null";
            if (echo) Console.Error.WriteLine("[" + type + "] " + text);
            Application.RaiseLog(text, stack, type);
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Input as the example or a test sets it; a key or button press lasts one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<int> mouseDown = new HashSet<int>(), mouseHeld = new HashSet<int>(), mouseUp = new HashSet<int>();
        static Touch[] _touches = new Touch[0];
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; }
        public static Vector3 acceleration { get; set; }
        public static Touch[] touches => _touches;
        public static int touchCount => _touches.Length;
        public static Touch GetTouch(int i) => _touches[i];
        public static bool anyKeyDown => down.Count > 0 || mouseDown.Count > 0;
        public static bool anyKey => held.Count > 0 || mouseHeld.Count > 0;
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetMouseButtonDown(int b) => mouseDown.Contains(b);
        public static bool GetMouseButton(int b) => mouseHeld.Contains(b);
        public static bool GetMouseButtonUp(int b) => mouseUp.Contains(b);
        /// <summary>
        /// Always 0 for any axis name, unlike Unity, which reads the axes set up in the input
        /// settings and throws for a name that is not set up.
        /// </summary>
        public static float GetAxis(string axis) => 0f;

        public static void PressKey(KeyCode k) { down.Add(k); held.Add(k); }
        public static void ReleaseKey(KeyCode k) { held.Remove(k); up.Add(k); }
        public static void PressMouse(int button, Vector3 position) { mousePosition = position; mouseDown.Add(button); mouseHeld.Add(button); }
        public static void ReleaseMouse(int button, Vector3 position) { mousePosition = position; mouseHeld.Remove(button); mouseUp.Add(button); }
        public static void SetTouches(params Touch[] touches) => _touches = touches ?? new Touch[0];
        internal static void EndFrame()
        {
            // A key pressed this frame is dropped from held here, so GetKey turns false after its
            // press frame even without ReleaseKey, unlike Unity, where it stays true until the key
            // is released; mouse buttons do stay held until ReleaseMouse.
            foreach (KeyCode k in down) held.Remove(k);
            down.Clear(); up.Clear(); mouseDown.Clear(); mouseUp.Clear();
        }
        internal static void Clear() { EndFrame(); held.Clear(); mouseHeld.Clear(); _touches = new Touch[0]; mousePosition = Vector3.zero; }
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 160;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; } = true;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English = 10, Hindi = 42, Unknown = 43 }

    /// <summary>Paths and platform facts; the paths come from settings (environment variables).</summary>
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string c, string s, LogType t) => logMessageReceived?.Invoke(c, s, t);

        static string Setting(string name, string fallback) { string v = Environment.GetEnvironmentVariable(name); return string.IsNullOrEmpty(v) ? fallback : v; }
        static string Dir(string path) { Directory.CreateDirectory(path); return path.Replace('\\', '/'); }

        public static string persistentDataPath => Dir(Setting("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "cricket-game", "persistent")));
        public static string temporaryCachePath => Dir(Path.Combine(persistentDataPath, "cache"));
        public static string streamingAssetsPath => Setting("UNITY_STREAMING_ASSETS_PATH", Path.Combine(AppContext.BaseDirectory, "StreamingAssets")).Replace('\\', '/');
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\').Replace('\\', '/');
        internal static string resourcesPath => Setting("UNITY_RESOURCES_PATH", Path.Combine(AppContext.BaseDirectory, "Resources"));
        public static string version => Setting("UNITY_APP_VERSION", "13.0.0");
        public static string identifier => Setting("UNITY_APP_IDENTIFIER", "com.privador.cricket");
        public static string bundleIdentifier => identifier;
        public static string productName => "Cricket";
        public static string companyName => "Privador";
        public static string unityVersion => "2019.4.0f1";
        /// <summary>
        /// The platform comes from UNITY_PLATFORM, defaulting to Android, and a name not in the
        /// enum makes Enum.Parse throw; Unity instead reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform => (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), Setting("UNITY_PLATFORM", "Android"));
        public static bool isEditor => false;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static bool isPlaying => true;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability =>
            Setting("UNITY_INTERNET_REACHABLE", "1") == "0" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = 60;
        public static bool runInBackground { get; set; }
        public static string lastOpenedURL { get; private set; }
        /// <summary>
        /// The URL is only stored in lastOpenedURL and logged; nothing is opened, unlike Unity,
        /// which hands it to the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { lastOpenedURL = url; Debug.Log("OpenURL " + url); }
        public static void Quit() => Host.Quit();
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? "local-device-" + Environment.MachineName;
        /// <summary>
        /// Model, operating system and memory size are fixed values here, unlike Unity, which
        /// reports the running device.
        /// </summary>
        public static string deviceModel => "Stand-in device";
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => "Android OS 10";
        public static int systemMemorySize => 4096;
    }

    /// <summary>Kept in a file under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath) Reload();
                return values;
            }
        }
        internal static void Reload()
        {
            loadedFrom = FilePath;
            values = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, string>();
        }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        /// <summary>
        /// Every set writes the whole file at once, while Unity keeps changes in memory until Save
        /// is called or the application quits.
        /// </summary>
        static void Put(string key, string v) { Values[key] = v; Save(); }
        static string Raw(string key, char type) => Values.TryGetValue(key, out string v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetInt(string key, int v) => Put(key, "i" + v);
        public static void SetFloat(string key, float v) => Put(key, "f" + v.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string v) => Put(key, "s" + (v ?? ""));
        public static int GetInt(string key, int def = 0) => Raw(key, 'i') is string s ? int.Parse(s) : def;
        public static float GetFloat(string key, float def = 0f) => Raw(key, 'f') is string s ? float.Parse(s, System.Globalization.CultureInfo.InvariantCulture) : def;
        public static string GetString(string key, string def = "") => Raw(key, 's') ?? def;
    }

    /// <summary>Reads the resource folder shipped with the game code. Missing art is a blank placeholder.</summary>
    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", "" };

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            string basePath = Path.Combine(Application.resourcesPath, path);
            string file = textExtensions.Select(e => basePath + e).FirstOrDefault(File.Exists);
            string name = Path.GetFileName(path);
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null))
                return file == null ? null : new TextAsset(File.ReadAllText(file), File.ReadAllBytes(file)) { name = name };
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (file == null) return null;
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                so.name = name;
                return so;
            }
            // A GameObject is returned for any path, even one with no file behind it, while Unity
            // returns null when nothing is found at the path.
            if (type == typeof(GameObject))
            {
                // A prefab is engine scene data: it loads as a blank inactive template of that name.
                GameObject g = new GameObject(name) { inScene = true };
                g.activeSelfValue = false;
                g.keepOnLoad = true;
                return g;
            }
            if (type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(AudioClip) || type == typeof(Material))
            {
                Object art = (Object)Activator.CreateInstance(type, true);
                art.name = name;
                return art;
            }
            return null;
        }
        /// <summary>
        /// Always an empty array, unlike Unity, which returns every asset of that type under the
        /// folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];
        public static void UnloadUnusedAssets() { }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float seconds) { until = Time.unscaledTime + seconds; }
        public override bool keepWaiting => Time.unscaledTime < until;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
        /// <summary>
        /// Only 0 or 1 here; Unity reports the values in between, and a scene load held back by
        /// allowSceneActivation stops at 0.9.
        /// </summary>
        public virtual float progress => isDone ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;
    }

    public class GUISkin { public GUIStyle label = new GUIStyle(); public GUIStyle box = new GUIStyle(); public GUIStyle button = new GUIStyle(); }
    public class GUIStyle { public int fontSize { get; set; } public Color normalTextColor { get; set; } }
    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color color { get; set; } = Color.white;
        public static void Label(Rect r, string text) { }
        public static void Label(Rect r, string text, GUIStyle style) { }
        public static void Box(Rect r, string text) { }
        /// <summary>
        /// Never true and records nothing in Drawn, unlike the GUILayout button here; in Unity it
        /// returns true on the frame the button is clicked.
        /// </summary>
        public static bool Button(Rect r, string text) => false;

        // A press on an immediate-mode button, set by the example or a test; the button of that
        // text takes it in the next OnGUI pass.
        static string pressed;
        public static void PressButton(string text) => pressed = text;
        internal static bool TakePress(string text)
        {
            if (pressed != text) return false;
            pressed = null;
            return true;
        }
        // The texts of the last OnGUI pass, a button's in brackets, for the example's show.
        static List<string> drawing = new List<string>();
        public static IReadOnlyList<string> Drawn { get; private set; } = new List<string>();
        internal static void Draw(string text) { if (!string.IsNullOrEmpty(text)) drawing.Add(text); }
        internal static void EndFrame() { pressed = null; Drawn = drawing; drawing = new List<string>(); }
    }

    public sealed class GUILayoutOption { }
    /// <summary>Immediate-mode layout: nothing is drawn but the texts are kept (GUI.Drawn); a button answers a press set by GUI.PressButton.</summary>
    public static class GUILayout
    {
        /// <summary>
        /// The size is ignored, and nothing is laid out.
        /// </summary>
        public static GUILayoutOption Width(float w) => new GUILayoutOption();
        public static GUILayoutOption Height(float h) => new GUILayoutOption();
        public static bool Button(string text, params GUILayoutOption[] options) { GUI.Draw("[" + text + "]"); return GUI.TakePress(text); }
        public static void Label(string text, params GUILayoutOption[] options) => GUI.Draw(text);
        public static void Space(float pixels) { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 position, params GUILayoutOption[] options) => position;
        public static void EndScrollView() { }
    }

    [AttributeUsage(AttributeTargets.All)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
    /// <summary>
    /// The bounds are dropped, unlike Unity, whose RangeAttribute keeps them in its min and max
    /// fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int a, int b) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}
