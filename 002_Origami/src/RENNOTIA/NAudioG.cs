/*
 * Plays a sound by name from the Sound folder on one shared AudioSource, created on first use; a
 * new sound replaces and restarts whatever is playing.
 */
using CG;
using UnityEngine;

namespace RENNOTIA
{
    //音效
    public class NAudioG
    {
        private static AudioSource _src;

        //加载音效并播放
        public static void PlaySound(string name)
        {
            NRes.Load_AudioClip("Sound/" + name, (clip) =>
            {
                // A destroyed source also compares equal to null, so it gets recreated.
                if (_src == null)
                {
                    _src = new GameObject("NAudioG").AddComponent<AudioSource>();
                }
                _src.clip = clip;
                _src.Play();
            });
        }
    }
}
