// Stand-in for Unity's WWW: a real request through HttpClient (http, https, file). The setting
// UNITY_HOST_MAP ("host=127.0.0.1:port,...") sends a host that the code fixes to this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) => fields.Add(new KeyValuePair<string, string>(name, value ?? ""));
        public void AddField(string name, int value) => AddField(name, value.ToString());
        /// <summary>
        /// Sent as a base64 text field, unlike Unity, which adds a multipart file part; fileName
        /// and mimeType are ignored.
        /// </summary>
        public void AddBinaryData(string name, byte[] data, string fileName = null, string mimeType = null) => AddField(name, Convert.ToBase64String(data));
        public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        // Requests reach their server one at a time, in the order sent.
        static Task lastSent = Task.CompletedTask;
        readonly Task task;
        bool answered;
        string _error;
        byte[] _bytes;
        Texture2D _texture;

        public string url { get; }
        public bool isDone => answered;
        /// <summary>
        /// Only ever 0 or 1, unlike Unity, which reports the part downloaded.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public string error { get => isDone ? _error : null; private set => _error = value; }
        public byte[] bytes => isDone ? _bytes ?? new byte[0] : null;
        public string text => isDone && _bytes != null ? Encoding.UTF8.GetString(_bytes) : "";
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
        public override bool keepWaiting => !isDone;

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            task = lastSent = lastSent.ContinueWith(t => Fetch(url, postData, headers), TaskScheduler.Default).Unwrap();
            Host.RequestSent(task, () => answered = true);
        }

        async Task Fetch(string address, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                // "file:///" before an absolute path gives four slashes; Unity reads that as the path.
                if (address.StartsWith("file:////")) address = "file:///" + address.Substring(9);
                if (!Uri.TryCreate(MapHost(address), UriKind.Absolute, out Uri uri)) { error = "<url> malformed"; return; }
                if (uri.IsFile)
                {
                    if (File.Exists(uri.LocalPath)) _bytes = File.ReadAllBytes(uri.LocalPath);
                    else error = "Couldn't open file " + uri.LocalPath;
                    return;
                }
                var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    string type = headers != null && headers.TryGetValue("Content-Type", out string ct) ? ct : "application/x-www-form-urlencoded";
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                }
                if (headers != null)
                    foreach (var h in headers.Where(h => h.Key != "Content-Type")) req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (HttpResponseMessage res = await client.SendAsync(req).ConfigureAwait(false))
                {
                    _bytes = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    foreach (var h in res.Headers.Concat(res.Content.Headers)) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
        }

        /// <summary>Rewrites a host named in UNITY_HOST_MAP to the address given there.</summary>
        public static string MapHost(string address)
        {
            string map = Environment.GetEnvironmentVariable("UNITY_HOST_MAP");
            if (string.IsNullOrEmpty(map) || !Uri.TryCreate(address, UriKind.Absolute, out Uri uri) || uri.IsFile) return address;
            foreach (string entry in map.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = entry.Split('=');
                if (kv.Length == 2 && string.Equals(kv[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                    return "http://" + kv[1].Trim() + uri.PathAndQuery;
            }
            return address;
        }

        public Texture2D texture
        {
            get
            {
                // Data that is no image (or none) gives Unity's small placeholder texture, 8x8.
                if (!isDone) return null;
                if (_texture == null) { _texture = new Texture2D(2, 2); if (error != null || !_texture.LoadImage(_bytes)) _texture = new Texture2D(8, 8); }
                return _texture;
            }
        }
        public AssetBundle assetBundle => isDone && error == null && _bytes != null ? new AssetBundle { name = url, bytes = _bytes } : null;
        public void LoadImageIntoTexture(Texture2D tex) { if (isDone && _bytes != null) tex.LoadImage(_bytes); }
        public static string EscapeURL(string s) => Uri.EscapeDataString(s);
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s);
        public void Dispose() { }
    }
}
