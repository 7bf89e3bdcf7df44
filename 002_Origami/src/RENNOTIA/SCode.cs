/*
 * Looks up error-code texts and flags from a key:value file in StreamingAssets, which is loaded
 * once on first use and then kept. Get returns the description for a code. The two flag checks
 * split a comma list and test whether the number, as text, is in it. ShowCodeDes shows the
 * description in a confirm message.
 */
using Origami.Collections;
using Origami.IO;
using UnityEngine;

namespace RENNOTIA
{
    /// <summary>
    /// 错误码: 描述和标记来自 StreamingAssets/SCode.txt
    /// 每行 key:value, 错误码:描述, autoShow:自动弹出的事件ID, noMsg:不弹消息的错误码
    /// </summary>
    public class SCode
    {
        private static OConfig _data;
        private static OConfig Data
        {
            get
            {
                if (_data == null)
                {
                    _data = new OConfig();
                    _data.LoadByData(OTextFile.ReadToEnd(Application.streamingAssetsPath + "/SCode.txt"), "\n", ":");
                }
                return _data;
            }
        }

        public static string Get(int no)
        {
            return Data.GetString(no.ToString());
        }

        public static bool Is_AutoShowErrDes(int eventID)
        {
            return Data.GetListString("autoShow", ",").Contains(eventID.ToString());
        }

        public static bool Is_NoMsg_ErrID(int no)
        {
            return Data.GetListString("noMsg", ",").Contains(no.ToString());
        }

        public static void ShowCodeDes(int no)
        {
            OManager0.Confirm.Msg(Get(no));
        }
    }
}
