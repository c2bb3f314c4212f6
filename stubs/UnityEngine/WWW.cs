// Stand-in for Unity's WWW and WWWForm: real HTTP through System.Net.Http. A request runs in the background and counts as done from
// the first frame after the one that started it (isDone waits for the answer then), so frame-by-frame runs repeat exactly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true }) { Timeout = TimeSpan.FromSeconds(60) };
        static int s_InFlight;
        internal static int InFlight { get { return Volatile.Read(ref s_InFlight); } }

        readonly Task m_Task;
        readonly int m_StartFrame;
        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        internal volatile bool m_Finished;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Dictionary<string, string> m_Headers = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, (IDictionary)null) { }
        public WWW(string url, WWWForm form) : this(url, form?.data, form?.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, (IDictionary)null) { }
        public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, (IDictionary)headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, (IDictionary)headers) { }
        WWW(string url, byte[] postData, IDictionary headers)
        {
            this.url = url;
            m_StartFrame = Time.frameCount;
            HttpRequestMessage req;
            try
            {
                req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                string contentType = "application/x-www-form-urlencoded";
                if (headers != null)
                    foreach (DictionaryEntry h in headers)
                    {
                        string k = h.Key?.ToString(), v = h.Value?.ToString() ?? "";
                        if (k == null) continue;
                        if (k.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = v;
                        else req.Headers.TryAddWithoutValidation(k, v);
                    }
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
            }
            catch (Exception e) { m_Error = e.Message; m_Finished = true; m_Task = Task.CompletedTask; return; }
            Interlocked.Increment(ref s_InFlight);
            m_Task = Task.Run(() => Send(req));
        }

        async Task Send(HttpRequestMessage req)
        {
            try
            {
                using (HttpResponseMessage res = await s_Client.SendAsync(req, m_Cancel.Token).ConfigureAwait(false))
                {
                    m_Bytes = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    Dictionary<string, string> h = new Dictionary<string, string>();
                    h["STATUS"] = "HTTP/" + res.Version + " " + (int)res.StatusCode + " " + res.ReasonPhrase;
                    foreach (var kv in res.Headers.Concat(res.Content.Headers)) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
                    m_Headers = h;
                    if (!res.IsSuccessStatusCode) m_Error = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
            }
            catch (Exception e) { m_Error = e is TaskCanceledException ? "Request timeout" : (e.InnerException?.Message ?? e.Message); }
            finally { m_Finished = true; Interlocked.Decrement(ref s_InFlight); }
        }

        public string url { get; private set; }
        /// <summary>
        /// Unity's isDone only checks the state and never blocks the frame, while this getter may
        /// stall the caller until the HTTP answer arrives.
        /// </summary>
        public bool isDone
        {
            get
            {
                if (m_Finished) return Time.frameCount > m_StartFrame;
                if (Time.frameCount <= m_StartFrame) return false;
                try { m_Task.Wait(); } catch (Exception) { }
                return true;
            }
        }
        /// <summary>
        /// Progress jumps straight from 0 to 1 here, while Unity reports partial progress during
        /// the transfer.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public float uploadProgress { get { return isDone ? 1f : 0f; } }
        public int bytesDownloaded { get { return isDone ? m_Bytes.Length : 0; } }
        public string error { get { return isDone ? m_Error : null; } }
        public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
        public int size { get { return bytes.Length; } }
        public string text
        {
            get
            {
                if (!isDone) return "";
                byte[] b = m_Bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        public Dictionary<string, string> responseHeaders { get { return isDone ? m_Headers : new Dictionary<string, string>(); } }
        public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public Texture2D textureNonReadable { get { return texture; } }
        /// <summary>
        /// The downloaded bytes are never read as a bundle: any successful request gives an empty
        /// AssetBundle named after the URL's file, while Unity loads the real bundle from the data.
        /// </summary>
        public AssetBundle assetBundle { get { return isDone && m_Error == null ? new AssetBundle { name = Path.GetFileName(url) } : null; } }
        public AudioClip audioClip { get { return GetAudioClip(false); } }
        /// <summary>
        /// Returns an empty clip named after the URL's file without decoding the download, and both
        /// flags are ignored, unlike Unity, which builds the clip from the received audio data.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD) { return new AudioClip { name = Path.GetFileName(url) }; }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD); }
        public void LoadImageIntoTexture(Texture2D tex) { tex?.LoadImage(bytes); }
        public ThreadPriority threadPriority { get; set; }
        public void Dispose() { if (!m_Finished) m_Cancel.Cancel(); }

        public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
        public static string EscapeURL(string s, Encoding e) { return s == null ? null : System.Web.HttpUtility.UrlEncode(s, e); }
        public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }
        public static string UnEscapeURL(string s, Encoding e) { return s == null ? null : System.Web.HttpUtility.UrlDecode(s, e); }
        /// <summary>
        /// Version and CRC are ignored and nothing is cached, so every call downloads again, unlike
        /// Unity, which reuses a cached bundle of the same version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
    }

    public class WWWForm
    {
        readonly List<(string name, byte[] data, string fileName, string mime)> m_Fields = new List<(string, byte[], string, string)>();
        /// <summary>
        /// The boundary is the same for every form here, while Unity makes a random boundary for
        /// each WWWForm.
        /// </summary>
        readonly string m_Boundary = "----UnityFormBoundary" + "7d9f2a1c3b";
        bool m_Multipart;

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
        public void AddField(string fieldName, string value, Encoding e) { m_Fields.Add((fieldName, e.GetBytes(value ?? ""), null, null)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Multipart = true;
            m_Fields.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        public Hashtable headers
        {
            get { return new Hashtable { { "Content-Type", m_Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded" } }; }
        }
        public byte[] data
        {
            get
            {
                if (!m_Multipart)
                    return Encoding.UTF8.GetBytes(string.Join("&", m_Fields.Select(f => WWW.EscapeURL(f.name) + "=" + System.Web.HttpUtility.UrlEncode(f.data))));
                MemoryStream ms = new MemoryStream();
                void W(string s) { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var f in m_Fields)
                {
                    W("--" + m_Boundary + "\r\n");
                    if (f.fileName == null) W("Content-Type: text/plain; charset=\"utf-8\"\r\nContent-disposition: form-data; name=\"" + f.name + "\"\r\n\r\n");
                    else W("Content-Type: " + f.mime + "\r\nContent-disposition: form-data; name=\"" + f.name + "\"; filename=\"" + f.fileName + "\"\r\n\r\n");
                    ms.Write(f.data, 0, f.data.Length);
                    W("\r\n");
                }
                W("--" + m_Boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    public class AssetBundle : Object
    {
        public Object mainAsset { get { return null; } }
        public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? new AssetBundle { name = Path.GetFileNameWithoutExtension(path) } : null; }
        public static AssetBundle LoadFromFile(string path) { return CreateFromFile(path); }
        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary) { AssetBundleCreateRequest r = new AssetBundleCreateRequest { assetBundle = new AssetBundle() }; r.Finish(); return r; }
        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return new AssetBundle(); }
        /// <summary>
        /// Reports every name as present, while Unity answers from the bundle's contents.
        /// </summary>
        public bool Contains(string name) { return true; }
        // The bundles' contents are not here: asking by type gives a blank asset of that type; a prefab or untyped asset is null.
        public Object Load(string name) { return null; }
        public Object Load(string name, Type type) { return Blank(name, type); }
        public T LoadAsset<T>(string name) where T : Object { return Blank(name, typeof(T)) as T; }
        public Object LoadAsset(string name, Type type) { return Blank(name, type); }
        public AssetBundleRequest LoadAsync(string name, Type type) { AssetBundleRequest r = new AssetBundleRequest { asset = Blank(name, type) }; r.Finish(); return r; }
        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return LoadAsync(name, type); }
        public Object[] LoadAll() { return new Object[0]; }
        public Object[] LoadAll(Type type) { return (Object[])Array.CreateInstance(type, 0); }
        public string[] GetAllAssetNames() { return new string[0]; }
        public void Unload(bool unloadAllLoadedObjects) { }
        static Object Blank(string name, Type type)
        {
            if (type == null || type.IsAbstract || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || type == typeof(Object) || type.GetConstructor(Type.EmptyTypes) == null) return null;
            Object o = (Object)Activator.CreateInstance(type);
            o.name = name;
            return o;
        }
    }
    public class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } }
    public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }

    public static class Caching
    {
        public static bool CleanCache() { return true; }
        /// <summary>
        /// The cache never holds anything in this stub, so this is always false and CleanCache
        /// reports success without doing any work.
        /// </summary>
        public static bool IsVersionCached(string url, int version) { return false; }
        public static bool ready { get { return true; } }
        public static bool enabled { get; set; } = true;
        public static long maximumAvailableDiskSpace { get; set; } = 4L << 30;
        public static long spaceOccupied { get { return 0; } }
        public static int expirationDelay { get; set; } = 150 * 24 * 3600;
    }
}
