// Stand-in for the engine's web and bundle classes: WWW, WWWForm and AssetBundle (UnityEngine.Networking is only
// imported). Requests are real HTTP (HttpClient), so they reach the server stand-in.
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
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
        public void AddField(string k, string v) { fields.Add(new KeyValuePair<string, string>(k, v ?? "")); }
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
    }

    public class WWW : IDisposable
    {
        internal static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        readonly Task task;
        byte[] body = new byte[0];
        public string url { get; }
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        public bool isDone => task.IsCompleted;
        /// <summary>
        /// Jumps from 0 to 1 when the request completes, whereas Unity's WWW reports the fraction
        /// downloaded so far.
        /// </summary>
        public float progress => isDone ? 1 : 0;
        public byte[] bytes => body;
        public string text => Encoding.UTF8.GetString(body);
        public Texture2D texture { get { var t = new Texture2D(); t.LoadImage(body); return t; } }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null) req.Content = new ByteArrayContent(postData);
            foreach (var h in headers ?? new Dictionary<string, string>())
                if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null) { req.Content.Headers.Remove(h.Key); req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
            if (req.Content != null && req.Content.Headers.ContentType == null) req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            task = Send(req, r => { body = r.body; error = r.error; responseHeaders = r.headers; });
        }
        internal static Task Send(HttpRequestMessage req, Action<(byte[] body, string error, Dictionary<string, string> headers, long code)> done)
        {
            if (UrlOf(req).StartsWith("file://")) return Task.Run(() =>
            {
                var p = new Uri(UrlOf(req)).LocalPath;
                done(File.Exists(p) ? (File.ReadAllBytes(p), null, new Dictionary<string, string>(), 200L) : (new byte[0], "file not found: " + p, new Dictionary<string, string>(), 404L));
            });
            return Task.Run(async () =>
            {
                try
                {
                    var res = await http.SendAsync(req);
                    var b = await res.Content.ReadAsByteArrayAsync();
                    var hs = res.Headers.Concat(res.Content.Headers).ToDictionary(h => h.Key.ToUpperInvariant(), h => string.Join(",", h.Value));
                    done((b, res.IsSuccessStatusCode ? null : (int)res.StatusCode + " " + res.ReasonPhrase, hs, (long)res.StatusCode));
                }
                catch (Exception e) { done((new byte[0], e.Message, new Dictionary<string, string>(), 0L)); }
            });
        }
        static string UrlOf(HttpRequestMessage r) => r.RequestUri?.ToString() ?? "";
        public void Dispose() { }
    }

    public class AssetBundle : Asset
    {
        /// <summary>
        /// Done at once without reading the file, so a missing path still yields a bundle. Unity's
        /// gives a null assetBundle for a file it cannot load.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { var r = new AssetBundleCreateRequest { assetBundle = new AssetBundle { name = path } }; r.Done(); return r; }
        public T LoadAsset<T>(string n) where T : Object => (T)LoadAsset(n, typeof(T));
        /// <summary>
        /// Looks up the asset under the bundle's path in Resources, and a request for Object asks
        /// for a Sprite, where Unity would match any asset type.
        /// </summary>
        public Object LoadAsset(string n, Type t) => Resources.Load(name + "/" + n, t == typeof(Object) ? typeof(Sprite) : t);
        public void Unload(bool all) { }
    }
    public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }
}

namespace UnityEngine.Networking
{
    // Only imported by the project (Leaderboard.cs, ToolButtonAction.cs); declared so the namespace exists.
    public class UnityWebRequest { }
}
