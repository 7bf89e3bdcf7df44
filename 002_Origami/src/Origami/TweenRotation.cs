/*
 * Sets this object's local Euler angles by blending each angle from _from to _to along one curve.
 * It also exposes the angles for the current progress without applying them.
 */
using UnityEngine;

namespace Origami
{
    public class TweenRotation : TweenBase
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
            // The angles are blended as plain numbers. For example, _from 0 and _to 270 on z turns
            // through 270 degrees rather than 90 degrees the other way.
            Vector3 r = _from + (_to - _from) * v;
            _t.localEulerAngles = r;

        }
        /// <summary>
        /// Computes the value from _process / _duration the same way UpdateState does, so it can be
        /// read between updates without changing the transform.
        /// </summary>
        public Vector3 CurrentState { get {

                float v = _animationCurve.Evaluate(_process / _duration);
                Vector3 r = _from + (_to - _from) * v;
                return r;
            } }
    }

}
