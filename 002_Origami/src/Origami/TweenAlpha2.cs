/*
 * Fades one OText through its MeshAlpha, with the same from/to curve as TweenAlpha, looking the
 * text up in Awake (Once) or on Play.
 */
namespace Origami {
    using UnityEngine;
    using UnityEngine.UI;
    public class TweenAlpha2 : TweenBase {
        public float _from;
        public float _to = 1f;
        private OText _txt;
        public AnimationCurve _animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

        public void Awake() {
            switch (_playStyle) {
                case PlayStyle.Once:
                    _txt = transform.GetComponent<OText>();
                    break;
                case PlayStyle.Loop:
                case PlayStyle.PingPong:
                    Play(true);
                    break;
            }
        }
        public override void Play(bool isForward) {
            _txt = transform.GetComponent<OText>();
            base.Play(isForward);
        }
        public override void Reset(bool isForward) {
            if (_txt == null) {
                _txt = transform.GetComponent<OText>();
            }
            base.Reset(isForward);
        }
        public override void UpdateState() {
            base.UpdateState();
            // The text's IsUseMeshAlpha is not turned on here, so the value is drawn only if it is
            // already enabled. Each set rebuilds the text through UpdateText.
            _txt.MeshAlpha = _from + (_to - _from) * _animationCurve.Evaluate(_process / _duration);
        }
    }

}
