// Stand-in for UnityEngine's AssetBundle (the Unity engine is not on this machine): a bundle is a zip of plain asset
// files (layouts, text, pictures, blank assets); LoadAsset reads the entry of that name, in any case as the engine does.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A bundle here is a zip read wholly into memory at load, its entries keyed by file name
    /// without folder.
    /// </summary>
    public class AssetBundle : Object
    {
        internal static readonly List<AssetBundle> _loaded = new List<AssetBundle>();
        static AssetBundle() { FrameDriver.Resetting += _loaded.Clear; }
        internal readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();
        readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        /// <summary>
        /// Opening the same file twice gives a second bundle here, whereas Unity logs an error and
        /// returns null while the first is still loaded.
        /// </summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            var ab = new AssetBundle { name = Path.GetFileName(path) };
            using (ZipArchive zip = ZipFile.OpenRead(path))
            {
                foreach (ZipArchiveEntry e in zip.Entries)
                {
                    using (Stream s = e.Open())
                    using (var ms = new MemoryStream())
                    {
                        s.CopyTo(ms);
                        ab._files[e.Name] = ms.ToArray();
                    }
                }
            }
            _loaded.Add(ab);
            return ab;
        }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name, Type type)
        {
            string key = type.FullName + ":" + name.ToLower();
            if (_assets.TryGetValue(key, out Object o)) return o;
            string file = Resources.Pick(_files.Keys.Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)).ToArray(), type);
            return _assets[key] = file == null ? null : Resources.FromBytes(file, _files[file], type);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in _assets.Values) DestroyImmediate(o);
            }
            _loaded.Remove(this);
            DestroyImmediate(this);
        }
    }
}
