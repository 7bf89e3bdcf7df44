/*
 * Two helpers for a component type on a GameObject: AddAloneComponent returns the existing one or
 * adds it, and DestroyComponent removes the first one found at once through DestroyImmediate
 * rather than at frame end.
 */
using System;
using UnityEngine;

namespace Origami.Help
{
    /// <summary>
    /// 帮助函数
    /// </summary>
    public class OHelp
    {
        /// <summary>
        /// 唯一化组建 若组建已经被创建 则直接返回， 若没有则创建
        /// </summary>
        public static T AddAloneComponent<T>(GameObject g) where T : Component
        {
            T o = g.GetComponent<T>();
            if (o == null)
                o = g.AddComponent<T>();
            return o;
        }

        public static void DestroyComponent<T>(GameObject g) where T : Component
        {
            T o = g.GetComponent<T>();
            if (o != null)
                UnityEngine.Object.DestroyImmediate(o);
        }
    }
}
