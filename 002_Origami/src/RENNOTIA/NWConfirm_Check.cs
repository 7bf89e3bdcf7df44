/*
 * A two-button confirm dialog (OK, NO and a close button) kept as one instance in the static I.
 * Callers set the static text and callback fields, then call Show. The first Show loads the
 * window, clones it, gives it its own high-order Canvas and parents it under the network root.
 * Later Shows reapply the text and reactivate the same object. Every button hides the window
 * first, then runs the matching callback once and clears it.
 */
using CG;
using Origami;
using RENNOTIA;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class NWConfirm_Check : SBaseUI
    {
        /// <summary>
        /// Null until the load callback has run, so every Show made while it is null requests the
        /// window again.
        /// </summary>
        public static NWConfirm_Check I;

        public UI_Btn0 _btnNO;
        public UI_Lbl0 _lblNO;
        public UI_Btn0 _btnOK;
        public UI_Lbl0 _lblOK;
        public UI_Btn0 _btnClose;
        public UI_Lbl0 _lblTip;
        public GameObject _bgMask;
        public UI_Con0 _conTitle;

        /// <summary>
        /// Read by SetData on each Show, so they must be set before Show is called.
        /// </summary>
        public static string _tip = string.Empty;
        public static string _okDes = string.Empty;
        public static string _noDes = string.Empty;
        public static Action _acOK;
        public static Action _acNO;

        /// <summary>
        /// Clears the reference only and does not destroy the object, so the next Show loads a
        /// fresh copy.
        /// </summary>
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

            NRes.Load_Window(1970294, delegate (GameObject e)
            {
                // 由资源管理器加载，返回的是Prefab，需要INST克隆
                e = GameObject.Instantiate(e) as GameObject;
                // Its own Canvas together with a GraphicRaycaster lets the window sort and receive
                // clicks independently of its parent's canvas.
                Canvas c = e.AddComponent<Canvas>();
                //设置层级,在NetWorkLock之下
                c.sortingOrder = 12000;
                e.AddComponent<GraphicRaycaster>();
                // Unity appends "(Clone)" to instantiated objects, and this strips it.
                e.name = e.name.Replace("(Clone)", string.Empty);
                I = e.AddComponent<NWConfirm_Check>();
                // 需要检查父类.设置父对象
                NGameObj.AddChild_Pos0(UIRoot.I.Root_Net, e.transform);
                // SetData relies on Awake having already resolved the widgets, which Unity does
                // inside AddComponent when the object is active.
                I.SetData();
                if (!e.activeSelf)
                {
                    e.SetActive(true);
                }
                //防止某些Prefab自带Canvas 设置导致无法改变Sorting
                c.overrideSorting = true;
            });
        }

        //关闭
        public static void Close()
        {
            // Only hides the window. The static text and callbacks stay as they are.
            if (I != null)
            {
                I._g.SetActive(false);
            }
        }

        /// <summary>
        /// Child names are fixed. The button names must match the cases in OnBtnClick.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            _btnNO = new UI_Btn0(_t.Find("_btnNO"));
            _conTitle = new UI_Con0(_t.Find("_conTitle"));
            _btnNO.onClick = OnBtnClick;
            _lblNO = new UI_Lbl0(_t.Find("_btnNO/_lblNO"));

            _btnOK = new UI_Btn0(_t.Find("_btnOK"));
            _btnOK.onClick = OnBtnClick;
            _lblOK = new UI_Lbl0(_t.Find("_btnOK/_lblOK"));

            _btnClose = new UI_Btn0(_t.Find("_btnClose"));
            _btnClose.onClick = OnBtnClick;

            _lblTip = new UI_Lbl0(_t.Find("_lblTip"));
            _conTitle.Active = false;
            _bgMask = _t.Find("bgMask").gameObject;

        }

        public void SetData()
        {
            _lblTip.Text = _tip;
            _lblOK.Text = _okDes;
            _lblNO.Text = _noDes;

            _bgMask.SetActive(true);
            // Moves the window to the end of its parent's children, so it draws over its siblings.
            _t.SetAsLastSibling();
        }

        /// <summary>
        /// The close and NO buttons both run _acNO. Each branch clears only the callback it ran, so
        /// after an OK click _acNO stays set until the next Check overwrites it.
        /// </summary>
        void OnBtnClick(UI_Btn0 btn, UnityEngine.EventSystems.PointerEventData e)
        {
            switch (btn.Name)
            {
                case "_btnClose":
                    {
                        Close();
                        //run fn
                        if (_acNO != null)
                        {
                            _acNO();
                        }
                        _acNO = null;
                    }
                    break;
                case "_btnNO":
                    {
                        Close();
                        //run fn
                        if (_acNO != null)
                        {
                            _acNO();
                        }
                        _acNO = null;
                    }
                    break;
                case "_btnOK":
                    {
                        Close();
                        //run fn
                        if (_acOK != null)
                        {
                            _acOK();
                        }
                        _acOK = null;
                    }
                    break;
            }
        }
    }
}
