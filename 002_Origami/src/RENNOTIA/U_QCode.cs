/*
 * Thin wrappers around Unity UI objects. UI_Base0 holds a GameObject and its Transform and
 * forwards position, hierarchy and child-activation calls to them. UI_Btn0 routes the click and
 * press components into onClick and onPress delegates and adds a press-scale tween and a click
 * sound. UI_Bar0 wraps an OSlider and can animate its value with a TweenCustom. Each subclass
 * constructor runs Init before InitCom, because InitCom reads components from _g.
 */
using CG;
using Origami;
using OGUI = Origami.OGUI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    #region UI统一增删改管理类
    /// <summary>
    /// The object must carry an OSlider component. The TweenCustom is optional.
    /// </summary>
    public class UI_Bar0 : UI_Base0
    {
        public RectTransform _rt;
        OSlider _bar;
        public TweenCustom _ani;

        public UI_Bar0(Transform t)
        {
            Init(t);
            InitCom();
        }

        public UI_Bar0(GameObject g)
        {
            Init(g);
            InitCom();
        }

        protected void InitCom()
        {
            _rt = _g.GetComponent<RectTransform>();
            _bar = _g.GetComponent<OSlider>();
            // May be null here. HasTween adds a tween on demand.
            _ani = _g.GetComponent<TweenCustom>();
            
        }

        #region op

        /// <summary>
        /// Maps straight to the slider's interactable flag.
        /// </summary>
        public bool CanDrag
        {
            get
            {
                return _bar.interactable;
            }

            set
            {
                _bar.interactable = value;
            }
        }

        public float MinValue
        {
            set
            {
                _bar.minValue = value;
            }
            get
            {
                return _bar.minValue;
            }
        }
        public float MaxValue
        {
            set
            {
                _bar.maxValue = value;
            }
            get
            {
                return _bar.maxValue;
            }
        }
        public float Value
        {
            set
            {
                _bar.value = value;
            }
            get
            {
                return _bar.value;
            }
        }

        /// <summary>
        /// Animates from the current Value to v over the tween's existing duration (0.3 s when
        /// HasTween created it). Clearing the end hooks first stops callbacks from earlier plays
        /// firing again, and Reset then Play restarts the tween even mid-run.
        /// </summary>
        public void PlayTo(float v,Action onFn = null)
        {
            if (!HasTween)
            {
                HasTween = true;
            }
            _ani._from = Value;
            _ani._to = v;
            _ani.ClearOnTweenEnd();
            _ani.AddOnTweenEnd(onFn);
            _ani.Reset(true);
            _ani.Play(true);
        }

        public void PlayTo(float v, float time, Action onFn = null)
        {
            if (!HasTween)
            {
                HasTween = true;
            }
            // The duration stays set for later PlayTo calls without a time. For example, after
            // PlayTo(1, 2f), a plain PlayTo(0) also takes 2 s.
            _ani._duration = time;
            _ani._from = Value;
            _ani._to = v;
            _ani.ClearOnTweenEnd();
            _ani.AddOnTweenEnd(onFn);
            _ani.Reset(true);
            _ani.Play(true);
        }

        /// <summary>
        /// Only true has an effect. When a TweenCustom was created here, UpadateTween is hooked so
        /// each tween step writes into Value. A TweenCustom that was already on the object gets no
        /// such hook from this code.
        /// </summary>
        public bool HasTween
        {
            set
            {
                if (value == true)
                {
                    if (_ani == null)
                    {
                        _ani = _rt.GetComponent<TweenCustom>();
                        if (_ani == null)
                        {
                            _ani = _rt.gameObject.AddComponent<TweenCustom>();
                            _ani._duration = 0.3f;
                            _ani.AddRunAction(UpadateTween);
                            _ani._playStyle = TweenBase.PlayStyle.Once;
                            _ani._animationCurve = new AnimationCurve(new Keyframe(0, 0, 2.0f, 2.0f), new Keyframe(1.0f, 1.0f, 0.0f, 0.0f));
                        }
                    }
                }
            }
            get
            {
                return _ani != null;
            }
        }

        private void UpadateTween(float value)
        {
            Value = value;
        }

        /// <summary>
        /// The setter assigns the slider's action set rather than appending to it.
        /// </summary>
        public OActions<float> OnValueChange
        {
            set
            {
                _bar.OnValueChanged = value;
            }
            get
            {
                return _bar.OnValueChanged;
            }
        }
        #endregion
    }

    /// <summary>
    /// _g and _t always point at the same object once either Init overload has run, and every
    /// member below dereferences them.
    /// </summary>
    public class UI_Base0
    {
        public GameObject _g;
        public Transform _t;

        public UI_Base0() { }

        #region Init

        protected virtual void Init(Transform t)
        {
            _t = t;
            _g = _t.gameObject;
        }

        protected virtual void Init(GameObject g)
        {
            _g = g;
            _t = _g.transform;
        }

        #endregion
        #region Profile

        public Vector3 Position
        {
            set { _t.position = value; }
            get { return _t.position; }
        }

        public Vector3 LocalPosition
        {
            set { _t.localPosition = value; }
            get { return _t.localPosition; }
        }
        public Vector3 LocalScale
        {
            set { _t.localScale = value; }
            get { return _t.localScale; }
        }

        /// <summary>
        /// 有效
        /// </summary>
        public bool Active
        {
            // Uses activeSelf, so this reads true even when a parent is inactive.
            set { _g.SetActive(value); }
            get { return _g.activeSelf; }
        }
        #endregion
        #region Api
        /// <summary>
        /// 查找UI挂点
        /// </summary>
        /// <param name="path">路径,象 结构一样</param>
        /// <returns></returns>
        public Transform Find(string path)
        {
            // The path is relative to _t and uses '/' between levels, as Unity's Transform.Find
            // does. It returns null when nothing matches.
            return _t.Find(path);
        }

        /// <summary>
        /// 查找 UITransform _t 的组件
        /// </summary>
        public T GetComponent<T>()
        {
            return _t.GetComponent<T>();
        }

        /// <summary>
        /// 查找UITransfrom  _t 的组件
        /// </summary>
        public T[] GetComponents<T>()
        {
            return _t.GetComponents<T>();
        }

        /// <summary>
        /// 查询孩子节点的组件
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return _t.GetComponentsInChildren<T>();
        }

        /// <summary>
        /// 增加组件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T AddComponent<T>() where T : MonoBehaviour
        {
            // Restricted to MonoBehaviour types.
            return _g.AddComponent<T>();
        }

        //===============================

        public int ChildCount
        {
            get
            {
                return _t.childCount;
            }
        }

        public Transform GetChild(int index)
        {
            return _t.GetChild(index);
        }

        public string Name
        {
            get
            {
                return _t.name;
            }
        }

        public Transform Parent
        {
            get
            {
                return _t.parent;
            }
        }

        //========================

        public void SetParent(Transform p)
        {
            _t.SetParent(p);
        }

        public void SetParent(UI_Base0 p)
        {
            _t.SetParent(p._t);
        }

        public void SetParent(Transform p, bool worldPosionStay)
        {
            _t.SetParent(p, worldPosionStay);
        }
        public void SetParent(UI_Base0 p, bool worldPosionStay)
        {
            _t.SetParent(p._t, worldPosionStay);
        }

        public void SetParent_Reset(Transform p)
        {
            // With worldPositionStays false, the local values are kept. Position and scale are
            // then reset to zero and one, and rotation is left untouched.
            SetParent(p, false);
            _t.localPosition = Vector3.zero;
            _t.localScale = Vector3.one;
        }

        public void SetParent_Reset(UI_Base0 p)
        {
            SetParent(p, false);
            _t.localPosition = Vector3.zero;
            _t.localScale = Vector3.one;
        }

        public void SetAsFirstSibling()
        {
            _t.SetAsFirstSibling();
        }

        public void SetAsLastSibling()
        {
            _t.SetAsLastSibling();
        }

        public void SetSiblingIndex(int index)
        {
            _t.SetSiblingIndex(index);
        }

        public int GetSiblingIndex()
        {
            return _t.GetSiblingIndex();
        }

        //============== StateHandle

        /// <summary>
        /// 激活列表中的节点,其它的设置为关闭
        /// </summary>
        public void SetActivesInChildren(List<string> names)
        {
            // The dictionary serves only as a set, and skipping repeats keeps Add from throwing.
            // Only direct children are affected. For example, names [a, a, c] with children a, b,
            // c leaves a and c on and b off. An empty list turns every child off.
            GameObject c = null;
            Dictionary<string, bool> ds = new Dictionary<string, bool>();
            for (int i = 0; i < names.Count; i++)
            {
                if (ds.ContainsKey(names[i]))
                {
                    continue;
                }
                ds.Add(names[i], false);
            }
            for (int i = 0; i < _t.childCount; i++)
            {
                c = _t.GetChild(i).gameObject;
                c.SetActive(ds.ContainsKey(c.name));
            }
        }

        public void SetActivesInChildren(params string[] names)
        {
            // Same rule. Calling with no names turns every child off.
            GameObject c = null;
            Dictionary<string, bool> ds = new Dictionary<string, bool>();
            for (int i = 0; i < names.Length; i++)
            {
                if (ds.ContainsKey(names[i]))
                {
                    continue;
                }
                ds.Add(names[i], false);
            }
            for (int i = 0; i < _t.childCount; i++)
            {
                c = _t.GetChild(i).gameObject;
                c.SetActive(ds.ContainsKey(c.name));
            }
        }

        public void SetActivesInChildren(int num)
        {
            GameObject c = null;
            // The first num children in sibling order are turned on. A num of 0 or less turns all
            // of them off, and num ≥ childCount turns all of them on.
            for (int i = 0; i < _t.childCount; i++)
            {
                c = _t.GetChild(i).gameObject;
                c.SetActive(i < num);
            }
        }

        /// <summary>
        /// 激活列表中的一个节点,其它的节点设置为关闭
        /// </summary>
        /// <param name="name"></param>
        public void SetActiveInChildren(string name)
        {
            // Every direct child with that name is turned on, so duplicate names all stay active.
            GameObject c = null;
            for (int i = 0; i < _t.childCount; i++)
            {
                c = _t.GetChild(i).gameObject;
                c.SetActive(c.name == name);
            }
        }

        public void SetActiveInChildren(int index)
        {
            // An index outside 0..childCount-1 turns every child off.
            GameObject c = null;
            for (int i = 0; i < _t.childCount; i++)
            {
                c = _t.GetChild(i).gameObject;
                c.SetActive(i == index);
            }
        }

        public void SetActiveInChildren(Transform t)
        {
            SetActiveInChildren(t.gameObject);
        }
        public void SetActiveInChildren(GameObject g)
        {
            // Compares by reference, so a GameObject that is not a direct child leaves every child
            // off.
            GameObject c = null;
            for (int i = 0; i < _t.childCount; i++)
            {
                c = _t.GetChild(i).gameObject;
                c.SetActive(c == g);
            }
        }

        public void SetActiveInChildren(UI_Base0 con)
        {
            SetActiveInChildren(con._g);
        }
        #endregion
    }

    /// <summary>
    /// The object must already carry an OEventClick. An OEventPress is added when missing.
    /// </summary>
    public class UI_Btn0 : UI_Base0
    {
        RectTransform _rt;
        public OGUI.OEventClick _btn;
        public OGUI.OEventPress _press;

        public System.Action<UI_Btn0, UnityEngine.EventSystems.PointerEventData, bool> onPress;
        public System.Action<UI_Btn0, UnityEngine.EventSystems.PointerEventData> onClick;
        public System.Action<UI_Btn0, UnityEngine.EventSystems.PointerEventData> onDrag;

        public int _ID;
        public int _num;

        TweenScale _ani;

        public UI_Btn0(Transform t)
        {
            Init(t);
            InitCom();
        }

        public UI_Btn0(Transform t, string path)
        {
            // The path is resolved relative to t before wrapping.
            t = t.Find(path);
            Init(t);
            InitCom();
        }

        public UI_Btn0(GameObject g)
        {
            Init(g);
            InitCom();
        }

        public void InitCom()
        {
            _rt = _g.GetComponent<RectTransform>();
            _btn = _g.GetComponent<OGUI.OEventClick>();
            _press = _g.GetComponent<OGUI.OEventPress>();
            if (_press == null)
            {
                _press = _g.AddComponent<OGUI.OEventPress>();
            }

            // HasTween below takes a TweenScale already on the object and hooks the press to it.
            _ani = null;

            // Both event components are cleared before this wrapper's handlers are added.
            _btn.Clear();
            _press.Clear();
            _btn.OnClickEvent.Add(RunOnClick);
            _press.OnPressEvent.Add(RunOnPress);
            HasTween = true;
        }

        /// <summary>
        /// When true, a click plays "btn_click" after onClick runs.
        /// </summary>
        public bool HasClickSound = true; //按下会作音效

        #region Pro

        /// <summary>
        /// Toggles only the click component. _press keeps raising press events and the press tween.
        /// </summary>
        public bool Enable
        {
            set
            {
                _btn.enabled = value;
            }
            get
            {
                return _btn.enabled;
            }
        }

        /// <summary>
        /// false unhooks OnBtnPress and forgets _ani but leaves the TweenScale component on the
        /// object. true reuses an existing TweenScale with its own settings, or creates one scaling
        /// 1 to 0.93 over 0.05 s. The _ani null check keeps repeated true from hooking OnBtnPress
        /// twice.
        /// </summary>
        public bool HasTween
        {
            set
            {
                if (value == false)
                {
                    if (_ani != null)
                    {
                        _press.OnPressEvent.Remove(OnBtnPress);
                        _ani = null;
                    }
                }
                else
                {
                    if (_ani == null)
                    {
                        _ani = _rt.GetComponent<TweenScale>();
                        if (_ani == null)
                        {
                            _ani = _rt.gameObject.AddComponent<TweenScale>();
                            _ani._duration = 0.05f;
                            _ani._from = Vector3.one;
                            _ani._to = Vector3.one * 0.93f;
                            _ani._playStyle = TweenBase.PlayStyle.Once;
                            _ani._animationCurve = OManager0.AniCurve.Type1;
                        }
                        _press.OnPressEvent.Add(OnBtnPress);
                    }
                }

            }
            get
            {
                return _ani != null;
            }
        }

        public void ResetTween(bool forward)
        {
            if (_ani != null)
            {
                _ani.Reset(forward);
            }
        }
        #endregion

        #region Act
        /// <summary>
        /// Press calls Play(true) and release calls Play(false).
        /// </summary>
        private void OnBtnPress(OGUI.OEventPress t, UnityEngine.EventSystems.PointerEventData d, bool isPress)
        {
            // 播放动画
            _ani.Play(isPress);
        }

        void RunOnClick(OGUI.OEventClick t, UnityEngine.EventSystems.PointerEventData e)
        {
            // The sound plays even when onClick is null.
            if (onClick != null)
            {
                onClick(this, e);
            }
            if (HasClickSound)
                NAudioG.PlaySound("btn_click");
        }

        void RunOnPress(OGUI.OEventPress t, UnityEngine.EventSystems.PointerEventData e, bool isPress)
        {
            if (onPress != null)
                onPress(this, e, isPress);
        }

        void RunOnDrag(UnityEngine.EventSystems.PointerEventData e)
        {
            if (onDrag != null)
                onDrag(this, e);
        }

        public void RunOnClick()
        {
            // Fires the click event list with null PointerEventData, so onClick handlers receive e
            // == null and the click sound also plays.
            _btn.OnClickEvent.Run(_btn, null);
        }

        #endregion

        public static void SetHasTween(bool hasTween, params UI_Btn0[] btns)
        {
            // Every entry is dereferenced, so none may be null.
            for (int i = 0; i < btns.Length; i++)
            {
                btns[i].HasTween = hasTween;
            }
        }
    }
    #endregion
}
