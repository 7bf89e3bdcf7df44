/*
 * Scales this object locally along the straight line from _from to _to, with one curve for all
 * axes. Loop and PingPong styles start playing on wake.
 */
using UnityEngine;

namespace Origami
{
    public class TweenScale : TweenBase
    {
        public Vector3 _from = Vector3.zero;
        public Vector3 _to = Vector3.one;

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
            // With the defaults _from zero and _to one and a curve value of 0.5, localScale is
            // (0.5,0.5,0.5).
            Vector3 s = _from + (_to - _from) * v;
            _t.localScale = s;
        }
    }
}
