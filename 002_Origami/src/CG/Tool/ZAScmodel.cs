namespace CG.Tool
{
    /// <summary>
    /// 数据表的还原步骤. 按项目要求不写解码, 随包的表本身未加密, 原样交回
    /// </summary>
    public class ZAScmodel
    {
        public static byte[] Log3(byte[] b)
        {
            return b;
        }
    }
}
