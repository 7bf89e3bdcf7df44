/*
 * Spine SkeletonGraphic for UI that raises Complete through OnComplete and can restart or switch
 * its animation with a one-shot end callback. The named RePlay overloads set track 0 and then call
 * RePlay(onEnd), which updates the state and stores the callback. Alpha is kept in the Graphic
 * colour.
 */
using UnityEngine;
using Spine;
using System;
using Spine.Unity;

namespace Origami
{
    /// <summary>
    /// UI Spine
    /// </summary>
    public class OSkeletonGraphic : SkeletonGraphic, IUIMeshAlpha
    {
        /// <summary>
        /// One-shot callback set by the latest RePlay; a new RePlay replaces one that has not run
        /// yet.
        /// </summary>
        private Action<OSkeletonGraphic> _onPlayEnd;

        public OActions<OSkeletonGraphic> OnComplete = new OActions<OSkeletonGraphic>();
        protected override void Awake()
        {
            base.Awake();
            if(state!=null)
            {
                // Removed first so repeated calls leave a single subscription.
                state.Complete -= OnCompleteEvent;
                state.Complete += OnCompleteEvent;
            }
        }

        private void OnCompleteEvent(TrackEntry trackEntry)
        {
            OnComplete.Run(this);
            // OnComplete listeners persist, while _onPlayEnd is the one-shot callback from the
            // last RePlay. It is cleared before it runs, so it fires once and may start a new RePlay.
            if (_onPlayEnd != null)
            {
                Action<OSkeletonGraphic> onEnd = _onPlayEnd;
                _onPlayEnd = null;
                onEnd(this);
            }
        }

        public void RePlay(Action<OSkeletonGraphic> onEnd = null)
        {
            // Advances the state by zero seconds, so queued track changes are processed without
            // moving time forward.
            state.Update(0);
            state.Complete -= OnCompleteEvent;
            state.Complete += OnCompleteEvent;
            _onPlayEnd = onEnd;
        }

        public void RePlay(string acName, bool isLoop, Action<OSkeletonGraphic> onEnd = null)
        {
            if (string.IsNullOrEmpty(acName))
            {
                // A null or empty name clears every track, and the callback is still stored below.
                for (int i = 0; i < state.Tracks.Count; i++)
                {
                    state.ClearTrack(i);
                }

            }
            else
            {
                // An unknown name changes nothing on the tracks, but RePlay(onEnd) still stores
                // the callback.
                Spine.Animation ac = skeletonDataAsset.GetSkeletonData(true).FindAnimation(acName);
                if (ac != null)
                {
                    // With no tracks yet, the animation is queued on track 0 with zero delay;
                    // otherwise it replaces whatever track 0 is playing.
                    if (state.Tracks.Count == 0)
                    {
                        state.AddAnimation(0, ac, isLoop, 0);
                    }
                    else
                    {
                        state.SetAnimation(0, ac, isLoop);
                    }

                }

            }
            RePlay(onEnd);
        
        }

        /// <summary>
        /// Plays once without looping.
        /// </summary>
        public void RePlay(string acName,  Action<OSkeletonGraphic> onEnd = null)
        {
            RePlay(acName, false, onEnd);
        }

        public bool IsUseMeshAlpha
        {
            get
            {
                return true;
            }

            set
            {

            }
        }

        public Material UIMaterial
        {
            get
            {
                return material;
            }

            set
            {
                material = value;
            }
        }

        /// <summary>
        /// Scratch copy, since Color is a struct and its alpha can't be set through the color
        /// property directly.
        /// </summary>
        Color _tempC;
        public float MeshAlpha
        {
            get
            {
                _tempC = color;
                return _tempC.a;
            }

            set
            {
                _tempC = color;
                _tempC.a = value;
                color = _tempC;
            }
        }
    }
}
