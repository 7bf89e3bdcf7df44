/*
 * Fades every IUIMeshAlpha under this object relative to each one's own starting alpha. InitCom
 * switches mesh alpha on for all of them and records each current alpha once, capped at 1.
 * UpdateState multiplies the tweened value by that recorded alpha. Reset rescans so newly added
 * children join in.
 */
namespace Origami {
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using Origami;
    public class TweenAlphaMesh : TweenBase {
        public float _from;
        private IUIMeshAlpha[] _allChildComponent;
        private IUIMeshAlpha _t1;
        private int _index;
        public float _to = 1f;
        public AnimationCurve _animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
        Dictionary<IUIMeshAlpha, float> _allAlpha = new Dictionary<IUIMeshAlpha, float>();
        public void Awake() {
            InitCom(); switch (_playStyle) {
                case PlayStyle.Once:
                    break;
                case PlayStyle.Loop:
                case PlayStyle.PingPong:
                    Play(true);
                    break;
            }
        }
        private void InitCom() {
            _allChildComponent = transform.GetComponentsInChildren<IUIMeshAlpha>(true);
            for (int i = 0; i < _allChildComponent.Length; i++) {
                _allChildComponent[i].IsUseMeshAlpha = true;
                // A component already recorded keeps its first alpha, so later scans do not pick
                // up a value an earlier fade left behind.
                if (!_allAlpha.ContainsKey(_allChildComponent[i])) {
                    if (_allChildComponent[i].MeshAlpha > 1) _allAlpha.Add(_allChildComponent[i], 1);
                    else _allAlpha.Add(_allChildComponent[i], _allChildComponent[i].MeshAlpha);
                }
            }
        }
        public override void Play(bool isForward) {
            base.Play(isForward);
        }
        public override void Reset(bool isForward) {
            InitCom();
            base.Reset(isForward);
        }
        public override void UpdateState() {
            base.UpdateState();
            if (_allChildComponent == null) return;
            _index = 0;
            while (_index < _allChildComponent.Length) {
                _t1 = _allChildComponent[_index];
                // A tween value of 0.5 and a recorded alpha of 0.8 give 0.4.
                _t1.MeshAlpha = (_from + (_to - _from) * _animationCurve.Evaluate(_process / _duration)) * _allAlpha[_t1];
                _index++;
            }
        }
    }
}
