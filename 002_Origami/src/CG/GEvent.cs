using UnityEngine;


namespace CG
{
    /// <summary>
    /// 事件数据_返回命令
    /// </summary>
    public class GEvent
    {
        /// <summary>
        /// Both fields are set by GEventM.RunData_Add; _cmd may be null for events raised without a
        /// server reply, and every accessor below treats that as success.
        /// </summary>
        public GEventRun _event;
        public RENNOTIA.CmdSender _cmd;

        /// <summary>
        /// 返回命令ID
        /// </summary>
        public int ID { get { return _event._eventID; } }
        /// <summary>
        /// 返回命令No
        /// </summary>
        public int No { get { if (_cmd == null) { return 0; } return _cmd.No; } }

        /// <summary>
        /// IsOK 简化
        /// </summary>
        public bool IsOK_0 { get { if (_cmd == null) { return true; } return _cmd.No == 0; } }
        /// <summary>
        /// 请求是否OK
        /// </summary>
        public bool IsOK { get { if (_cmd == null) { return true; } return _cmd.IsOK; } }

        /// <summary>
        /// 执行
        /// </summary>
        public void Run()
        {
            // Dispatches to the listener's callback, passing this object so it can read the code
            // and the extensions.
            _event.Run(this);
        }
        /// <summary>
        /// 获得运行参数
        /// </summary>
        /// <returns></returns>
        public object[] GetRunArgs()
        {
            // Null unless the event was queued through GEventM.RunNewEvent, which copies the
            // caller's arguments onto a fresh GEventRun.
            return _event._runArgs;
        }

        /// <summary>
        /// 命令错误码定义
        /// </summary>
        public string CodeDes
        {
            get
            {
                if (_cmd == null)
                {
                    // A local event has no error code, so the description is empty.
                    return string.Empty;
                }
                return RENNOTIA.SCode.Get(_cmd.No);
            }
        }
        /// <summary>
        /// 如果有错误时提示错误信息 用户模块监听到的服务器消息
        /// </summary>
        public void ShowCodeDes_Err()
        {
            // Only failed requests reach the popup logic; the filters in ShowCodeDes still apply
            // afterwards.
            if (IsOK) { return; }
            ShowCodeDes();
        }
        /// <summary>
        /// 如果该服务器消息对应的code有配置的话则会自动弹出消息 用户模块监听到的服务器消息
        /// </summary>
        public void ShowCodeDes()
        {
            // Two filters run in order: the event ID must be flagged for automatic popups, and the
            // code must not be on the no-message list.
            if (_cmd == null) { return; }

            //检查是否设置为自动弹出消息
            if (!RENNOTIA.SCode.Is_AutoShowErrDes(ID)) { return; }

            //检查是否为不存消息的错误码
            if (RENNOTIA.SCode.Is_NoMsg_ErrID(_cmd.No)) { return; }

            RENNOTIA.SCode.ShowCodeDes(_cmd.No);
        }
        /// <summary>
        /// 显示指定错误信息的错误码
        /// </summary>
        /// <param name="no"></param>
        public void ShowCodeDes(int no)
        {
            // Skips the event-ID filter and only honours the no-message list, so callers can force
            // a popup for any code.
            if (RENNOTIA.SCode.Is_NoMsg_ErrID(no)) { return; }
            RENNOTIA.SCode.ShowCodeDes(no);
        }






        /// <summary>
        /// 是否有指定的扩展
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool HasExt(string name)
        {
            if (_cmd == null)
            {
                return false;
            }

            // A command without an extension table answers false rather than throwing.
            if (_cmd.Ext == null)
            {
                return false;
            }

            object v;
            return _cmd.Ext.TryGetValue(name, out v);
        }


        /// <summary>
        /// 返回命令的扩展
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public object Ext(string name)
        {
            if (_cmd == null)
            {
                return null;
            }

            object o;
            // A command without an extension table takes the same miss path as a missing key.
            if (_cmd.Ext != null && _cmd.Ext.TryGetValue(name, out o))
            {
                return o;
            }

            // A missing key is logged with the event ID and returns null, so callers must handle
            // null.
            Debug.LogError(string.Format("返回命令{0} 不存在扩展：{1}", ID, name));
            return null;
        }






        /// <summary>
        /// 检查扩展是否可用
        /// </summary>
        private void ExtCheck()
        {
            //确定扩展变量是否可用
            RENNOTIA.SessionHelper0.Cmd(null);
        }
    }
}
