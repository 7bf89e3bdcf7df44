/*
 * Builds a full path under the app's persistent data directory.
 */
using UnityEngine;

namespace RENNOTIA
{
    //全局
    public class GD
    {
        //持久化目录下的路径
        public static string GetPath(string path)
        {
            return Application.persistentDataPath + "/" + path;
        }
    }
}
