using UnityEngine;

namespace RENNOTIA
{
    //程序入口: 引擎启动的组件
    public class NApp : MonoBehaviour
    {
        public static NApp I;
        public static NTimerS _timer;

        void Awake()
        {
            I = this;
            _timer = new NTimerS();
            gameObject.AddComponent<SUI>();
        }
        void Update()
        {
            _timer.Update();
            NThread.Update();
        }
    }
}
