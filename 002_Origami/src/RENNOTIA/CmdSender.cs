using System.Collections.Generic;

namespace RENNOTIA
{
    /// <summary>
    /// 服务器命令的返回 (由网络部分或调用者填入)
    /// </summary>
    public class CmdSender
    {
        //错误码 0为成功
        public int No;
        //请求是否成功
        public bool IsOK;
        //扩展
        public Dictionary<string, object> Ext;
    }
}
