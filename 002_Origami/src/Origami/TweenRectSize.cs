/*
 * Tweens a RectTransform's sizeDelta between two sizes along one curve. Awake replaces any _rt set
 * in the inspector with this object's own RectTransform. Unlike the other tweens here, it never
 * starts itself on wake.
 */
using UnityEngine;

namespace Origami
{
    public class TweenRectSize : TweenBase
    {
        public RectTransform _rt;
        public Vector2 _from = new Vector2(0, 0);
        public Vector2 _to = new Vector2(0, 0);

        ///动画曲线
        public AnimationCurve _animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));

        public void Awake()
        {
            _rt = GetComponent<RectTransform>();
        }
        public override void Play(bool isForward)
        {
            base.Play(isForward);
        }
        public override void Reset(bool isForward)
        {
            base.Reset(isForward);
        }

        public override void UpdateState()
        {
            base.UpdateState();
            _rt.sizeDelta = _from + (_to - _from) * _animationCurve.Evaluate(_process / _duration);
        }
    }
}
