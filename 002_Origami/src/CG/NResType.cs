/*
 * Resource kinds; each value's position indexes NRes_LoadM's type table, so the order must match.
 */
namespace CG
{
    //资源类型
    public enum NResType
    {
        GameObject,
        TextAsset,
        Texture2D,
        AudioClip,
        AnimationClip,
        Material,
        ExternalBehaviorTree,
    }
}
