// Stand-in for the Spine Unity runtime's components (Spine is not on this machine): a data asset naming its animations
// and durations, and the two skeleton components whose frame advances their AnimationState.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonDataAsset : Object
    {
        // "名字:时长,名字:时长"
        public string animations;
        public SkeletonData GetSkeletonData(bool quiet) { return new SkeletonData(animations); }
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public AnimationState state;

        public virtual void Awake() { Initialize(false); }
        // 重建状态
        public void Initialize(bool overwrite)
        {
            if (skeletonDataAsset != null && (overwrite || state == null)) state = new AnimationState();
        }
        void Update()
        {
            if (state != null) state.Update(Time.deltaTime);
        }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public AnimationState state;

        protected override void Awake()
        {
            base.Awake();
            if (skeletonDataAsset != null) state = new AnimationState();
        }
        void Update()
        {
            if (state != null) state.Update(Time.deltaTime);
        }
    }
}
