/*
 * Pools reusable objects: GetTemp hands out the oldest recycled instance or, when the queue is
 * empty, builds a new one with the create function, and Recycle queues an instance for reuse. The
 * optional callbacks run on every hand-out and every recycle, including freshly created objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Origami.Collections
{
    public class OTemp<T>
    {
        public OTemp(Func<T> createTemp, Action<T> onGet = null,Action<T> onRecycle = null)
        {
            _createAction = createTemp;
            _onGet = onGet;
            _onRecycle = onRecycle;
        }

        Func<T> _createAction;
        Action<T> _onGet;
        Action<T> _onRecycle;

        Queue<T> _temp = new Queue<T>();

        public T GetTemp()
        {
            T temp;
            if (_temp.Count > 0)
            {
                temp = _temp.Dequeue();
            }
            else
            {
                temp = _createAction();
            }
			if(_onGet != null)
			{
				_onGet(temp);
			}
            return temp;
        }

        public void Recycle(T temp)
        {
            _temp.Enqueue(temp);
			if(_onRecycle != null)
			{
				_onRecycle(temp);
			}
        }
    }
}
