/*
 * Loads an asset bundle file once and registers it in NResBase's cache under its resolved path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CG
{
    //加载资源包
    public class NRes_LoadAB
    {
        //加载资源包(已加载的不再加载), 返回本次加载的包路径; 包不存在时不回调
        public static List<string> Load_G(string path, Action onEnd)
        {
            List<string> ls = new List<string>();
            string p = NResPath.P_AB(path);
            // For a bundle that is already cached, loading is skipped, onEnd still runs and the
            // returned list is empty.
            if (NResBase.GetAB(p) == null)
            {
                AssetBundle ab = AssetBundle.LoadFromFile(p);
                if (ab == null)
                {
                    // A bundle that fails to load is not cached, and onEnd is not called.
                    return ls;
                }
                NResBase._abs[p] = ab;
                ls.Add(p);
            }
            if (onEnd != null)
            {
                onEnd();
            }
            return ls;
        }
    }
}
