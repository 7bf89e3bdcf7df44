namespace RENNOTIA
{
    /// <summary>
    /// 数据文件的相对路径 (先找持久化目录, 再找 StreamingAssets)
    /// </summary>
    public class NPath
    {
        //文本表
        public static string GetTxtPath_public()
        {
            return "txt/public.bytes";
        }
    }
}
