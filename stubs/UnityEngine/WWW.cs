// Stand-in for Unity's WWW: http(s) URLs are fetched with HttpClient (loopback only in tests), anything else is
// read as a local file (a plain path or a file:// URL). The request runs in the background; a coroutine waits on it.
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<byte[]> task;
        AssetBundle bundle;

        public WWW(string url)
        {
            this.url = url;
            task = url.StartsWith("http://") || url.StartsWith("https://")
                ? client.GetByteArrayAsync(url)
                : Task.Run(() => File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url));
        }

        public string url { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone && task.IsFaulted ? task.Exception.InnerException.Message : null; } }
        public byte[] bytes { get { return isDone && !task.IsFaulted ? task.Result : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public AssetBundle assetBundle { get { return bundle ?? (bundle = AssetBundle.LoadFromMemory(bytes)); } }
    }
}
