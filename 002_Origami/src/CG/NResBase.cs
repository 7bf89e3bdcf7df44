/*
 * Reads data files and keeps track of loaded asset bundles. A relative path resolves to the
 * persistent data directory when the file exists there, otherwise to StreamingAssets. The loaders
 * pass their result to the callback before returning. Bundles are cached in a static dictionary
 * keyed by full file path, and UnloadAll unloads each one together with its loaded objects, then
 * empties the cache.
 */
using System;
using System.IO;
using UnityEngine;

namespace CG
{
    /// <summary>
    /// 读文件: 更新写在持久化目录, 那里的优先, 其次是包里的 StreamingAssets
    /// </summary>
    public class NResBase
    {
        public static void Load_Bytes(string path, Action<byte[]> onEnd)
        {
            // Unlike Load_Text, a missing file throws from File.ReadAllBytes and never reaches
            // onEnd.
            onEnd(File.ReadAllBytes(GetFilePath(path)));
        }
        //文本, 文件不存在时为null
        public static void Load_Text(string path, Action<string> onEnd)
        {
            string p = GetFilePath(path);
            onEnd(File.Exists(p) ? File.ReadAllText(p) : null);
        }
        public static string GetFilePath(string path)
        {
            string p = Application.persistentDataPath + "/" + path;
            return File.Exists(p) ? p : Application.streamingAssetsPath + "/" + path;
        }

        //已加载的资源包 (键: 包文件路径)
        public static Dict<string, AssetBundle> _abs = new Dict<string, AssetBundle>();
        public static AssetBundle GetAB(string path)
        {
            // Returns null for a path that was never loaded, because Dict gives the default for a
            // missing key.
            return _abs[path];
        }
        public static void UnloadAll()
        {
            foreach (AssetBundle ab in _abs.Values)
            {
                ab.Unload(true);
            }
            _abs.Clear();
        }
    }
}
