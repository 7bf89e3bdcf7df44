/*
 * Listener lists for zero to three arguments. Handlers are kept in a plain list in the order they
 * were added. Run calls each handler from a snapshot, so a handler that adds or removes listeners
 * only affects the next Run. Remove drops only the first matching entry, so a handler added twice
 * still runs once after a single Remove.
 */
using System;
using System.Collections.Generic;

namespace Origami
{
    /// <summary>
    /// 监听列表: 同一处理函数重复 Add 会运行多次
    /// </summary>
    public class OActionsBase<T> where T : Delegate
    {
        protected List<T> _list = new List<T>();

        public void Add(T a)
        {
            _list.Add(a);
        }
        public void Remove(T a)
        {
            _list.Remove(a);
        }
        public void Clear()
        {
            _list.Clear();
        }
        //运行时可增删, 所以先复制
        protected T[] Copy()
        {
            return _list.ToArray();
        }
    }

    public class OActions : OActionsBase<Action>
    {
        public void Run()
        {
            // An exception from one handler stops the remaining handlers for this run.
            foreach (Action a in Copy()) a();
        }
    }

    public class OActions<T1> : OActionsBase<Action<T1>>
    {
        public void Run(T1 a1)
        {
            foreach (Action<T1> a in Copy()) a(a1);
        }
    }

    public class OActions<T1, T2> : OActionsBase<Action<T1, T2>>
    {
        public void Run(T1 a1, T2 a2)
        {
            foreach (Action<T1, T2> a in Copy()) a(a1, a2);
        }
    }

    public class OActions<T1, T2, T3> : OActionsBase<Action<T1, T2, T3>>
    {
        public void Run(T1 a1, T2 a2, T3 a3)
        {
            foreach (Action<T1, T2, T3> a in Copy()) a(a1, a2, a3);
        }
    }
}
