/*
 * Holds one handler registration: its owner, either an ID or a name, the callback, and optional
 * dispatch arguments.
 */
using System;
namespace CG
{
    public class GEventRun
    {
        public string _eventName = string.Empty;
        public int _eventID;
        public System.Action<GEvent> _fn;
        public object _owner;
        public object[] _runArgs;


        /// <summary>
        /// An empty name means the record is keyed by ID.
        /// </summary>
        public bool EventIsInt()
        {
            return _eventName == string.Empty;
        }


        public void Run(GEvent e)
        {
            if (_fn != null)
            {
                _fn(e);
            }
        }

    }
}
