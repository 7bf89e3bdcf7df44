/*
 * Wraps an OText and its RectTransform, giving access to text, color, font and size. It also sets
 * formatted and localized text and sizes the rect to the text's preferred size. A count-up
 * animation writes each intermediate number through a caller-supplied formatter, using a
 * TweenCustom added on first use.
 */
using System;
using UnityEngine;
using Origami;

namespace RENNOTIA
{
    //文本对象
    public class UI_Lbl0 : UI_Base0
    {
        public RectTransform _rt;
        private OText _txt;
        private TweenCustom _ani;
        public UI_Lbl0(Transform t, string path) { Init(t.Find(path)); InitCom(); }
        public UI_Lbl0(Transform t) { Init(t); InitCom(); }
        public UI_Lbl0(GameObject g) { Init(g); InitCom(); }
        public UI_Lbl0(GameObject g, string path) { Init(g.transform.Find(path)); InitCom(); }

        public void InitCom()
        {
            _rt = _g.GetComponent<RectTransform>();
            _txt = _g.GetComponent<OText>();
        }

        public Color Color
        {
            get { return _txt.color; }
            set { _txt.color = value; }
        }
        public void FixLineFeed(string text)
        {
            // The literal backslash sequence \r\n is replaced before \n. Otherwise the \n inside
            // it would be converted first and leave a stray literal \r.
            Text = text.Replace("\\r\\n", "\r\n").Replace("\\n", "\r\n");
        }

        public float Width { get { return _txt.preferredWidth; } }
        public float Height { get { return _txt.preferredHeight; } }
        public string Text
        {
            get { return _txt.text; }
            set { _txt.Text = value; }
        }
        
        public void SetArgs(params object[] args)
        {
            _txt.SetArgs(args);
        }

        public Vector2 ViewSize
        {
            get { return _rt.sizeDelta; }
            set { _rt.sizeDelta = value; }
        }
        public float ViewWidth
        {
            get { return _rt.sizeDelta.x; }
            // Each axis setter keeps the other axis's current size.
            set { _rt.sizeDelta = new Vector2(value, ViewHeight); }
        }
        public float ViewHeight
        {
            get { return _rt.sizeDelta.y; }
            set { _rt.sizeDelta = new Vector2(ViewWidth, value); }
        }
        /// <summary>
        /// Sets the rect width to the text's preferred width, fitting the label to its content.
        /// </summary>
        public void PreferredViewWidth()
        {
            ViewWidth = Width;
        }
        public void PreferredViewHeight()
        {
            ViewHeight = Height;
        }

        public int FontSize
        {
            get { return _txt.fontSize; }
            set { _txt.fontSize = value; }
        }

        public Font Font
        {
            get { return _txt.font; }
            set { _txt.font = value; }
        }

        //================================================================================
        //文本相关
        public void SetText(string text, params object[] args)
        {
            // A call without format arguments passes the text through unformatted.
            if (args.Length == 0)
            {
                _txt.Text = text;
            }
            else
            {
                _txt.SetText(text, args);
            }
        }
        public void SetTextByKey(string key, params object[] args)
        {
            string text = OManager0.Text.GetByKey(key);
            if (args.Length == 0)
            {
                _txt.Text = text;
            }
            else
            {
                _txt.SetText(text, args);
            }
        }

        //启用动效显示结果
        public void Play(long end, float time, Func<long, string> onShow, Action onEnd = null)
        {
            // The start value is parsed from the current text, which must be a plain integer or
            // Convert.ToInt64 throws.
            Play(Convert.ToInt64(Text), end, time, onShow, onEnd);
        }
        public void Play(long start, long end, float time, Func<long, string> onShow, Action onEnd = null)
        {
            // The tween component and its easing curve, which runs from (0,0) to (1,1), are
            // created once and reused by later calls.
            if (_ani == null)
            {
                _ani = this.AddComponent<TweenCustom>();
                _ani._animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 5.163823f, 5.163823f, 0f, 0.08969674f), new Keyframe(0.3247815f, 0.859688f, 0.4876754f, 0.4876754f, 0.1365299f, 0.07052282f), new Keyframe(1f, 1f, 0.1365567f, 0.1365567f, 0.0756663f, 0f));
            }

            _ani._duration = time;

            // Handlers from an earlier Play are cleared so only the latest onEnd and onShow apply.
            _ani.ClearOnTweenEnd();
            _ani.AddOnTweenEnd(onEnd);

            _ani.ClearRunAction();
            _ani.AddRunAction((e) =>
            {
                // Maps tween progress e to a number: start 100, end 200 and e 0.5 give 150, which
                // onShow turns into the displayed text.
                Text = onShow(Convert.ToInt64(start + (end - start) * e));
            });

            _ani.Reset(true);
            _ani.Play(true);
        }
    }
}
