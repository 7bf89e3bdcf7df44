/*
 * A timer scheduler that keeps its entries in a list sorted by next due time, measured in DateTime
 * ticks (1 second = 10,000,000 ticks). The RunDelay, Run and Add variants take an entry from a
 * static pool, fill in its interval, run count and callback, and hand it to Add(NTimerGDate),
 * which stamps an absolute due time and inserts it in sorted order. Nothing fires except inside
 * Update. Update walks the list from the front: it drops entries flagged as removed, runs due
 * callbacks and re-inserts entries that still have runs left, then stops at the first entry not
 * yet due. Entries that finish or are removed go back to the pool only when autoRecycle is true;
 * the _My variants turn that off and return the entry so the caller can keep holding it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RENNOTIA
{
    public class NTimerS
    {
        //time: 延迟 time 秒后执行一次
        public NTimerGDate RunDelay_My(float time, Action<NTimerGDate> runFn)
        {
            // Seconds are converted to ticks, so 0.5 s becomes 5,000,000. A _firstTime of -1 makes
            // Add use _interval as the first delay. Because autoRecycle is false, the entry is
            // dropped from the list after its single run but is never pooled, so the returned
            // reference is not reused by a later GetItem.
            NTimerGDate t = GetItem();
            t._interval = Convert.ToInt64(time * 10000000);
            t._runCount = 1;
            t._runFn = runFn;
            t._firstTime = -1;
            t.autoRecycle = false;
            Add(t);

            return t;
        }

        /// <summary>
        /// Same one-shot delay, but the entry stays poolable and is not returned, so the caller has
        /// no handle to pass to Remove.
        /// </summary>
        public void RunDelay(float time, Action<NTimerGDate> runFn)
        {
            NTimerGDate t = GetItem();
            t._interval = Convert.ToInt64(time * 10000000);
            t._runCount = 1;
            t._runFn = runFn;
            t._firstTime = -1;
            Add(t);
        }

        #region Time:s

        /// <summary>
        /// add timeFn 执行事件
        /// </summary>
        /// <param name="interval">执行周期  s</param>
        /// <param name="runCount">执行次数</param>
        /// <param name="runFn"></param>
        /// <param name="firstInterval">第一次执行时间 s</param>
        public void Run(float interval, int runCount, Action<NTimerGDate> runFn, float firstInterval)
        {
            // firstInterval sets the first delay separately from the period. 0 means the entry is
            // due on the first Update after the current tick. A negative value makes Add fall back
            // to the interval.
            NTimerGDate t = GetItem();
            t._interval = Convert.ToInt64(interval * 10000000);
            t._runCount = runCount;
            t._runFn = runFn;
            t._firstTime = Convert.ToInt64(firstInterval * 10000000);
            Add(t);
        }

        public NTimerGDate Run_My(float interval, int runCount, Action<NTimerGDate> runFn, float firstInterval)
        {
            // Same as Run, but returns the entry and keeps it out of the pool when it finishes.
            NTimerGDate t = GetItem();
            t._interval = Convert.ToInt64(interval * 10000000);
            t._runCount = runCount;
            t._runFn = runFn;
            t._firstTime = Convert.ToInt64(firstInterval * 10000000);
            t.autoRecycle = false;
            Add(t);

            return t;
        }

        //runCount 为0时,无限运行
        public NTimerGDate Add(float interval, int runCount, Action<NTimerGDate> runFn, float firstInterval)
        {
            // The returned entry keeps autoRecycle true, so after its last run or removal it is
            // enqueued in the pool and may be handed out again by GetItem.
            NTimerGDate t = GetItem();
            t._interval = Convert.ToInt64(interval * 10000000);
            t._runCount = runCount;
            t._runFn = runFn;
            t._firstTime = Convert.ToInt64(firstInterval * 10000000);
            Add(t);

            return t;
        }

        public void Add(NTimerGDate d)
        {
            // The due time is absolute. For example, with now = T and _firstTime = 20,000,000, the
            // entry is due at T + 2 s.
            if (d._firstTime >= 0)
            {
                d._nextTime = DateTime.Now.Ticks + d._firstTime;
            }
            else
            {
                d._nextTime = DateTime.Now.Ticks + d._interval;
            }
            AddTimerG(d);
        }

        //按下次执行时间排序
        private void AddTimerG(NTimerGDate d)
        {
            // Linear insertion keeps the list ascending by _nextTime, and the strict < puts an
            // equal time after existing ones, so ties fire in insertion order. The empty case is
            // separate because the loop body would never run on a count of 0.
            if (_timerGs.Count == 0)
            {
                _timerGs.Add(d);
            }
            else
            {
                for (int i = 0; i < _timerGs.Count; i++)
                {
                    if (d._nextTime < _timerGs[i]._nextTime)
                    {
                        _timerGs.Insert(i, d);
                        break;
                    }
                    else if (i == _timerGs.Count - 1)
                    {
                        _timerGs.Add(d);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// remove Fn
        /// </summary>
        public void Remove(NTimerGDate timeGDate)
        {
            // Only flags the entry. The entry is unlinked and recycled when a later Update pass
            // reaches it, and until then it never fires again, because isRemove is tested before
            // the due check.
            if (timeGDate != null)
                timeGDate.isRemove = true;
        }
        #endregion
        NTimerGDate _temp;
        int _i;
        /// <summary>
        /// Must stay sorted ascending by _nextTime, because Update stops at the first entry that is
        /// not due.
        /// </summary>
        public List<NTimerGDate> _timerGs = new List<NTimerGDate>();

        /// <summary>
        /// Drops every entry without flagging or recycling it, so none of them return to the pool.
        /// </summary>
        public void Clear()
        {
            _timerGs.Clear();
        }

        public void Update()
        {
            // Read once so every due test in the pass compares against the same instant.
            long now = DateTime.Now.Ticks;
            for (_i = 0; _i < _timerGs.Count; _i++)
            {
                _temp = _timerGs[_i];
                if (_temp.isRemove)
                {
                    _timerGs.RemoveAt(_i);
                    // The following entry has shifted into index _i, so stepping back makes the
                    // loop visit it next.
                    _i--;
                    RecycleItem(_temp);
                }
                else if (now > _temp._nextTime) //时间到
                {
                    // The callback may call Remove, Clear or schedule new timers, which is why the
                    // list is re-checked before index _i is touched again.
                    if (_temp._runFn != null)
                        _temp._runFn(_temp);//执行 可能执行时remove()
                    // The next time advances from the scheduled time, not from now, so lateness
                    // does not drift. For example, with a 1 s interval, due at T and run at T+0.3
                    // s, the next run is at T+1 s.
                    _temp._nextTime += _temp._interval;
                    // An entry with interval 0 or less runs once a pass and waits for the next one.
                    if (_temp._interval <= 0) _temp._nextTime = now;
                    if (_timerGs.Count == 0)
                    {
                        break;
                    }
                    if (_i >= _timerGs.Count)
                    {
                        Debug.LogError("NTimerG 异常: _i >= _timerGs.Count");
                        break;
                    }
                    // The entry is taken out so AddTimerG can put it back at its new sorted
                    // position.
                    _timerGs.RemoveAt(_i); //先从队列删除
                    _i--;

                    // A run count of 0 or less is never decremented, so the entry repeats
                    // indefinitely. Otherwise, with runCount 3 the third run brings it to 0, and
                    // the entry is recycled instead of re-inserted.
                    if (_temp._runCount <= 0)
                    {
                    }
                    else
                    {
                        _temp._runCount--;
                        if (_temp._runCount <= 0)
                        {
                            RecycleItem(_temp);
                            continue;
                        }
                    }
                    // Re-inserted at or after its sorted spot, it may be visited again in this
                    // same pass, but only while its new time is still before the pass began.
                    AddTimerG(_temp); //重新几率到下个执行时间

                }
                else
                {
                    // The list is sorted, so no later entry can be due either.
                    break;
                }
            }
        }

        #region cache Pool
        /// <summary>
        /// Shared by every NTimerS instance. Access is locked here.
        /// </summary>
        static Queue<NTimerGDate> _cache_ds = new Queue<NTimerGDate>();
        //unfinish 不需要循环回收,否则有幽魂存在,需要循环回收
        public static NTimerGDate GetItem()
        {
            // Dequeues until it finds an entry that is flagged removed and has no callback; any
            // other dequeued entry is discarded rather than put back. Init clears all fields,
            // including setting autoRecycle back to true. An empty pool yields a new instance.
            lock (_cache_ds)
            {
                while (_cache_ds.Count > 0)
                {
                    NTimerGDate d = _cache_ds.Dequeue();
                    if (d.isRemove)
                    {
                        if (d._runFn == null)
                        {
                            d.Init();
                            return d;
                        }
                    }
                }
            }
            return new NTimerGDate();
        }

        public static void RecycleItem(NTimerGDate d)
        {
            // Entries with autoRecycle false are only forgotten by the caller. Setting isRemove
            // and nulling _runFn is exactly what GetItem checks before reusing an entry.
            if (!d.autoRecycle)
            {
                return;
            }
            d.isRemove = true;
            d._ex = null;
            d._runFn = null;
            lock (_cache_ds)
            {
                _cache_ds.Enqueue(d);
            }
        }
        #endregion

        /// <summary>
        /// All time fields are in ticks. _nextTime is an absolute DateTime.Now.Ticks value, while
        /// the others are durations.
        /// </summary>
        public class NTimerGDate
        {
            public long _firstTime;//第一次执行延迟
            public long _interval;
            /// <summary>
            /// Runs left. 0 or less means unlimited.
            /// </summary>
            public int _runCount;
            public Action<NTimerGDate> _runFn;

            public long _nextTime;
            public bool isRemove;//在NTimerG中剔除
            /// <summary>
            /// Set to false by the _My variants, so RecycleItem skips the entry.
            /// </summary>
            public bool autoRecycle = true;

            /// <summary>
            /// Only ever cleared here, by Init and by RecycleItem.
            /// </summary>
            public object _ex;

            public NTimerGDate()
            {
            }

            public void Init()
            {
                _firstTime = 0;
                _interval = 0;
                _runCount = 0;
                _runFn = null;
                _nextTime = 0;
                isRemove = false;
                autoRecycle = true;
                _ex = null;
            }
        }
    }
}
