/*
 * Moves this object's local position from _from to _to with a separate curve for each axis, so
 * each axis can ease differently. Loop and PingPong styles start playing on wake.
 */
using UnityEngine;

namespace Origami
{
    public class TweenPosAdv : TweenBase
    {
        public Vector3 _from = Vector3.zero;
        public Vector3 _to = Vector3.zero;

        ///动画曲线
        public AnimationCurve _animationCurve_X = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
        public AnimationCurve _animationCurve_Y = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
        public AnimationCurve _animationCurve_Z = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
        private float _dx;
        private float _dy;
        private float _dz;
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
            _dx = _animationCurve_X.Evaluate(_process / _duration);
            _dy = _animationCurve_Y.Evaluate(_process / _duration);
            _dz = _animationCurve_Z.Evaluate(_process / _duration);
            // Each axis offset is that axis's span times its own curve value. With _from (0,0,0),
            // _to (10,10,0), _dx 1 and _dy 0.5, the position is (10,5,0).
            Vector3 v = _from + new Vector3((_to.x - _from.x) * _dx, (_to.y - _from.y) * _dy, (_to.z - _from.z) * _dz);
            _t.localPosition = v;
        }
    }

}
