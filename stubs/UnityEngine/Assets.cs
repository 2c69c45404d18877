// Stand-in for Unity's assets and the components that render, animate or play sound. Nothing is
// rendered, animated or played: they keep the values set on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string _text; readonly byte[] _bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) : this(text, Encoding.UTF8.GetBytes(text)) { }
        internal TextAsset(string text, byte[] bytes) { _text = text; _bytes = bytes; }
        public string text => _text;
        public byte[] bytes => _bytes;
        public override string ToString() => _text;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type t) => (ScriptableObject)Activator.CreateInstance(t, true);
    }

    /// <summary>Serializes public and [SerializeField] fields, as the engine does.</summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            // Any type is created here, MonoBehaviour and ScriptableObject included, whereas
            // Unity's FromJson refuses those and requires FromJsonOverwrite.
            object o = Activator.CreateInstance(type, true);
            using (JsonDocument doc = JsonDocument.Parse(json)) Fill(o, doc.RootElement);
            return o;
        }
        public static void FromJsonOverwrite(string json, object target)
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) Fill(target, doc.RootElement);
        }
        public static string ToJson(object o) => ToJson(o, false);
        public static string ToJson(object o, bool pretty)
        {
            var sb = new StringBuilder();
            Write(o, sb);
            return pretty ? JsonSerializer.Serialize(JsonDocument.Parse(sb.ToString()).RootElement, new JsonSerializerOptions { WriteIndented = true }) : sb.ToString();
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var list = new List<FieldInfo>();
            for (; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(MonoBehaviour); t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))));
            return list;
        }
        static void Fill(object o, JsonElement e)
        {
            if (e.ValueKind != JsonValueKind.Object) return;
            foreach (FieldInfo f in Fields(o.GetType()))
                if (e.TryGetProperty(f.Name, out JsonElement v)) f.SetValue(o, Read(v, f.FieldType, f.GetValue(o)));
        }
        static object Read(JsonElement v, Type t, object existing)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t.IsEnum) return Enum.ToObject(t, v.ValueKind == JsonValueKind.String ? (int)Enum.Parse(t, v.GetString()) : v.GetInt64());
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetInt32() != 0);
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText(), t, System.Globalization.CultureInfo.InvariantCulture);
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                var items = v.EnumerateArray().Select(x => Read(x, et, null)).ToArray();
                Array a = Array.CreateInstance(et, items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (JsonElement x in v.EnumerateArray()) l.Add(Read(x, t.GetGenericArguments()[0], null));
                return l;
            }
            if (typeof(Object).IsAssignableFrom(t)) return existing;
            object o = existing ?? Activator.CreateInstance(t, true);
            Fill(o, v);
            return o;
        }
        static void Write(object o, StringBuilder sb)
        {
            switch (o)
            {
                case null: sb.Append("null"); return;
                case string s: sb.Append(JsonSerializer.Serialize(s)); return;
                case bool b: sb.Append(b ? "true" : "false"); return;
                case Enum en: sb.Append(Convert.ToInt64(en)); return;
                case float f: sb.Append(f.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); return;
                case double d: sb.Append(d.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); return;
                case IConvertible c when o.GetType().IsPrimitive: sb.Append(c.ToString(System.Globalization.CultureInfo.InvariantCulture)); return;
                case Object uo when !(o is ScriptableObject) && !(o is MonoBehaviour): sb.Append("{\"instanceID\":" + uo.GetInstanceID() + "}"); return;
                case IList list:
                    sb.Append('[');
                    for (int i = 0; i < list.Count; i++) { if (i > 0) sb.Append(','); Write(list[i], sb); }
                    sb.Append(']'); return;
            }
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                if (!first) sb.Append(',');
                first = false;
                sb.Append(JsonSerializer.Serialize(f.Name)).Append(':');
                Write(f.GetValue(o), sb);
            }
            sb.Append('}');
        }
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        byte[] png;
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear) : this(width, height, format, mipChain) { }
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        // Raw pixel bytes as loaded; the stand-in draws nothing, so a texture without them is blank.
        byte[] raw;
        public byte[] GetRawTextureData() => raw ?? new byte[width * height * (format == TextureFormat.RGB24 ? 3 : 4)];
        public void LoadRawTextureData(byte[] data) => raw = data;
        public static Texture2D whiteTexture => new Texture2D(4, 4);

        /// <summary>Takes PNG (or JPEG) data; the size is read from the image header.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            // Only the first two bytes are checked. In a PNG, bytes 16 to 23 hold the big-endian
            // width and height of the IHDR chunk. A JPEG is accepted but keeps the current size.
            // The format never changes and nothing is decoded, whereas Unity decodes the image and
            // resizes the texture to fit it.
            if (data[0] == 0x89 && data[1] == (byte)'P')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            else if (!(data[0] == 0xFF && data[1] == 0xD8)) return false;
            png = data;
            return true;
        }
        public void Apply() { }
        public void Resize(int w, int h) { width = w; height = h; raw = null; png = null; }
        /// <summary>
        /// Pixels are not stored: SetPixel is dropped and GetPixel always gives Color.clear,
        /// whereas Unity returns the pixel set on the texture.
        /// </summary>
        public void SetPixel(int x, int y, Color c) { }
        public Color GetPixel(int x, int y) => Color.clear;
        public void ReadPixels(Rect r, int x, int y) { }

        /// <summary>
        /// Gives the bytes last passed to LoadImage unchanged, JPEG data included, or else a blank
        /// transparent PNG of the current size, whereas Unity encodes the texture's pixels;
        /// EncodeToJPG gives these same bytes.
        /// </summary>
        public byte[] EncodeToPNG() => png ?? BlankPng(width, height);
        public byte[] EncodeToJPG() => EncodeToPNG();

        // A transparent image of this size: a blank placeholder for art the stand-in does not draw.
        static byte[] BlankPng(int w, int h)
        {
            var ms = new MemoryStream();
            ms.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            Chunk(ms, "IHDR", Be(w).Concat(Be(h)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int y = 0; y < h; y++) z.Write(new byte[1 + w * 4]);
            Chunk(ms, "IDAT", raw.ToArray());
            Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }
        static byte[] Be(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] t = Encoding.ASCII.GetBytes(type);
            s.Write(Be(data.Length));
            s.Write(t); s.Write(data);
            s.Write(Be((int)Crc(t.Concat(data).ToArray())));
        }
        static uint Crc(byte[] b)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte x in b) { c ^= x; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; }
            return c ^ 0xFFFFFFFF;
        }
    }

    /// <summary>A downloaded bundle of engine scene data: it keeps its bytes; nothing is loaded from it.</summary>
    public class AssetBundle : Object
    {
        public byte[] bytes { get; internal set; }
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class RenderTexture : Texture { public RenderTexture(int w, int h, int d) { width = w; height = h; } }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);
    }

    /// <summary>
    /// Never gives null, whatever the name, whereas Unity gives null for a shader it cannot find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material() { }
        public Material(Material source) { if (source != null) foreach (var p in source.props) props[p.Key] = p.Value; name = source?.name; }
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetTexture(string n, Texture t) => props[n] = t;
        public Texture GetTexture(string n) => props.TryGetValue(n, out object v) ? v as Texture : null;
        public void SetColor(string n, Color c) => props[n] = c;
        public Color GetColor(string n) => props.TryGetValue(n, out object v) && v is Color c ? c : Color.white;
        public void SetFloat(string n, float f) => props[n] = f;
        public float GetFloat(string n) => props.TryGetValue(n, out object v) && v is float f ? f : 0f;
        public void SetInt(string n, int i) => props[n] = (float)i;
        public void SetTextureScale(string n, Vector2 scale) => props[n + "_ST"] = scale;
        /// <summary>
        /// Every property name counts as present, whereas Unity answers according to the material's
        /// shader.
        /// </summary>
        public bool HasProperty(string n) => true;
    }

    public class Renderer : Component
    {
        Material shared, instance;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get => shared; set { shared = value; instance = null; } }
        // Reading material gives this renderer its own copy, as the engine does.
        public Material material
        {
            get { if (instance == null) { instance = new Material(shared); shared = instance; } return instance; }
            set { shared = instance = value; }
        }
        public Material[] materials { get => new[] { material }; set => material = value?.FirstOrDefault(); }
        public Material[] sharedMaterials { get => new[] { shared }; set => shared = value?.FirstOrDefault(); }
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        protected internal override void OnCloned() { instance = null; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class LineRenderer : Renderer { public void SetPosition(int i, Vector3 p) { } public int positionCount { get; set; } }
    public class TrailRenderer : Renderer { public float time { get; set; } public void Clear() { } }
    public class SpriteRenderer : Renderer { public Sprite sprite { get; set; } public Color color { get; set; } = Color.white; public bool flipX { get; set; } }
    public class MeshFilter : Component { }

    public class RuntimeAnimatorController : Object { }
    public class AnimationClip : Object { public float length { get; set; } }
    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; set; }
        public float length { get; set; }
        internal int nameHash;
        public bool IsName(string name) => nameHash == Animator.StringToHash(name);
    }

    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    /// <summary>Keeps the parameters and the state set on it; no animation is played.</summary>
    public class Animator : Behaviour
    {
        Dictionary<int, object> parameters = new Dictionary<int, object>();
        int state;
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public static int StringToHash(string name)
        {
            // This hash is not Unity's, so ids copied from the engine or from saved data will not
            // match. Ids made by this method still agree with the string overloads.
            unchecked { int h = 17; foreach (char c in name) h = h * 31 + c; return h; }
        }
        public void SetBool(string n, bool v) => parameters[StringToHash(n)] = v;
        public void SetBool(int id, bool v) => parameters[id] = v;
        public bool GetBool(string n) => GetBool(StringToHash(n));
        public bool GetBool(int id) => parameters.TryGetValue(id, out object v) && v is bool b && b;
        public void SetFloat(string n, float v) => parameters[StringToHash(n)] = v;
        public void SetFloat(int id, float v) => parameters[id] = v;
        public float GetFloat(string n) => parameters.TryGetValue(StringToHash(n), out object v) && v is float f ? f : 0f;
        public void SetInteger(string n, int v) => parameters[StringToHash(n)] = v;
        public void SetInteger(int id, int v) => parameters[id] = v;
        public int GetInteger(string n) => parameters.TryGetValue(StringToHash(n), out object v) && v is int i ? i : 0;
        public void SetTrigger(string n) => parameters[StringToHash(n)] = true;
        public void SetTrigger(int id) => parameters[id] = true;
        public void ResetTrigger(string n) => parameters.Remove(StringToHash(n));
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => state = StringToHash(stateName);
        public void Play(int stateHash, int layer = -1, float normalizedTime = 0) => state = stateHash;
        public void CrossFade(string stateName, float t, int layer = -1) => state = StringToHash(stateName);
        public void Rebind() { }
        /// <summary>
        /// The state always reports normalizedTime 1 and length 1, even just after Play, so code
        /// waiting for a state to finish sees it finished at once. IsName compares only with the
        /// name exactly as passed to Play or CrossFade. After Play("Idle"), "Base Layer.Idle" does
        /// not match, unlike Unity.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { nameHash = state, normalizedTime = 1f, length = 1f };
        protected internal override void OnCloned() { parameters = new Dictionary<int, object>(parameters); }
    }
    /// <summary>A behaviour on an animator state; nothing plays states, so only the game calls these.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string name) { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object { public float length { get; set; } }
    public class AudioListener : Behaviour { public static float volume { get; set; } = 1f; public static bool pause { get; set; } }

    /// <summary>Keeps its clip and settings; playing is a flag.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public float time { get; set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause, since nothing advances playback; in Unity it
        /// turns false when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera") && c.enabled);
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; }
        public int cullingMask { get; set; } = -1;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture { get; set; }
        public float aspect => (float)Screen.width / Screen.height;
        /// <summary>
        /// The mapping uses no projection: one unit in the camera's local space is one pixel from
        /// the screen centre. A point 3 units to the camera's right on a 1920-wide screen maps to x
        /// 963. fieldOfView, orthographicSize and rect have no effect, unlike Unity.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 l = transform.InverseTransformPoint(p); return new Vector3(Screen.width / 2f + l.x, Screen.height / 2f + l.y, l.z); }
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.TransformPoint(new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z));
        public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position, (ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - transform.position).normalized);
        public void Render() { }
    }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
        public Vector3 GetPoint(float d) => origin + direction * d;
    }

    public class Light : Behaviour { public float intensity { get; set; } = 1f; public Color color { get; set; } = Color.white; }
}
