/*
 * Spine SkeletonAnimation that re-raises animation Complete events through OnComplete and exposes
 * its MeshRenderer materials through IUIMeshAlpha. The renderer is cached in Awake and looked up
 * again by the accessors when still missing, so they also work before Awake. Alpha is read and
 * written on the material colours, not on vertices.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

namespace Origami
{
    /// <summary>
    /// 3D Spine
    /// </summary>
    public class OSkeletonAnimation : SkeletonAnimation, IUIMeshAlpha
    {
        private MeshRenderer _m;
        public OActions<OSkeletonAnimation> OnComplete = new OActions<OSkeletonAnimation>();

        public override void Awake()
        {
            base.Awake();
            _m = transform.GetComponent<MeshRenderer>();
            if (this.state != null)
            {
                // Removing before adding keeps a single subscription if Awake runs again on the
                // same state.
                this.state.Complete -= OnCompleteEvent;
                this.state.Complete += OnCompleteEvent;
            }
        }

        private void OnCompleteEvent(TrackEntry trackEntry)
        {
            this.OnComplete.Run(this);
        }

        /// <summary>
        /// 可以重複播放
        /// </summary>
        public void RePlay()
        {
            // Initialize(true) rebuilds the skeleton and its animation state, so the Complete
            // handler is attached again afterwards.
            this.Initialize(true);
            this.state.Complete -= OnCompleteEvent;
            this.state.Complete += OnCompleteEvent;
        }

        /// <summary>
        /// Always reports true; assignments are ignored.
        /// </summary>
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
                if (_m == null)
                {
                    _m = transform.GetComponent<MeshRenderer>();
                }
                // Only the first material is reported, and an empty array gives null.
                if (_m.materials.Length > 0)
                {
                    return _m.materials[0];
                }
                return null;
            }

            set
            {
                if (_m == null)
                {
                    _m = transform.GetComponent<MeshRenderer>();
                }
                // Renderer.materials hands back a copy of the array, so the filled array is
                // assigned back to take effect; every slot gets the same material.
                Material[] mats = _m.materials;
                for (int i = 0; i < mats.Length; i++)
                {
                    mats[i] = value;
                }
                _m.materials = mats;
            }
        }

        public float MeshAlpha
        {
            get
            {
                if (_m == null)
                {
                    _m = transform.GetComponent<MeshRenderer>();
                }
                // Reads the first non-null material and falls back to 1 when there is none.
                for (int i = 0; i < _m.materials.Length; i++)
                {
                    if (_m.materials[i] != null)
                    {
                        return _m.materials[i].color.a;
                    }
                }

                return 1;
            }

            set
            {
                if (_m == null)
                {
                    _m = transform.GetComponent<MeshRenderer>();
                }
                // Keeps each material's RGB and changes only alpha; null slots are skipped.
                for (int i = 0; i < _m.materials.Length; i++)
                {
                    if (_m.materials[i] != null)
                    {
                        _m.materials[i].color = new Color(_m.materials[i].color.r, _m.materials[i].color.g, _m.materials[i].color.b, value);
                    }
                }
            }
        }

    }
}
