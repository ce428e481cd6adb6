// Stand-in for Unity's AssetBundle: a bundle file holds one asset in the same form as the Resources file of its kind.
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public Object mainAsset { get; private set; }

        public static AssetBundle LoadFromFile(string path)
        {
            return File.Exists(path) ? new AssetBundle { mainAsset = Resources.LoadFile(path, typeof(Object)) } : null;
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return new AssetBundle { mainAsset = new TextAsset(binary) };
        }

        /// <summary>Frees the bundle; objects already loaded from it stay.</summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
