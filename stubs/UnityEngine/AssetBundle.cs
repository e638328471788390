// Engine stand-in (not Unity): AssetBundle as a zip of its assets (each entry a TextAsset); the manifest
// bundle holds one entry of "name hash" lines, read as the AssetBundleManifest.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>();
        public static AssetBundle LoadFromMemory(byte[] data)
        {
            var b = new AssetBundle();
            using (var zip = new ZipArchive(new MemoryStream(data)))
                foreach (var e in zip.Entries)
                    using (var s = e.Open()) { var m = new MemoryStream(); s.CopyTo(m); b.entries[e.FullName] = m.ToArray(); }
            return b;
        }
        public string[] GetAllAssetNames() { return entries.Keys.ToArray(); }
        string Find(string name)
        {
            return entries.Keys.FirstOrDefault(k => k == name || Path.GetFileNameWithoutExtension(k).Equals(name, StringComparison.OrdinalIgnoreCase) || Path.GetFileName(k).Equals(name, StringComparison.OrdinalIgnoreCase));
        }
        Object Make(string key, Type t)
        {
            if (typeof(AssetBundleManifest).IsAssignableFrom(t)) return new AssetBundleManifest(System.Text.Encoding.UTF8.GetString(entries[key])) { name = key };
            var ta = new TextAsset(entries[key]) { name = Path.GetFileNameWithoutExtension(key) };
            return t.IsInstanceOfType(ta) ? ta : null;
        }
        public T LoadAsset<T>(string name) where T : Object { var k = Find(name); return k == null ? null : Make(k, typeof(T)) as T; }
        public T[] LoadAssetWithSubAssets<T>(string name) where T : Object { var a = LoadAsset<T>(name); return a == null ? new T[0] : new[] { a }; }
        /// <summary>
        /// The asset loads at once and the request comes back already done, whereas in Unity an
        /// async load finishes over later frames.
        /// </summary>
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return new AssetBundleRequest { asset = LoadAsset<T>(name), isDone = true, progress = 1 }; }
        /// <summary>
        /// The argument is ignored and assets already loaded stay usable, unlike Unity, where true
        /// also destroys the objects loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { entries.Clear(); destroyed = true; }
    }

    public class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } }

    public class AssetBundleManifest : Object
    {
        Dictionary<string, Hash128> hashes = new Dictionary<string, Hash128>();
        internal AssetBundleManifest(string lines)
        {
            foreach (var l in lines.Split('\n').Select(x => x.Trim()).Where(x => x.Length > 0))
            {
                var p = l.Split(' ');
                hashes[p[0]] = Hash128.Parse(p.Length > 1 ? p[1] : "");
            }
        }
        public string[] GetAllAssetBundles() { return hashes.Keys.ToArray(); }
        public Hash128 GetAssetBundleHash(string name) { Hash128 h; hashes.TryGetValue(name, out h); return h; }
    }
}
