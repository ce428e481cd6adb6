// Stand-in for Unity's Resources and its asset kinds: a path without extension under Resources/ gives a TextAsset
// (.json, .txt, .bytes), a view (.prefab, see ViewLoader), a blank Texture2D or Sprite (.png, .jpg), a blank
// AudioClip (.wav, .mp3, .ogg) or another asset holder; a path with no file gives null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public override string ToString() { return text; }
    }

    public partial class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
    }

    public partial class Texture2D : Texture
    {
        public Texture2D() { }
        /// <summary>
        /// Only checks that data is not null and returns true; the image is not decoded, so width
        /// and height stay as set, whereas Unity decodes PNG or JPG bytes into the texture and
        /// resizes it.
        /// </summary>
        public bool LoadImage(byte[] data) { return data != null; }
    }

    public partial class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name };
        }
    }

    public partial class AudioClip : Object
    {
        /// <summary>
        /// The length here is a settable value that starts at one second; in Unity it is read-only
        /// and comes from the clip's audio data.
        /// </summary>
        public float length { get; set; } = 1f;
    }

    public partial class Material : Object
    {
        public Material() { }
        /// <summary>
        /// Copies only the name and colour; a Unity Material copied this way also takes the
        /// source's shader and all of its properties.
        /// </summary>
        public Material(Material source) { name = source.name; color = source.color; }
        public Color color = Color.white;
    }

    public struct LayerMask
    {
        internal static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        int mask;
        public int value { get { return mask; } set { mask = value; } }
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int v) { return new LayerMask { mask = v }; }
        /// <summary>Layers are known by name and numbered on first use.</summary>
        public static int NameToLayer(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            // A name not yet known is added to the list and given the next free number, and
            // GetMask uses that number too; Unity's NameToLayer returns -1 for a layer that is not
            // defined.
            int i = names.IndexOf(name);
            if (i >= 0) return i;
            names.Add(name);
            return names.Count - 1;
        }
        public static int GetMask(params string[] layerNames) { return layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n)); }
    }

    public static partial class EngineHost
    {
        /// <summary>Gives a layer its number, as the project's layer settings do (before the layer's first use).</summary>
        public static void DefineLayer(int layer, string name)
        {
            while (LayerMask.names.Count <= layer) LayerMask.names.Add("");
            LayerMask.names[layer] = name;
        }
    }

    public static partial class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void ClearCache() { cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string full = Path.Combine(EngineHost.ProjectRoot, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(full);
            foreach (string file in Directory.GetFiles(dir, name + ".*").OrderBy(f => f))
            {
                if (Path.GetFileNameWithoutExtension(file) != name) continue;
                string key = file + "|" + type.Name;
                if (cache.TryGetValue(key, out Object cached) && cached) return cached;
                Object asset = LoadFile(file, File.ReadAllBytes(file), type);
                if (asset == null || !type.IsInstanceOfType(asset)) continue;
                asset.name = name;
                cache[key] = asset;
                return asset;
            }
            return null;
        }

        /// <summary>Turns one asset file's bytes into the asset of its kind (also used for asset bundles).</summary>
        internal static Object LoadFile(string file, byte[] data, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            switch (ext)
            {
                case ".prefab": return ViewLoader.Load(System.Text.Encoding.UTF8.GetString(data));
                case ".png": case ".jpg":
                    var tex = new Texture2D { name = Path.GetFileNameWithoutExtension(file) };
                    if (type == typeof(Sprite)) return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    return tex;
                case ".wav": case ".mp3": case ".ogg": return new AudioClip();
                case ".mat": return new Material();
                case ".json": case ".txt": case ".bytes": case ".xml": case ".csv": return new TextAsset(data);
            }
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Object) && type.GetConstructor(Type.EmptyTypes) != null)
                return (Object)Activator.CreateInstance(type);
            return new TextAsset(data);
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest();
            int readyFrame = Time.frameCount + 1;
            request.doneWhen = () => Time.frameCount >= readyFrame;
            request.onDone = () => request.loaded = Load(path, type);
            return request;
        }

        public static void UnloadAsset(Object asset)
        {
            if (asset is GameObject || asset is Component)
                throw new ArgumentException("UnloadAsset may only be used on individual assets and can not be used on GameObject's / Components or AssetBundles");
            // Only drops the asset from this loader's cache so the next Load builds a new one; the
            // object itself is not destroyed, whereas Unity unloads the asset from memory.
            foreach (var kv in cache.Where(kv => kv.Value == (object)asset).ToList()) cache.Remove(kv.Key);
        }
    }
}
