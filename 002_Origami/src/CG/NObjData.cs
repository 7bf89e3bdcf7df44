/*
 * Tracks the lifetime of one pooled scene object and hands it back to its owner for reuse. Init
 * stores the recycle callback and caches the transform and GameObject. ResetRecycle starts a
 * delayed self-recycle on the shared timer, or defers it to OnEnable when the object is inactive.
 * RecycleMe clears the extra payload fields and runs the callbacks once. Every reset and every
 * recycle bumps _key_RecycleID, and a timer calls RecycleMe only if the key still matches the one
 * it captured. InitNew must be called before reuse, because a recycled instance ignores both
 * timers and further RecycleMe calls.
 */
using UnityEngine;
using System;


namespace CG
{

    /// <summary>
    /// 管理数据
    /// </summary>
    public class NObjData : MonoBehaviour
    {


        public string _name;


        /// <summary>
        /// Delay for the timed self-recycle; a value of zero or less disables it.
        /// </summary>
        public float _recycleTime = 3;

        /// <summary>
        /// 是否已经回收了
        /// </summary>
        private bool _isRecycled = false;
        public bool IsRecycled { get { return _isRecycled; } }

        public Action<NObjData> _fn_Recycle;
        public Action F_RecycleEnd;


        //--------------------------



        [HideInInspector]
        public Transform _t;
        [HideInInspector]
        public GameObject _g;

        [HideInInspector]
        public int _exID;
        [HideInInspector]
        public string _exS;

        [HideInInspector]
        public object _ex;
        [HideInInspector]
        public object[] _exs;



        //--------------------------

        /// <summary>
        /// 初始知
        /// </summary>
        /// <param name="name"></param>
        /// <param name="fn_Recycle"></param>
        public void Init(string name, Action<NObjData> fn_Recycle)
        {
            _name = name;
            _fn_Recycle = fn_Recycle;
            _t = transform;
            _g = gameObject;
        }

        /// <summary>
        /// 新启用则会调用
        /// </summary>
        public void InitNew()
        {
            _isRecycled = false;
        }

        /// <summary>
        /// 是否为类
        /// </summary>
        /// <returns></returns>
        public bool IsNull()
        {
            return _t == null;
        }


        /// <summary>
        /// 是否可见
        /// </summary>
        public bool IsVisible
        {
            get
            {
                if (_g != null)
                {
                    return _g.activeSelf;
                }
                else
                {
                    return gameObject.activeSelf;
                }
            }
            set
            {
                if (_g != null)
                {
                    _g.SetActive(value);
                }
                else
                {
                    gameObject.SetActive(value);
                }
            }
        }


        private bool _isOnEnable = false;
        void OnEnable()
        {
            if (_isOnEnable)
            {
                _isOnEnable = false;
                ResetRecycle();
            }
        }


        /// <summary>
        /// 重置生存时间
        /// </summary>
        public void ResetRecycle()
        {
            // Example: with _recycleTime 3, a reset at time 0 sets the key to 1 and schedules a
            // timer; a second reset at time 1 sets it to 2. The first timer fires at 3, sees 1 ≠ 2
            // and does nothing, and the second recycles at 4.
            _key_RecycleID++;

            // An inactive or uninitialised object only sets _isOnEnable, so the next OnEnable
            // calls ResetRecycle again and schedules the timer then.
            if (_g == null || !_g.activeSelf)
            {
                _isOnEnable = true;
                return;
            }
            else
            {
                IE_Recycle();
            }
        }


        /// <summary>
        /// 重置生存时间
        /// </summary>
        public void ResetRecycleTime(float time)
        {
            _recycleTime = time;
            ResetRecycle();
        }


        private int _key_RecycleID = 0;

        private RENNOTIA.NTimerS.NTimerGDate _runT;
        /// <summary>
        /// 指定时间回收自己的协程
        /// </summary>
        private void IE_Recycle()
        {

            if (_isRecycled)
            {
                return;
            }

            int id = _key_RecycleID;

            if (_recycleTime <= 0f)
            {
                return;
            }

            _runT = RENNOTIA.NApp._timer.RunDelay_My(_recycleTime, (e) =>
            {
                _runT = null;

                //已经有新的协程重启
                if (id != _key_RecycleID)
                {
                    return;
                }
                //回收自己
                RecycleMe();
            });
        }


        /// <summary>
        /// 回收自己
        /// </summary>
        public void RecycleMe()
		{
			if (_isRecycled)
			{
				return;
			}
			_isRecycled = true;




            _exID = 0;
            _exS = null;
            _ex = null;
            _exs = null;



            //强制删除指定时间回收的代理 20180604
            if (_runT != null)
            {
                // Marks the pending timer for removal. The key bump below would also turn it into
                // a no-op.
                _runT.isRemove = true;
                _runT=null;
            }



            _key_RecycleID++;

            // Without Init, _t is null and neither callback runs, although the object still counts
            // as recycled.
            if (_t == null)
            {
                return;
            }


            //回收函数
            if (_fn_Recycle != null)
			{
				_fn_Recycle(this);
			}


			if (F_RecycleEnd != null)
			{
				F_RecycleEnd();
			}
		}
    }
}
