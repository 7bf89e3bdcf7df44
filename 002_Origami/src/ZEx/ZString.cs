namespace ZEx
{
    //字符串扩展
    public class ZString
    {
        //取 [start, end) 之间的字符
        public static string Substring(string str, int start, int end)
        {
            return str.Substring(start, end - start);
        }
    }
}
