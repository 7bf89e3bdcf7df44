/*
 * A one-button notice dialog kept as a single instance in the static I. Callers set the static tip
 * text, button label, callback and close-button flag, then call Show, which loads and clones the
 * window under the top UI root the first time and reuses it afterwards. The check button hides the
 * window and runs _acCheck once. The close button only hides it.
 */
using CG;
using Origami;
using RENNOTIA;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class NWConfirm_Tip : SBaseUI
    {
        public static NWConfirm_Tip I;

        public UI_Btn0 _btnCheck;
        public UI_Lbl0 _lblCheck;
        public UI_Btn0 _btnClose;
        public UI_Lbl0 _lblTip;
        public UI_Con0 _conTitle;

        public static string _tip = string.Empty;
        public static string _check = string.Empty;
        /// <summary>
        /// Controls whether the close button is visible on the next SetData.
        /// </summary>
        public static bool _showClose = true;
        public static Action _acCheck;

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

            // No Canvas is added here, so sorting follows the canvas of the Root_Top0 parent.
            NRes.Load_Window(1398218, delegate (GameObject e)
            {
                // 由资源管理器加载，返回的是Prefab，需要INST克隆
                e = GameObject.Instantiate(e) as GameObject;
                e.name = e.name.Replace("(Clone)", string.Empty);
                I = e.AddComponent<NWConfirm_Tip>();
                I.SetData();
                // 需要检查父类.设置父对象
                NGameObj.AddChild_Pos0(UIRoot.I.Root_Top0, e.transform);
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

            _btnCheck = new UI_Btn0(_t.Find("_btnCheck"));
            _conTitle = new UI_Con0(_t.Find("_conTitle"));
            _btnCheck.onClick = OnBtnClick;
            _lblCheck = new UI_Lbl0(_t.Find("_btnCheck/_lblCheck"));

            _btnClose = new UI_Btn0(_t.Find("_btnClose"));
            _btnClose.onClick = OnBtnClick;

            _lblTip = new UI_Lbl0(_t.Find("_lblTip"));
            _conTitle.Active = false;
        }

        public void SetData()
        {
            _lblTip.Text = _tip;
            _lblCheck.Text = _check;
            // When the close button is hidden, the check button is the only way to dismiss the
            // window.
            _btnClose.Active = _showClose;
        }

        void OnBtnClick(UI_Btn0 btn, UnityEngine.EventSystems.PointerEventData e)
        {
            switch (btn.Name)
            {
                case "_btnClose":
                    {
                        // Does not run or clear _acCheck. The callback stays set until the next
                        // Tip call overwrites it.
                        Close();
                    }
                    break;
                case "_btnCheck":
                    {
                        Close();
                        //run fn
                        if (_acCheck != null)
                        {
                            _acCheck();
                        }
                        _acCheck = null;
                    }
                    break;
            }
        }
    }
}
