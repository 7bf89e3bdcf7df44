/*
 * Builds resource paths. Scene and icon bundle names are lower-cased under fixed folders, and P_AB
 * resolves a bundle to its full file path through NResBase. For example, P_Ico_AB("Hero/A") gives
 * "ico/hero/a.ab" and P_Ico_Name gives "A".
 */
using System.IO;

namespace CG
{
    //资源路径
    public class NResPath
    {
        //场景包
        public static string P_Scene(string name)
        {
            return string.Format("scene/{0}.ab", name.ToLower());
        }

        //资源包文件: 持久化目录(更新下载)优先, 否则StreamingAssets
        public static string P_AB(string path)
        {
            return NResBase.GetFilePath(path);
        }

        //图标包
        public static string P_Ico_AB(string path)
        {
            return string.Format("ico/{0}.ab", path.ToLower());
        }

        //包内图标名
        public static string P_Ico_Name(string path)
        {
            return Path.GetFileNameWithoutExtension(path);
        }

        //Resources下的图标
        public static string P_Ico_Res(string path)
        {
            return "Ico/" + path;
        }

        //Resources下的图片 (去掉扩展名)
        public static string P_Img_Stream(string path)
        {
            // Passing null to ChangeExtension removes the extension, so "img/a.png" becomes
            // "img/a".
            return Path.ChangeExtension(path, null);
        }
    }
}
