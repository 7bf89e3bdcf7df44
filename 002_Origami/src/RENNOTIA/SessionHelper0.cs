namespace RENNOTIA
{
    /// <summary>
    /// 会话: 发命令的网络部分不在本代码中
    /// </summary>
    public class SessionHelper0
    {
        public static void Cmd(CmdSender c)
        {
        }
    }
}
