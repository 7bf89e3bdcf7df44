/*
 * Routes numbered events to registered handlers through a queue. AddEvent records each handler in
 * an owner index and in either an ID index or a name index, all under _lockObj, and the
 * RemoveEvent methods undo those entries. RunEvent and RunNewEvent copy the handler list for an ID
 * and enqueue one GEvent per handler, paired with the sender object; they do not call any handler
 * themselves. Handlers run only when some caller drains the queue with RunData_Get and calls Run
 * on each result, so they run on whichever thread does the draining. Only the ID index is read for
 * dispatch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace CG
{
    public class GEventM
    {
        private static GEventM _i; public static GEventM I { get { if (_i == null) { _i = new GEventM(); } return _i; } } public static void Dispose() { _i = new GEventM(); }
        //--------------------------------------------------------------
        public Queue<GEvent> _runData = new Queue<GEvent>();
        /// <summary>
        /// Guards _runData between the threads that enqueue dispatches and the thread that drains
        /// them.
        /// </summary>
        private object _lock_runData = new object();




        //--------------------------------------------------------------
        private Dictionary<object, bool> _data_enable = new Dictionary<object, bool>();
        /// <summary>
        /// Maps an owner to every registration it made, in insertion order; used for duplicate
        /// checks and for removal by owner.
        /// </summary>
        private Dictionary<object, List<GEventRun>> _data_owner = new Dictionary<object, List<GEventRun>>();
        /// <summary>
        /// Holds name-keyed registrations, those whose _eventName is non-empty. No method in this
        /// class dispatches from this index.
        /// </summary>
        private Dictionary<string, List<GEventRun>> _data_eventName = new Dictionary<string, List<GEventRun>>();
        /// <summary>
        /// Holds ID-keyed registrations in registration order. RunEvent and RunNewEvent read only
        /// this index, so a handler registered by name is never queued by them.
        /// </summary>
        private Dictionary<int, List<GEventRun>> _data_eventID = new Dictionary<int, List<GEventRun>>();
        /// <summary>
        /// Guards the enable flags and all three indexes; every add, remove and dispatch snapshot
        /// takes it.
        /// </summary>
        private object _lockObj = new object();
        //--------------------------------------------------------------
        private Queue<GEventRun> _tp_run = new Queue<GEventRun>();




        /// <summary>
        /// 获得一个运行数据
        /// </summary>
        /// <returns></returns>
        public GEvent RunData_Get()
        {
            // An empty queue yields null, so a drain loop can call this until it returns null.
            if (_runData.Count == 0)
            {
                return null;
            }
            lock (_lock_runData)
            {
                return _runData.Dequeue();
            }
        }

        /// <summary>
        /// Wraps a registration and its sender in a new GEvent. The sender may be null, in which
        /// case the GEvent reports IsOK and a No of 0.
        /// </summary>
        public void RunData_Add(GEventRun d, RENNOTIA.CmdSender c)
        {
            GEvent ec = new GEvent();
            ec._cmd = c;
            ec._event = d;
            lock (_lock_runData)
            {
                _runData.Enqueue(ec);
            }
        }






        //--------------------------------------------------------------




        /// <summary>
        /// 启用事件的响应
        /// </summary>
        public void EnableEvent(object e, bool bln)
        {
            // Keeps one flag per owner object. AddEventData sets it to true on each stored
            // registration, and RemoveEventByOwner deletes it. Dispatch does not check it; callers
            // read it through IsEnableEvent.
            lock (_lockObj)
            {
                bool oldb;
                if (_data_enable.TryGetValue(e, out oldb))
                {
                    _data_enable[e] = bln;
                }
                else
                {
                    _data_enable.Add(e, bln);
                }
            }
        }

        /// <summary>
        /// 事件的响应状态
        /// </summary>
        public bool IsEnableEvent(object e)
        {
            // Owners that were never registered, or were removed by RemoveEventByOwner, read as
            // disabled.
            lock (_lockObj)
            {
                bool oldb;
                if (_data_enable.TryGetValue(e, out oldb))
                {
                    return oldb;
                }
                else
                {
                    return false;
                }
            }
        }






        //--------------------------------------------------------------


        /// <summary>
        /// 添加事件
        /// </summary>
        public GEventRun AddEvent(object e, string eventName, System.Action<GEvent> fn)
        {
            // The returned record is the same object that is stored in the indexes. If
            // AddEventData finds an equal registration, the record is still returned but is never
            // stored.
            GEventRun eR = new GEventRun();
            eR._owner = e;
            eR._eventName = eventName;
            eR._fn = fn;
            AddEventData(eR);
            return eR;
        }
        /// <summary>
        /// 添加事件
        /// </summary>
        public GEventRun AddEvent(object e, int eventID, System.Action<GEvent> fn)
        {
            // Leaving _eventName at its empty default is what makes EventIsInt treat this record
            // as ID-keyed.
            GEventRun eR = new GEventRun();
            eR._owner = e;
            eR._eventID = eventID;
            eR._fn = fn;
            AddEventData(eR);
            return eR;
        }








        //--------------------------------------------------------------


        /// <summary>
        /// 添加事件
        /// </summary>
        private void AddEventData(GEventRun e)
        {
            // Rejects a registration when the same owner already holds one with the same key and
            // an equal delegate; delegate equality compares target and method. Example: calling
            // AddEvent(o, 5, f) twice leaves one entry in _data_owner[o] and one in
            // _data_eventID[5].
            lock (_lockObj)
            {
                List<GEventRun> list;
                if (_data_owner.TryGetValue(e._owner, out list))
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        GEventRun re = list[i];
                        // The kind of the existing entry decides which key is compared.
                        if (re.EventIsInt())
                        {
                            if (re._eventID == e._eventID && re._fn == e._fn)
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (re._eventName == e._eventName && re._fn == e._fn)
                            {
                                return;
                            }
                        }

                    }
                }
                else
                {
                    // The first registration for this owner creates its list.
                    list = new List<GEventRun>();
                    _data_owner[e._owner] = list;
                }
                list.Add(e);
                // This call is made while _lockObj is held. C# lock is re-entrant on the same
                // thread, so the nested lock inside EnableEvent does not block.
                EnableEvent(e._owner, true);

                // Each record goes into exactly one of the ID or name indexes. Lists are created
                // on first use and stay in the dictionary even after they become empty.
                if (e.EventIsInt())
                {
                    if (!_data_eventID.TryGetValue(e._eventID, out list))
                    {
                        list = new List<GEventRun>();
                        _data_eventID.Add(e._eventID, list);
                    }
                    list.Add(e);
                }
                else
                {
                    if (!_data_eventName.TryGetValue(e._eventName, out list))
                    {
                        list = new List<GEventRun>();
                        _data_eventName.Add(e._eventName, list);
                    }
                    list.Add(e);
                }
            }
        }







        /// <summary>
        /// 移除事件
        /// </summary>
        public void RemoveEventByOwner(object e)
        {
            // Drops the owner's list and enable flag, then removes each of its records from the ID
            // or name index by reference. Empty lists stay in those dictionaries, and unknown
            // owners are ignored.
            lock (_lockObj)
            {
                List<GEventRun> list;
                if (_data_owner.TryGetValue(e, out list))
                {

                    _data_owner.Remove(e);
                    if (_data_enable.ContainsKey(e))
                    {
                        _data_enable.Remove(e);
                    }
                    GEventRun re;
                    List<GEventRun> l2;
                    for (int i = 0; i < list.Count; i++)
                    {
                        re = list[i];
                        if (re.EventIsInt())
                        {
                            if (_data_eventID.TryGetValue(re._eventID, out l2))
                            {
                                l2.Remove(re);
                            }
                        }
                        else
                        {
                            if (_data_eventName.TryGetValue(re._eventName, out l2))
                            {
                                l2.Remove(re);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 移除事件
        /// </summary>
        public void RemoveEventByOwnerEvent(object e, int eventID)
        {
            // Removes every ID-keyed record of this owner that has the given ID, whatever its
            // delegate, and skips name-keyed records. The owner's list and enable flag remain even
            // if the list becomes empty.
            lock (_lockObj)
            {
                List<GEventRun> list;
                if (_data_owner.TryGetValue(e, out list))
                {
                    GEventRun re;
                    List<GEventRun> l2;
                    for (int i = 0; i < list.Count; i++)
                    {
                        re = list[i];
                        if (re.EventIsInt())
                        {
                            if (re._eventID != eventID)
                            {
                                continue;
                            }
                            list.RemoveAt(i);
                            // Steps back so the loop revisits the index that RemoveAt just shifted
                            // the next record into. Example: with [A(5), B(5)], removing A at 0
                            // sets i to -1, the loop moves it back to 0, and B is checked rather
                            // than skipped.
                            i--;
                            if (_data_eventID.TryGetValue(re._eventID, out l2))
                            {
                                l2.Remove(re);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 移除事件
        /// </summary>
        public void RemoveEventByOwnerEvent(object e, int eventID, System.Action<GEvent> fn)
        {
            // Removes only the first record that matches both the ID and the delegate, then
            // returns. AddEventData keeps such pairs unique per owner, so at most one can exist.
            lock (_lockObj)
            {
                List<GEventRun> list;
                if (_data_owner.TryGetValue(e, out list))
                {
                    GEventRun re;
                    List<GEventRun> l2;
                    for (int i = 0; i < list.Count; i++)
                    {
                        re = list[i];
                        if (re.EventIsInt())
                        {
                            if (re._eventID != eventID)
                            {
                                continue;
                            }
                            if (re._fn != fn)
                            {
                                continue;
                            }
                            list.RemoveAt(i);
                            i--;
                            if (_data_eventID.TryGetValue(re._eventID, out l2))
                            {
                                l2.Remove(re);
                            }
                            return;
                        }
                    }
                }
            }
        }




        /// <summary>
        /// 移除事件
        /// </summary>
        public void RemoveEventByOwnerEvent(object e, string eventName)
        {
            // Name-keyed counterpart of the ID overload: removes all of this owner's records with
            // the given name, regardless of delegate.
            lock (_lockObj)
            {
                List<GEventRun> list;
                if (_data_owner.TryGetValue(e, out list))
                {
                    GEventRun re;
                    List<GEventRun> l2;
                    for (int i = 0; i < list.Count; i++)
                    {
                        re = list[i];
                        if (re.EventIsInt())
                        {
                            continue;
                        }
                        if (re._eventName != eventName)
                        {
                            continue;
                        }
                        list.RemoveAt(i);
                        i--;
                        if (_data_eventName.TryGetValue(re._eventName, out l2))
                        {
                            l2.Remove(re);
                        }
                    }
                }
            }
        }




        /// <summary>
        /// 移除事件
        /// </summary>
        public void RemoveEventByOwnerEvent(object e, string eventName, System.Action<GEvent> fn)
        {
            // Removes the first record with this name and this delegate, then stops.
            lock (_lockObj)
            {
                List<GEventRun> list;
                if (_data_owner.TryGetValue(e, out list))
                {
                    GEventRun re;
                    List<GEventRun> l2;
                    for (int i = 0; i < list.Count; i++)
                    {
                        re = list[i];
                        if (re.EventIsInt())
                        {
                            continue;
                        }
                        if (re._eventName != eventName)
                        {
                            continue;
                        }
                        if (re._fn != fn)
                        {
                            continue;
                        }
                        list.RemoveAt(i);
                        i--;
                        if (_data_eventName.TryGetValue(re._eventName, out l2))
                        {
                            l2.Remove(re);
                        }
                        return;
                    }
                }
            }
        }




















        /// <summary>
        /// 运行事件
        /// </summary>
        /// <param name="c"></param>
        public void RunEvent(int eventID, RENNOTIA.CmdSender c)
        {
            // Queues one GEvent per handler registered for eventID, in registration order, all
            // sharing the sender c. The stored registration itself is queued, so GetRunArgs
            // returns whatever _runArgs that record holds. An ID with no handlers queues nothing.
            List<GEventRun> list;

            lock (_lockObj)
            {
                // The list is copied under the lock, so an add or remove from another thread
                // cannot alter it during the unlocked walk.
                if (!_data_eventID.TryGetValue(eventID, out list))
                {
                    return;
                }
                list = new List<GEventRun>(list);
            }

            GEventRun e;
            for (int i = 0; i < list.Count; i++)
            {
                e = list[i];
                RunData_Add(e, c);
            }
        }





        /// <summary>
        /// 发送新事件，用于全局事件的实现
        /// </summary>
        /// <param name="eventID"></param>
        /// <param name="c"></param>
        /// <param name="runArgs"></param>
        public void RunNewEvent(int eventID, RENNOTIA.CmdSender c, params object[] runArgs)
        {
            // Works like RunEvent, but queues a fresh copy of each registration that carries
            // runArgs, so the stored records stay unchanged. Every copy shares the same runArgs
            // array. Example: RunNewEvent(7, null, 1, "a") with two handlers queues two GEvents,
            // each with GetRunArgs() returning {1, "a"} and IsOK true because the sender is null.
            List<GEventRun> list;

            lock (_lockObj)
            {
                if (!_data_eventID.TryGetValue(eventID, out list))
                {
                    return;
                }
                list = new List<GEventRun>(list);
            }

            GEventRun e;
            for (int i = 0; i < list.Count; i++)
            {
                e = list[i];
                var ne = new GEventRun();
                ne._eventID = e._eventID;
                ne._eventName = e._eventName;
                ne._runArgs = runArgs;
                ne._fn = e._fn;
                ne._owner = e._owner;
                // Removing the owner later does not withdraw copies that are already queued,
                // because removal never touches _runData.
                RunData_Add(ne, c);
            }
        }
    }
}
