using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace Origami.Help
{
    /// <summary>
    /// Unity 线程
    /// </summary>
    public class OThread : MonoBehaviour
    {
        private static OThread I;
        /// <summary>
        /// This list is touched only on the main thread. The worker threads see only _missionPool,
        /// under its lock.
        /// </summary>
        List<Mission> _allMission = new List<Mission>();

        List<Thread> _allThread = new List<Thread>();
        Queue<Mission> _missionPool = new Queue<Mission>();
        public int MaxThread = 1;

        private void OnDestroy()
        {
            I = null;
            for (var i = 0; i < _allThread.Count; i++)
            {
                try
                {
                    // Abort can throw on platforms or threads that do not support it. Any such
                    // error is swallowed so that shutdown continues.
                    _allThread[i].Abort();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 创建线程管理
        /// </summary>
        public static void Create()
        {
            // Reuses an existing ThreadTag object or component, so only one runner exists. Awake
            // sets I.
            if (I == null)
            {
                var g = GameObject.Find("ThreadTag");
                if (g == null)
                {
                    g = new GameObject("ThreadTag");
                }

                var t = g.GetComponent<OThread>();
                if (t == null)
                {
                    t = g.AddComponent<OThread>();
                }
            }
        }

        void Awake()
        {
            DontDestroyOnLoad(this);
            I = this;
            // The threads are created but not started until a mission arrives.
            for (int i = 0; i < MaxThread; i++)
            {
                _allThread.Add(new Thread(RunThreadStart));
            }

            // Update stays off until AddMission turns it on, so there is no per-frame polling
            // while idle.
            enabled = false;
        }

        /// <summary>
        /// 任务池内任务数量 
        /// </summary>
        int MinssionPoolCount
        {
            get
            {
                lock (_missionPool)
                {
                    return _missionPool.Count;
                }
            }
        }

        /// <summary>
        /// 从列队顶部取一个任务 
        /// </summary>
        Mission MinssionPoolDequeue
        {
            get
            {
                lock (_missionPool)
                {
                    if (_missionPool.Count > 0)
                    {
                        return _missionPool.Dequeue();
                    }
                    // 队列已空, 本线程即将退出: 换上一个未启动的新线程, 让 AddMission 能再启动
                    _allThread[_allThread.IndexOf(Thread.CurrentThread)] = new Thread(RunThreadStart);
                    return null;
                }
            }
        }

        /// <summary>
        /// 线程入口函数
        /// </summary>
        public void RunThreadStart()
        {
            // The empty check and the dequeue take the lock together, so two workers never race
            // for the last mission.
            Mission m;
            while ((m = MinssionPoolDequeue) != null)
            {
                // Each worker runs until the queue is empty and then exits. A thread that has
                // stopped cannot be restarted, so it leaves a fresh one in its place.
                m.RunMissionEvent();
            }
        }

        /// <summary>
        /// 添加一个任务
        /// </summary>
        /// <param name="m"></param>
        void AddMission(Mission m)
        {
            _allMission.Add(m);
            lock (_missionPool)
            {
                _missionPool.Enqueue(m);
            }

            enabled = true;

            for (int i = 0; i < _allThread.Count; i++)
            {
                // Starts at most as many threads as there are queued missions.
                if (MinssionPoolCount > i)
                {
                    if ((_allThread[i].ThreadState & (ThreadState.Unstarted | ThreadState.Stopped)) != 0)
                    {
                        // Only a thread that has not started yet or has stopped is started. A
                        // stopped thread is swapped for a fresh one first.
                        if ((_allThread[i].ThreadState & ThreadState.Stopped) != 0)
                        {
                            _allThread[i] = new Thread(RunThreadStart);
                        }
                        _allThread[i].Start();
                    }
                }
            }
        }
        /// <summary>
        /// 添加一个任务 开线新运行 回调函数运行在当前线程Unity
        /// </summary>
        /// <param name="runAc">线程运行委托</param>
        /// <param name="fnAc">线程所属委托</param>
        public static void Run(Action runAc, Action fnAc)
        {
            var m = new Mission();
            m.MissionEvent = runAc;
            m.OnCompleteEvent = fnAc;
            // Makes sure the runner exists before use, so Run can be called without any setup
            // step.
            Create();
            I.AddMission(m);
        }


        void Update()
        {
            for (int i = 0; i < _allMission.Count; i++)
            {
                // The completion callback always runs here on the main thread, never on the worker
                // thread.
                if (_allMission[i].IsComplete)
                {
                    _allMission[i].RunOnCompleteEvent();
                    _allMission.RemoveAt(i);
                    i--;
                    // Update switches itself off only once no mission is left in the list.
                    if(_allMission.Count == 0)
                    {
                        enabled = false;
                    }
                }
            }
        }

        //线程任务
        public class Mission
        {
            /// <summary>
            /// 是否完成
            /// </summary>
            public bool IsComplete;

            /// <summary>
            /// 任务事件
            /// </summary>
            public Action MissionEvent;

            /// <summary>
            /// 回调事件
            /// </summary>
            public Action OnCompleteEvent;

            /// <summary>
            /// 线程运行
            /// </summary>
            public void RunMissionEvent()
            {
                try
                {
                    if (MissionEvent != null)
                    {
                        MissionEvent();
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                // The flag is set even when MissionEvent is null or throws, so the callback still
                // runs.
                IsComplete = true;
            }

            /// <summary>
            /// Unity 线程
            /// </summary>
            public void RunOnCompleteEvent()
            {
                if (OnCompleteEvent != null)
                {
                    OnCompleteEvent();
                }
            }
        }
    }
}
