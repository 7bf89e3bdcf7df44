/*
 * Fades a UI object's CanvasGroup alpha between two values along a curve, using the progress kept
 * by TweenBase. On wake it finds or adds the CanvasGroup, turns off its raycast blocking and
 * writes the starting alpha. Loop and PingPong styles then start playing at once. Reset repeats
 * that setup before the base reset, so a group removed since then is found or added again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Origami
{
    public class TweenCanvasAlpha : TweenBase
    {
        [SerializeField]
        protected CanvasGroup _cg;
        private bool _isAddCG; //CanvasGroup 是否由此处添加
        public float _from;
        public float _to = 1.0f;

        ///动画曲线
        public AnimationCurve _animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
        /// <summary>
        /// 子
        /// </summary>

        private Component[] _allChildComponent;
        public void Awake()
        {
            InitCG();
            switch (_playStyle)
            {
                case PlayStyle.Once:
                    break;
                case PlayStyle.Loop:
                case PlayStyle.PingPong:
                    Play(true);
                    break;
                default:
                    break;
            }
        }
        void InitCG()
        {
            // Returns early when a CanvasGroup is already set, so the raycast setting and the
            // first UpdateState run only when the group has to be looked up.
            if (_cg != null) { return; }
            _cg = transform.GetComponent<CanvasGroup>();
            if (_cg == null)
            {
                _cg = gameObject.AddComponent<CanvasGroup>();
                _isAddCG = true;
            }
            _cg.blocksRaycasts = false;
            UpdateState();
        }
        void OnDestroy()
        {
            if (_cg != null && _isAddCG)
            {
                // Only a CanvasGroup added here is destroyed with the tween; one found on the
                // object or assigned in the inspector stays.
                DestroyImmediate(_cg);
            }
        }
        public override void Play(bool isForward)
        {
            base.Play(isForward);
        }
        public override void Reset(bool isForward)
        {
            InitCG();
            base.Reset(isForward);
        }

        public override void UpdateState()
        {
            base.UpdateState();
            // Alpha is _from plus the span scaled by the curve at _process / _duration. For
            // example, _from 0, _to 1 and a curve value of 0.5 give alpha 0.5.
            _cg.alpha = _from + (_to - _from) * _animationCurve.Evaluate(_process / _duration);
        }
    }
}
