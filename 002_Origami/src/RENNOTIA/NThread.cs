/*
 * Lets any thread queue actions, which NApp's Update then runs on the main thread in order.
 */
using System;
using System.Collections.Generic;

namespace RENNOTIA
{
    /// <summary>
    /// 主线程执行队列, 由 NApp 每帧执行
    /// </summary>
    public class NThread
    {
        private static Queue<Action> _queue = new Queue<Action>();

        public static void RunOnMainThread(Action fn)
        {
            lock (_queue)
            {
                _queue.Enqueue(fn);
            }
        }

        public static void Update()
        {
            Action fn;
            while (true)
            {
                // The lock covers only the dequeue, so an action can queue more work, and that
                // work runs in the same drain.
                lock (_queue)
                {
                    if (_queue.Count == 0)
                    {
                        return;
                    }
                    fn = _queue.Dequeue();
                }
                fn();
            }
        }
    }
}
