/*
 * Starts tweens and callbacks on a timeline measured from the moment Play is called. Each entry
 * fires once, when the elapsed time reaches its StartTime. Play chooses the clock: scaled time
 * with UpdateTween, or unscaled time with FixedUpdateTween. LateUpdate calls the chosen one each
 * frame while _isStart is true. UpdateTween counts the entries that fire and disables the
 * component when all have fired; the unscaled path keeps no count and keeps running. ResetTween
 * clears the fired flags so the timeline can be played again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Origami
{
    public class TweenControl : MonoBehaviour
    {
        [Serializable]
        public class Data
        {
            public float StartTime;
            public TweenBase Tween;
            /// <summary>
            /// Unity does not serialize delegate fields, so acPlay has to be set from code even
            /// though Data appears in the inspector.
            /// </summary>
            public System.Action acPlay;
            bool _hasPlay;
            public bool isFoward = true;
            /// <summary>
            /// Returns true only the first time cTime reaches StartTime, and marks the entry as
            /// played then. With StartTime 0.5, calls at 0.2 and 0.4 return false, 0.6 returns
            /// true, and 0.8 returns false again until Reset.
            /// </summary>
            public bool CanPlay(float cTime)
            {
                if (_hasPlay)
                {
                    return false;
                }
                if (cTime < StartTime)
                {
                    return false;
                }
                _hasPlay = true;
                return true;
            }
            public bool Play(float cTime)
            {
                if (!CanPlay(cTime))
                {
                    return false;
                }
                if (acPlay != null)
                {
                    acPlay();
                }
                if (Tween != null)
                {
                    // Reset comes before Play, so the tween starts from its beginning state each
                    // time the entry fires, in the direction given by isFoward.
                    Tween.Reset(isFoward);
                    Tween.Play(isFoward);
                }

                return true;
            }
            public void Reset()
            {
                if (Tween != null)
                {
                    Tween.Reset(isFoward);
                }
                _hasPlay = false;
            }
        }
        /// <summary>
        /// Gives a callback the same one-shot timing as Data. Instances are created through
        /// AddAction and are not serialized.
        /// </summary>
        public class ActionData
        {
            public float StartTime;
            public System.Action acPlay;
            bool _hasPlay;
            public ActionData(float t, System.Action ac)
            {
                StartTime = t;
                acPlay = ac;
            }
            public bool CanPlay(float cTime)
            {
                if (_hasPlay)
                {
                    return false;
                }
                if (cTime < StartTime)
                {
                    return false;
                }
                _hasPlay = true;
                return true;
            }
            public bool Play(float cTime)
            {
                if (!CanPlay(cTime))
                {
                    return false;
                }
                if (acPlay != null)
                {
                    acPlay();
                }

                return true;
            }
            public void Reset()
            {
                _hasPlay = false;
            }
        }
        public bool _isStart = false;
        public List<Data> _listTweens = new List<Data>();
        private List<ActionData> _listAction = new List<ActionData>();
        float startTime;
        Action _acRun;
        void LateUpdate()
        {
            if (!_isStart)
            {
                return;
            }
            // _acRun is assigned in Play together with _isStart, which this guard checks.
            _acRun();
        }
        float cTime;
        public bool _ignoreTimeScale;
        /// <summary>
        /// Counts the entries still waiting to fire; Play sets it to the total of both lists.
        /// </summary>
        int num = 0;
        void UpdateTween()
        {
            cTime = Time.time - startTime;
            for (int i = 0; i < _listTweens.Count; i++)
            {
                if (_listTweens[i].Play(cTime))
                {
                    num--;
                }
            }
            for (int i = 0; i < _listAction.Count; i++)
            {
                if (_listAction[i].Play(cTime))
                {
                    num--;
                }
            }
            // With two tweens and one action, num starts at 3 and drops once as each entry fires;
            // at 0 the component disables itself. With both lists empty, num is 0 and the first
            // frame stops it.
            if (num == 0)
            {
                this.enabled = false;
                _isStart = false;
            }
        }
        void FixedUpdateTween()
        {
            for (int i = 0; i < _listTweens.Count; i++)
            {
                _listTweens[i].Play(Time.unscaledTime - startTime);
            }
            for (int i = 0; i < _listAction.Count; i++)
            {
                _listAction[i].Play(Time.unscaledTime - startTime);
            }
        }
        public void Play()
        {
            if (_ignoreTimeScale)
            {
                startTime = Time.unscaledTime;
                _acRun = FixedUpdateTween;
            }
            else
            {
                startTime = Time.time;
                _acRun = UpdateTween;
            }
            // Entries already played and not cleared by ResetTween return false from Play, so run
            // ResetTween before replaying a finished timeline.
            num = _listAction.Count + _listTweens.Count;
            _isStart = true;
            this.enabled = true;

        }
        public void ResetTween()
        {
            for (int i = 0; i < _listTweens.Count; i++)
            {
                _listTweens[i].Reset();
            }
            for (int i = 0; i < _listAction.Count; i++)
            {
                _listAction[i].Reset();
            }
            
        }
        public void AddAction(float playTime, System.Action ac)
        {
            _listAction.Add(new ActionData(playTime, ac));
        }
        public void ClearAction()
        {
            _listAction.Clear();
        }
    }
}
