/*
 * Component that publishes its most recent instance as a static in Awake.
 */
using UnityEngine;

namespace RENNOTIA
{
    //界面协程的宿主, 由启动创建
    public class SUI : MonoBehaviour
    {
        public static SUI I;

        void Awake()
        {
            I = this;
        }
    }
}
