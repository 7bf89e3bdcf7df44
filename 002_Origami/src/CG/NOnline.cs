/*
 * Keeps a static deadline 50 seconds past Unity's Time.time. Check renews it once it has passed,
 * and ResetCounter posts the renewal to the main thread when it is called from another thread.
 */
using System;

namespace CG
{
    public class NOnline
    {
        public static float _time = 0;
        /// <summary>
        /// 重置计数
        /// </summary>
        public static void ResetCounter(bool isMainThread)
        {
            if (isMainThread)
            {
                _time = UnityEngine.Time.time + 50;
            }
            else
            {
                // Time.time is read only inside this main-thread callback.
                RENNOTIA.NThread.RunOnMainThread(() =>
                {
                    _time = UnityEngine.Time.time + 50;
                });
            }
        }



        private static Action kg;
        /// <summary>
        /// 检测计数
        /// </summary>
        public static void Check()
        {
            if (_time > UnityEngine.Time.time)
            {
                return;
            }
            ResetCounter(true);
        }
    }
}
