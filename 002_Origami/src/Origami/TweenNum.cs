/*
 * Tweens a whole number between two long values and reports it to registered callbacks only when
 * it changes. UpdateState floors the curve-scaled value and compares it with the last value
 * reported. Frames that land on the same integer produce a single callback. Registration ignores
 * null and skips a delegate already in the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Origami
{
    public class TweenNum : TweenBase
    {
        public long _from;
        public long _to = 100;

        ///动画曲线
        public AnimationCurve _animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
        private List<Action<long>> _runAcs = new List<Action<long>>();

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

        public void AddRunAction(Action<long> runAc)
        {
            if (runAc == null)
            {
                return;
            }
            if (!_runAcs.Contains(runAc))
            {
                _runAcs.Add(runAc);
            }
        }

        public void RemoveRunAction(Action<long> runAc)
        {
            if (runAc == null)
            {
                return;
            }
            if (_runAcs.Contains(runAc))
            {
                _runAcs.Remove(runAc);
            }
        }

        public void ClearRunAction()
        {
            _runAcs.Clear();
        }

        public void RunAcs(long v)
        {
            for (int i = 0; i < _runAcs.Count; i++)
            {
                _runAcs[i](v);
            }
        }
        private long _cNum = -1;
        /// <summary>
        /// Last value reported. It starts at -99999, so the first update reports any value other
        /// than that.
        /// </summary>
        private long _tempNum = -99999;

        public override void UpdateState()
        {
            base.UpdateState();
            // With _from 0, _to 100 and a curve value of 0.456, the result 45.6 floors to 45.
            // Negative results floor downward, so -0.5 gives -1.
            _cNum = (long)Math.Floor(_from + (_to - _from) * _animationCurve.Evaluate(_process / _duration));
            if (_cNum != _tempNum)
            {
                _tempNum = _cNum;
                RunAcs(_tempNum);
            }
        }
    }
}
