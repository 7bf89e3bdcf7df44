/*
 * Forwards the UGUI drop callback, sent to this object when a drag is released over it, to
 * OnDropEvent along with the cached gameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Origami.OGUI
{
    /// <summary>
    /// <para>放置事件</para>
    /// <para>只有当前UI是处于拖动状态才触发</para>
    /// </summary>
    public class OEventDrog : OEventBase, IDropHandler
    {
        /// <summary>
        /// 触发当前UI的时候的事件
        /// </summary>
        public OActions<GameObject,PointerEventData> OnDropEvent = new OActions<GameObject, PointerEventData>();

        public virtual void OnDrop(PointerEventData e)
        {
            OnDropEvent.Run(o_GameObject, e);
        }
    }
}
