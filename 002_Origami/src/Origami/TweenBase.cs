/*
 * Time-driven tween core: while _isStart is set, LateUpdate advances _process by the frame time
 * and runs due timed actions. It then calls UpdateState, which subclasses override to apply the
 * value. When _process leaves 0.._duration, EndTween clamps it and applies a final state. It then
 * stops, restarts or reverses according to _playStyle and runs the end callbacks. Play and Reset
 * set direction and position, and RePlay calls Reset then Play.
 */
namespace Origami {
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    public class TweenBase : MonoBehaviour {
        public enum TweenType {
            TweenAlpha,
            TweenColor,
            TweenCustom,
            TweenPosAdv,//高级模式（利用曲线）
            TweenPosition,
            TweenRotation,
            TweenScale
        }
        public enum PlayStyle {
            Once,
            Loop,
            PingPong,//来回循环

        }
        public Transform _t;

        public float _duration = 1f;
        public PlayStyle _playStyle;
        public bool _isRePlayOnEnable;
        public bool _isStart;
        [SerializeField]
        protected float _process;
        private float _ct;
        /// <summary>
        /// +1 plays forward and -1 backward; it multiplies each frame's time step.
        /// </summary>
        protected float _forward = 1f;
        /// <summary>
        /// One-shot actions, removed once fired, so under Loop they fire only in the first pass.
        /// </summary>
        private List<PerData> _listAc = new List<PerData>();
        public bool _ignoreTimeScale;
        public List<System.Action> _onTweenEnd = new List<System.Action>();

        public class PerData {
            public float Time; public System.Action Ac;
            public PerData(float t, System.Action ac) {
                Time = t; Ac = ac;
            }
            public bool Run(float t) {
                // Fires once the measured time reaches the action's time.
                if (t < Time) return false;
                Ac?.Invoke(); return true;
            }
        }

        public void OnEnable() {
            if (_isRePlayOnEnable) {
                switch (_playStyle) {
                    // Once resumes in its last direction, while Loop and PingPong always restart
                    // forward.
                    case PlayStyle.Once: RePlay(_forward > 0); break;
                    case PlayStyle.Loop: RePlay(true); break;
                    case PlayStyle.PingPong: RePlay(true); break;
                }
            }
        }
        public virtual void Play(bool isForward) {
            if (_t == null)
                _t = transform;
            _forward = isForward ? 1f : -1f;
            // Clamping makes a tween stopped out of range start from the nearest edge.
            if (_process < 0)
                _process = 0;
            if (_process > _duration)
                _process = _duration;
            // Enabling lets LateUpdate run again after a Once tween disabled the component.
            enabled = true;
            _isStart = true;
        }
        public void RePlay(bool isForward) {
            Reset(isForward); Play(isForward);
        }
        public virtual void Play(bool isForward, float progress) {
            if (_t == null)
                _t = transform;
            _forward = isForward ? 1f : -1f;
            _process = progress;
            if (_process < 0)
                _process = 0;
            if (_process > _duration)
                _process = _duration;
            // This overload applies the state at once; plain Play waits for the next frame.
            UpdateState();
            enabled = true;
            _isStart = true;
        }
        /// <summary>根据index获取百分比对应过度动画时间</summary>
        public float GetAniCurveTime(AnimationCurve ani, int index) {
            // The index is clamped to the keys; a key at 0.5 with _duration 2 gives 1 second.
            index = Mathf.Clamp(index, 0, ani.keys.Length - 1);
            return ani.keys[index].time * _duration;
        }
        public virtual void Reset(bool isForward) {
            if (_t == null)
                _t = transform;
            _forward = isForward ? 1f : -1f;
            // Backward playback starts from the end.
            _process = isForward ? 0 : _duration;
            _isStart = false;
            UpdateState();
        }

        /// <summary>Callback Process</summary>
        public float ProcessValue {
            get { return _process; }
            set { _process = value; }
        }
        public virtual void UpdateState() {
        }
        public bool UpdateTween() {
            // With _ignoreTimeScale the unscaled frame time is added in place of scaled
            // deltaTime.
            _process += _forward * (_ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
            // Actions run before the end check, so one due at the end still fires in the final
            // frame.
            RunOnPerTime();
            if (_process < 0f || _process > _duration) {
                EndTween(); return false;
            } else {
                if (_duration > 0) UpdateState();
                return true;
            }
        }
        private void RunOnPerTime() {
            // Backward playback measures time from the end: with _duration 2 and _process 0.5, the
            // measured time is 1.5.
            _ct = _forward > 0 ? _process : _duration - _process;
            for (int i = 0; i < _listAc.Count; i++) {
                if (_listAc[i].Run(_ct)) {
                    _listAc.RemoveAt(i);
                    // Stepping back keeps the next action from being skipped after a removal.
                    i--;
                }
            }
        }
        /// <summary>
        /// The fraction is turned into seconds using the current _duration: 0.5 with _duration 2
        /// gives 1 second.
        /// </summary>
        public void AddPerAction(float per, System.Action ac) => AddTimeAction(per * _duration, ac);
        public void AddTimeAction(float time, System.Action ac) => _listAc.Add(new PerData(time, ac));
        public virtual void EndTween() {
            if (_process < 0)
                _process = 0;
            if (_process > _duration)
                _process = _duration;
            UpdateState();
            // Loop jumps back to the start and keeps its direction; PingPong keeps the clamped
            // position and reverses.
            switch (_playStyle) {
                case PlayStyle.Once:
                    enabled = false;
                    _isStart = false; break;
                case PlayStyle.Loop:
                    _process = _forward > 0 ? 0 : _duration;
                    Play(_forward > 0); break;
                case PlayStyle.PingPong:
                    Play(_forward < 0); break;
                default:
                    _isStart = false; _process = 0; enabled = false; break;
            }
            // End callbacks run at the end of every pass, also for Loop and PingPong.
            RunTweenEnd();
        }
        private void LateUpdate() {
            if (_isStart) UpdateTween();
        }
        public void RunTweenEnd() {
            for (int i = 0; i < _onTweenEnd.Count; i++)
                _onTweenEnd[i]?.Invoke();
        }
        public void AddOnTweenEnd(System.Action ac) {
            if (ac == null)
                return;
            // The same delegate is added only once.
            if (_onTweenEnd.Contains(ac))
                return;
            _onTweenEnd.Add(ac);
        }
        public void ClearOnTweenEnd() => _onTweenEnd.Clear();
        public void RemoveOnTweenEnd(System.Action ac) {
            if (ac == null) return;
            if (_onTweenEnd.Contains(ac))
                _onTweenEnd.Remove(ac);
        }
    }
}
