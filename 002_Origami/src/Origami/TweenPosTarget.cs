/*
 * Moves this object in world space between the positions of two Transforms, with a separate curve
 * for each axis. The endpoints are read on each Play and Reset and then kept, so a target that
 * moves during a run does not change that run's path. A missing target is replaced by this
 * object's own position at that moment.
 */
using UnityEngine;

namespace Origami
{
    public class TweenPosTarget : TweenBase
    {
        public Transform _from;
        public Transform _to;
        private Vector3 from;
        private Vector3 to;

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
        private void InitPosInfo()
        {
            // If both targets are null, from and to both equal the current position, so the tween
            // leaves the object where it is.
            from = _from == null ? transform.position : _from.position;
            to = _to == null ? transform.position : _to.position;
        }
        public override void Play(bool isForward)
        {
            InitPosInfo();
            base.Play(isForward);
        }
        public override void Play(bool isForward, float progress)
        {
            InitPosInfo();
            base.Play(isForward, progress);
        }

        public override void Reset(bool isForward)
        {
            InitPosInfo();
            base.Reset(isForward);
        }


        public override void UpdateState()
        {
            base.UpdateState();
            _dx = _animationCurve_X.Evaluate(_process / _duration);
            _dy = _animationCurve_Y.Evaluate(_process / _duration);
            _dz = _animationCurve_Z.Evaluate(_process / _duration);
            // This sets the world position, while TweenPosAdv sets localPosition. With from
            // (0,0,0), to (4,2,0) and every curve at 0.5, the object is placed at (2,1,0).
            _t.position = from + new Vector3((to.x - from.x) * _dx, (to.y - from.y) * _dy, (to.z - from.z) * _dz);
        }
    }
}
