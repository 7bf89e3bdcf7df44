/*
 * Base window component that caches its GameObject and Transform in Awake; a subclass that
 * overrides Awake must call base, or both stay null.
 */
using UnityEngine;

namespace RENNOTIA
{
    //窗口基类
    public class SBaseUI : MonoBehaviour
    {
        public GameObject _g;
        public Transform _t;

        public virtual void Awake()
        {
            _g = gameObject;
            _t = transform;
        }
    }
}
