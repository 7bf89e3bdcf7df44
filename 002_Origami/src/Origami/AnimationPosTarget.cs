/*
 * Moves this object's transform between two positions, with one curve per axis. Every
 * AnimationPosTarget on a GameObject collects the same sibling list in Awake, but only the first
 * one stays enabled. That first one drives the position each frame, using the curves and From/To
 * of the sibling picked by PlayID at its own Process value. A missing From or To falls back to
 * this object's transform.
 */
namespace Origami
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using CG;



    public class AnimationPosTarget : MonoBehaviour
    {
        private int _id;
        public Transform From;
        public Transform To;
        public int PlayID;
        [Range(0, 1)] public float Process;
        private List<AnimationPosTarget> _all;
        public AnimationCurve AnimationCurve_X = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
        public AnimationCurve AnimationCurve_Y = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
        public AnimationCurve AnimationCurve_Z = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

        private Transform _t;
        private float _dx, _dy, _dz;
        private Vector3 _start, _end, _distance;
        private Transform FromTarget { get { return From == null ? _t : From; } }
        private Transform ToTarget { get { return To == null ? _t : To; } }

        public void Awake() {
            _t = transform;
            _all = new List<AnimationPosTarget>();
            _t.GetComponents(_all);
            // The index among same-type siblings decides the driver: only index 0 keeps updating,
            // so there is one writer of the shared transform.
            _id = _all.IndexOf(this);
            if (_id != 0) enabled = false;
        }

        private void Update() {

            _dx = _all[PlayID].AnimationCurve_X.Evaluate(Process);
            _dy = _all[PlayID].AnimationCurve_Y.Evaluate(Process);
            _dz = _all[PlayID].AnimationCurve_Z.Evaluate(Process);
            _start = _all[PlayID].FromTarget.position;
            _end = _all[PlayID].ToTarget.position;
            _distance = _end - _start;
            // Each axis is scaled separately; with start (0,0,0), end (10,4,0) and curve values
            // 0.5, 1 and 0, the position becomes (5,4,0).
            _t.position = _start + new Vector3(_distance.x * _dx, _distance.y * _dy, _distance.z * _dz);
        }




    }
}
