/*
 * Sets the color of every Graphic under this object, the object included, to one color taken from
 * between two colors along a curve. The component list is gathered on wake for Once style and
 * again on each Play. Reset gathers it only if it was never gathered. A Graphic added after the
 * last gathering is not touched until the next Play. Each UpdateState walks the list and writes
 * the same value to every Graphic.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Origami
{
    public class TweenColor : TweenBase
    {
        public Color _from = new Color(1, 1, 1, 1);
        public Color _to = new Color(1, 1, 1, 1);

        ///动画曲线
        public AnimationCurve _animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
        /// <summary>
        /// 子
        /// </summary>
        private Component[] _allChildComponent;
        /// <summary>
        /// 临时组件
        /// </summary>
        private Component _t1;
        private int _index = 0;
        /// <summary>
        /// 临时颜色
        /// </summary>
        private Color _color;
        /// <summary>
        /// 临时组件
        /// </summary>
		private Graphic _g1;
        public void Awake()
        {
            switch (_playStyle)
            {
                case PlayStyle.Once:
                    _allChildComponent = transform.GetComponentsInChildren<Component>();
                    break;
                case PlayStyle.Loop:
                case PlayStyle.PingPong:
                    Play(true);
                    break;
                default:
                    break;
            }
        }
        public override void Play(bool isForward)
        {
            _allChildComponent = transform.GetComponentsInChildren<Component>();
            base.Play(isForward);
        }

        public override void Reset(bool isForward)
        {
            // Gathers only when no list exists yet, so UpdateState never walks a null array after
            // a Reset.
            if (_allChildComponent == null)
            {
                _allChildComponent = transform.GetComponentsInChildren<Component>();
            }
            base.Reset(isForward);
        }

        public override void UpdateState()
        {
            base.UpdateState();

            for (_index = 0; _index < _allChildComponent.Length; _index++)
            {
                _t1 = _allChildComponent[_index];
                if (_t1 is Graphic)
                {
                    _g1 = _t1 as Graphic;
                    _color = _g1.color;
                    // This replaces the color read on the line above, alpha included, so each
                    // Graphic's own tint is not kept. With _from white, _to black and a curve
                    // value of 0.5, every Graphic becomes (0.5, 0.5, 0.5, 1).
                    _color = _from + (_to - _from) * _animationCurve.Evaluate(_process / _duration);
                    _g1.color = _color;
                }


            }
        }
    }
}
