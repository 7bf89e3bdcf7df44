// Stand-in for UnityEngine's AudioSource (the Unity engine is not on this machine): no sound device, it keeps
// the clip it was told to play.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
    }
}
