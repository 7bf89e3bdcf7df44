// Stand-in for UnityEngine's coroutines and yield instructions (the Unity engine is not on this machine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Yield instructions and the coroutine runner that FrameDriver steps; AsyncOperation.isDone
    /// can be set from within these stubs, while Unity's is read-only.
    /// </summary>
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour _owner;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        object _wait;
        float _until;
        int _frame;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }
        internal void Stop()
        {
            _done = true;
            _owner._coroutines.Remove(this);
            FrameDriver._coroutines.Remove(this);
        }
        // 当前阶段能否继续
        internal bool Ready(bool endOfFrame)
        {
            if (_done) return false;
            if (_wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (_wait == null) return _frame < Time.frameCount;
            if (_wait is WaitForSeconds) return Time.time >= _until;
            if (_wait is Coroutine c) return c._done;
            if (_wait is CustomYieldInstruction y) return !y.keepWaiting;
            if (_wait is AsyncOperation a) return a.isDone;
            return _frame < Time.frameCount;
        }
        internal void Step()
        {
            _frame = Time.frameCount;
            while (!_done)
            {
                IEnumerator top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (!more)
                {
                    _stack.Pop();
                    if (_stack.Count == 0) Stop();
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator e2 && !(cur is CustomYieldInstruction))
                {
                    _stack.Push(e2);
                    continue;
                }
                _wait = cur;
                if (cur is WaitForSeconds w) _until = Time.time + w._seconds;
                return;
            }
        }
    }
}
