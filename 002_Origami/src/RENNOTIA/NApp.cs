/*
 * Entry component that drives startup and the per-frame loop. Awake publishes the instance,
 * creates the timer and adds the SUI host. Start loads the text table, then shows the login
 * background, with NWUpdateCheck.Show passed on as its callback. Each frame, Update ticks the
 * timer, drains NThread's queue and dispatches pending events. ResetGame disposes the windows and
 * resources and can start over.
 */
using Origami;
using UnityEngine;

namespace RENNOTIA
{
    //程序入口: 引擎启动的组件
    public class NApp : MonoBehaviour
    {
        public static NApp I;
        public static NTimerS _timer;
        public bool _isInitEnd;

        void Awake()
        {
            I = this;
            _timer = new NTimerS();
            gameObject.AddComponent<SUI>();
        }
        void Start()
        {
            StartGame();
        }
        //启动: 文本表, 登录背景, 检查更新
        void StartGame()
        {
            //加载文本表
            OText.InitDict_public(delegate ()
            {
                Debug.Log(string.Format("[启动] 文本表 {0} 条", OText.DictStringData.Count));
                NWLogin_Bg.Show(NWUpdateCheck.Show);
            });
        }
        //启动的一步 (检查更新) 结束, 启动完成
        public void InitEnd_One()
        {
            _isInitEnd = true;
            Debug.Log("[启动] 完成");
        }
        //更新后: 关掉窗口, 卸载资源, 在新文件上重新启动
        public static void ResetGame(bool reStart)
        {
            NWUpdateCheck.Dispose();
            NWUpdateSelect.Dispose();
            NWUpdateStart.Dispose();
            NWLogin_Bg.Dispose();
            NWConfirm_Tip.Dispose();
            NWConfirm_Check.Dispose();
            NWMsg_Mini.Dispose();
            CG.NRes.Dispose();
            // Cleared before any restart; InitEnd_One sets it again once startup finishes.
            I._isInitEnd = false;
            if (reStart)
            {
                I.StartGame();
            }
        }
        void Update()
        {
            _timer.Update();
            NThread.Update();
            //事件分发: 只发给启用了响应的所有者
            CG.GEvent e;
            // Events are pulled until RunData_Get returns null; an event whose owner has handling
            // disabled is skipped and not kept for later.
            while ((e = CG.GEventM.I.RunData_Get()) != null)
            {
                if (CG.GEventM.I.IsEnableEvent(e._event._owner))
                {
                    e.Run();
                }
            }
        }
    }
}
