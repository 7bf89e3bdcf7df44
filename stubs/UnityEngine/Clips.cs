// Stand-in for UnityEngine's AudioClip and AnimationClip (the Unity engine is not on this machine): blank assets,
// loaded by name from Resources or a bundle.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AnimationClip : Object
    {
    }
}
