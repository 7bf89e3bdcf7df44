/*
 * Static helpers for the shared UI. Confirm fills the static fields of the tip, check and message
 * windows and then shows them. Text looks up localized strings in OText.DictStringData, logging an
 * error and returning an empty string when a key is missing. AniCurve holds shared tween curves.
 */
using Origami;
using System;
using UnityEngine;

namespace RENNOTIA
{
    public class OManager0
    {
        public class Confirm
        {
            public static void Tip(string tip, Action acCheck = null, bool isShowClose = true)
            {
                string checkStr = /*确认*/OManager0.Text.GetByKey("zzj@56");

                Tip(tip, checkStr, acCheck, isShowClose);
            }

            public static void Tip(string tip, string checkDes, Action acCheck = null, bool isShowClose = true)
            {
                NWConfirm_Tip._tip = tip;
                NWConfirm_Tip._check = checkDes;
                NWConfirm_Tip._acCheck = acCheck;
                NWConfirm_Tip._showClose = isShowClose;
                NWConfirm_Tip.Show();
            }

            /// <summary>
            /// Every other Check overload ends up here.
            /// </summary>
            public static void Check(string tip, string okDes, string noDes, Action acOK = null, Action acNO = null)
            {
                NWConfirm_Check._tip = tip;
                NWConfirm_Check._acOK = acOK;
                NWConfirm_Check._acNO = acNO;
                NWConfirm_Check._okDes = okDes;
                NWConfirm_Check._noDes = noDes;
                NWConfirm_Check.Show();
            }

            /// <summary>
            /// The NO label comes from a text key.
            /// </summary>
            public static void Check(string tip, string okDes, Action acOK = null, Action acNO = null)
            {
                /*退出*/
                Check(tip, okDes, OManager0.Text.GetByKey("zzj@74"), acOK, acNO);
            }

            public static void Check(string tip, Action acOK = null, Action acNO = null)
            {
                /*确认*/
                Check(tip, OManager0.Text.GetByKey("zzj@56"), acOK, acNO);
            }

            public static void MsgByKey(string key, params object[] args)
            {
                // Formatting happens only when args are given, so text containing "{0}" is shown
                // literally when no args are passed.
                if (args.Length == 0)
                {
                    Msg(OManager0.Text.GetByKey(key));
                }
                else
                {
                    Msg(OManager0.Text.GetByKey_Format(key, args));
                }
            }

            public static void Msg(string msg)
            {
                NWMsg_Mini._tip = msg;
                NWMsg_Mini.Show();
            }
        }

        public class Text
        {
            /// <summary>
            /// A missing key makes the windows show a blank label rather than fail.
            /// </summary>
            public static string GetByKey(string key)
            {
                if (OText.DictStringData.ContainsKey(key))
                {
                    return OText.DictStringData[key];
                }
                else
                {
                    Debug.LogError(string.Format("ID为 {0} 的文本不存在", key));
                    return string.Empty;
                }
            }

            public static string GetByKey_Format(string key, params object[] args)
            {
                if (OText.DictStringData.ContainsKey(key))
                {
                    // string.Format throws FormatException when the text refers to an index beyond
                    // args, for example "{1}" with one argument.
                    return string.Format(OText.DictStringData[key], args);
                }
                else
                {
                    Debug.LogError(string.Format("ID为 {0} 的文本不存在", key));
                    return string.Empty;
                }
            }
        }

        public class AniCurve
        {
            /// <summary>
            /// Keyframe arguments are time, value, in-tangent and out-tangent. Type0 rises from 0
            /// to 1 with slope 1 at both ends. Type1 starts with slope 2 and eases to slope 0 at
            /// the end, and is the curve the button press tween uses.
            /// </summary>
            public static AnimationCurve Type0 = new AnimationCurve(new Keyframe(0, 0, 0.0f, 1.0f), new Keyframe(1.0f, 1.0f, 1.0f, 0.0f));
            public static AnimationCurve Type1 = new AnimationCurve(new Keyframe(0, 0, 2.0f, 2.0f), new Keyframe(1.0f, 1.0f, 0.0f, 0.0f));
        }
    }
}
