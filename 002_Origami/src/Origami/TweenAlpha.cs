/*
 * Fades every Graphic under this object, inactive children included, from _from to _to along
 * _animationCurve as TweenBase advances _process. The component list is gathered in Awake for Once
 * and again on every Play. Loop and PingPong start playing from Awake.
 */
namespace Origami {
    using UnityEngine;
    using UnityEngine.UI;
    using Origami;
    public class TweenAlpha : TweenBase {
        public float _from;
        private Component[] _allChildComponent;
        private Component _t1;
        private int _index;
        public float _to = 1f;
        public AnimationCurve _animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
        private Color _color = new Color();
        private UnityEngine.UI.Graphic _g1;
        public void Awake() {
            switch (_playStyle) {
                case PlayStyle.Once:
                    _allChildComponent = transform.GetComponentsInChildren<Component>(true);
                    break;
                case PlayStyle.Loop:
                case PlayStyle.PingPong:
                    Play(true);
                    break;
            }
        }
        public override void Play(bool isForward) {
            // Gathering again on each Play includes children added since the last play.
            _allChildComponent = transform.GetComponentsInChildren<Component>(true);
            base.Play(isForward);
        }
        public override void Reset(bool isForward) {
            // Reset calls UpdateState, which walks the list, so the list is filled here if no Play
            // has filled it.
            if (_allChildComponent == null) {
                _allChildComponent = transform.GetComponentsInChildren<Component>(true);
            }
            base.Reset(isForward);
        }
        public override void UpdateState() {
            base.UpdateState();
            _index = 0;
            while (_index < _allChildComponent.Length) {
                _t1 = _allChildComponent[_index];

                if (_t1 is Graphic) {
                    _g1 = _t1 as Graphic;
                    _color = _g1.color;
                    // Only alpha is overwritten: from 0, to 1 and a curve value of 0.25 set 0.25
                    // on each graphic, whatever its alpha was before.
                    _color.a = _from + (_to - _from) * _animationCurve.Evaluate(_process / _duration);
                    _g1.color = _color;
                }
                _index++;
            }
        }
    }
}
