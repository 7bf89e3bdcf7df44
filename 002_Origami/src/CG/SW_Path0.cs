/*
 * Maps numeric window ids to window data and builds prefab paths from window names. Because the
 * table is a Dict, GetWindowData returns null for an unknown id. GetPrefabPath prefixes "UI/", so
 * "NWMsg_Mini" gives "UI/NWMsg_Mini".
 */
using System.Collections.Generic;

namespace CG
{
    //窗口表, 界面资源路径
    public class SW_Path0
    {
        static Dict<int, SWData> _windows = new Dict<int, SWData>
        {
            { 1388460, new SWData("NWUpdateCheck") },
            { 1689143, new SWData("NWUpdateSelect") },
            { 1415909, new SWData("NWUpdateStart") },
            { 696936, new SWData("NWLogin_Bg") },
            { 1970294, new SWData("NWConfirm_Check") },
            { 1398218, new SWData("NWConfirm_Tip") },
            { 685692, new SWData("NWMsg_Mini") },
        };
        //Item名 -> Resources下的目录
        public static Dictionary<string, string> _prefabPaths = new Dictionary<string, string>();

        public static SWData GetWindowData(int id)
        {
            return _windows[id];
        }

        public static string GetPrefabPath(string name)
        {
            return "UI/" + name;
        }
    }
}
