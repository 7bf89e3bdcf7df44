/*
 * Forwards each UGUI scroll callback, such as a mouse-wheel move over this element, to
 * OnScrollEvent with the cached gameObject, without going through CanClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Origami.OGUI
{
    /// <summary>
    /// <para>滚动事件</para>
    /// <para>对于使用了UGUI滚动条的可以做一些附加操作</para>
    /// </summary>
    public class OEventScroll : OEventBase, IScrollHandler
    {
        /// <summary>
        /// 鼠标滚轮事件
        /// </summary>
        public OActions<GameObject,PointerEventData> OnScrollEvent = new OActions<GameObject, PointerEventData>();

        public virtual void OnScroll(PointerEventData e)
        {
            OnScrollEvent.Run(o_GameObject, e);
        }
    }
}
