/*
 * Moves this object's local position along the straight line from _from to _to, with one curve for
 * all three axes. Loop and PingPong styles start playing on wake.
 */
using UnityEngine;

namespace Origami
{
    public class TweenPosition : TweenBase
    {
        public Vector3 _from = Vector3.zero;
        public Vector3 _to = Vector3.zero;

        ///动画曲线
        public AnimationCurve _animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));

        public void Awake()
        {
            _t = transform;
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

        public override void UpdateState()
        {
            base.UpdateState();
            float v = _animationCurve.Evaluate(_process / _duration);
            // With _from (0,0,0), _to (0,100,0) and a curve value of 0.3, localPosition becomes
            // (0,30,0).
            Vector3 p = _from + (_to - _from) * v;
            _t.localPosition = p;
        }
    }
}
