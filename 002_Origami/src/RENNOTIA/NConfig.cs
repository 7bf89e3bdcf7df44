/*
 * Static settings: resource-source switches, the program version and the update server address.
 */
using Origami.Collections;
using UnityEngine;

namespace RENNOTIA
{
    //配置
    public class NConfig
    {
        //资源来源 0:Resources 1:AssetBundle
        public static int AB_UI;
        public static int AB_Ico;
        public static int AB_Unit;
        public static int AB_Effect;
        //程序版本 (verID.txt)
        public static CsVer _ver;

        //更新服务器地址: 自定义链接 (持久化目录 com/config.db) 优先, 否则包里的设置
        public static string ServerUrl
        {
            get
            {
                string url = OConfig.Create(GD.GetPath("com/config.db")).GetString("ServerUrl");
                // A null result is not equal to string.Empty, so only an empty string falls back
                // to the packaged config.txt.
                if (url == string.Empty)
                {
                    url = OConfig.Create(Application.streamingAssetsPath + "/config.txt").GetString("ServerUrl");
                }
                return url;
            }
        }
    }
}
