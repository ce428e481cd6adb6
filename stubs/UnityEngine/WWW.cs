// Stand-in for Unity's WWW and AssetBundle. WWW fetches http(s) URLs with HttpClient (loopback only in tests) and
// reads file:// URLs and plain paths from disk; coroutines wait on it as on Unity's. A bundle file holds one asset:
// the name of its Resources file on the first line, then that file's bytes (host/Host.csproj makes them at build).
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction
    {
        static readonly HttpClient http = new HttpClient();
        readonly Task<(byte[] data, string error)> result;
        AssetBundle bundle;

        public WWW(string url)
        {
            result = url.StartsWith("http://") || url.StartsWith("https://") ? Fetch(url) : Task.FromResult(Read(url));
        }

        public bool isDone { get { return result.IsCompleted; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public override bool keepWaiting { get { return !isDone; } }
        public byte[] bytes { get { return isDone ? result.Result.data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        /// <summary>Null when the request succeeded, as in Unity.</summary>
        public string error { get { return isDone ? result.Result.error : null; } }
        public Texture2D texture { get { var t = new Texture2D(); t.LoadImage(bytes); return t; } }
        public AssetBundle assetBundle { get { return bundle ?? (bundle = isDone && error == null ? new AssetBundle(bytes) : null); } }

        public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }

        static async Task<(byte[], string)> Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage r = await http.GetAsync(url))
                {
                    byte[] body = await r.Content.ReadAsByteArrayAsync();
                    return (body, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
                }
            }
            catch (Exception e) { return (new byte[0], e.Message); }
        }

        static (byte[], string) Read(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            try { return (File.ReadAllBytes(path), null); }
            catch (Exception e) { return (new byte[0], "Couldn't open file " + path + ": " + e.Message); }
        }
    }

    public partial class AssetBundle : Object
    {
        readonly byte[] data;
        Object main;

        internal AssetBundle(byte[] data) { this.data = data; }

        public static AssetBundle LoadFromFile(string path)
        {
            if (File.Exists(path)) return new AssetBundle(File.ReadAllBytes(path)) { name = Path.GetFileNameWithoutExtension(path) };
            Debug.LogError("Unable to open archive file: " + path);
            return null;
        }

        public Object mainAsset { get { return main ?? (main = Make(data)); } }

        /// <summary>Frees the bundle; objects already loaded from it stay unless unloadAllLoadedObjects.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && main != null) DestroyImmediate(main);
            DestroyImmediate(this);
        }

        /// <summary>The stand-in's bundle form: the asset's file name on the first line, then the bytes of that file.</summary>
        static Object Make(byte[] d)
        {
            int end = Array.IndexOf(d, (byte)'\n');
            string file = Encoding.UTF8.GetString(d, 0, end);
            Object asset = Resources.LoadFile(file, d.AsSpan(end + 1).ToArray(), typeof(Object));
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }
    }
}
