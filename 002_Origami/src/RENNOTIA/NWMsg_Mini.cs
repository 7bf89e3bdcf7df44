/*
 * A short toast message, shown as a single instance under the tip root. Callers set _tip and call
 * Show. SetData restarts a scale tween on _conAni, and the end-of-tween hook added in Awake hides
 * the window, so each message closes itself once its animation finishes.
 */
using CG;
using Origami;
using RENNOTIA;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class NWMsg_Mini : SBaseUI
    {
        public static NWMsg_Mini I;
        public UI_Con0 _conAni;
        public UI_Lbl0 _lblTip;

        public static string _tip = string.Empty;

        /// <summary>
        /// Taken from _conAni, which must carry a TweenScale component.
        /// </summary>
        private TweenScale _aniScale;

        public static void Dispose()
        {
            I = null;
        }

        public static void Show()
        {
            if (I != null)
            {
                I.SetData();
                I._g.SetActive(true);
                return;
            }

            NRes.Load_Window(685692, delegate (GameObject e)
            {
                // 由资源管理器加载，返回的是Prefab，需要INST克隆
                e = GameObject.Instantiate(e) as GameObject;
                e.name = e.name.Replace("(Clone)", string.Empty);
                I = e.AddComponent<NWMsg_Mini>();
                I.SetData();
                // 需要检查父类.设置父对象
                NGameObj.AddChild_Pos0(UIRoot.I.Root_Tip, e.transform);
                if (!e.activeSelf)
                {
                    e.SetActive(true);
                }
            });
        }

        //关闭
        public static void Close()
        {
            if (I != null)
            {
                I._g.SetActive(false);
            }
        }

        public override void Awake()
        {
            base.Awake();
            _conAni = new UI_Con0(_t.Find("_conAni"));
            _lblTip = new UI_Lbl0(_t.Find("_conAni/_lblTip"));

            _aniScale = _conAni.GetComponent<TweenScale>();
            // Registered once, so every completed play hides the window.
            _aniScale.AddOnTweenEnd(delegate ()
            {
                Close();
            });
        }

        public void SetData()
        {
            _lblTip.Text = _tip;
            // Reset before Play restarts the tween from the beginning, even if a previous message
            // is still animating.
            _aniScale.Reset(true);
            _aniScale.Play(true);
        }

    }
}
