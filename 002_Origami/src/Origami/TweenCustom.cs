/*
 * Runs a float tween that sets nothing itself and passes each step's value to registered
 * callbacks. UpdateState maps _process / _duration through the curve, scales the result into the
 * _from to _to range, and calls the callbacks in the order they were added. Add and Remove ignore
 * null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Origami
{
    public class TweenCustom : TweenBase
    {
        public float _from;
        public float _to = 1.0f;

        ///动画曲线
        public AnimationCurve _animationCurve = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
        private List<Action<float>> _runAcs = new List<Action<float>>();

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

        public void AddRunAction(Action<float> runAc)
        {
            if (runAc == null)
            {
                return;
            }
            // Contains compares delegates by target and method, so the same method on the same
            // object is registered only once.
            if (!_runAcs.Contains(runAc))
            {
                _runAcs.Add(runAc);
            }
        }

        public void RemoveRunAction(Action<float> runAc)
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

        public void RunAcs(float v)
        {
            for (int i = 0; i < _runAcs.Count; i++)
            {
                _runAcs[i](v);
            }
        }

        public override void UpdateState()
        {
            base.UpdateState();
            float v = _animationCurve.Evaluate(_process / _duration);
            // With _from 10, _to 20 and a curve value of 0.25, each callback receives 12.5.
            float c = _from + (_to - _from) * v;
            RunAcs(c);
        }
    }
}
