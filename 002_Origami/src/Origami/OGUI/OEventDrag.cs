/*
 * Forwards the four UGUI drag callbacks to matching OActions, each given the cached gameObject and
 * the event data. The EventSystem calls them in order: OnInitializePotentialDrag when a press
 * starts, OnBeginDrag once movement passes the drag threshold, OnDrag on each move, and OnEndDrag
 * on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Origami.OGUI
{
    /// <summary>
    /// 拖动事件 在UGUI的状态为任意 可以点击的状态就可以检测到拖动
    /// </summary>
    public class OEventDrag : OEventBase,IBeginDragHandler
        , IDragHandler, IEndDragHandler, IInitializePotentialDragHandler
    {
        /// <summary>
        /// 可能开始拖拽时触发
        /// </summary>
        public OActions<GameObject,PointerEventData> OnInitDragEvent = new OActions<GameObject, PointerEventData>();

        /// <summary>
        /// 拖拽开始
        /// </summary>
        public OActions<GameObject, PointerEventData> OnBeginEvent = new OActions<GameObject, PointerEventData>();

        /// <summary>
        /// 拖拽事件  也就是拖拽过程
        /// </summary>
        public OActions<GameObject, PointerEventData> DragUpdateEvent = new OActions<GameObject, PointerEventData>();

        /// <summary>
        /// 拖拽结束
        /// </summary>
        public OActions<GameObject, PointerEventData> OnEndEvent = new OActions<GameObject, PointerEventData>();

        /// <summary>
        /// There is no CanClick check here, so the button and touch flags from the base class do
        /// not filter drags.
        /// </summary>
        public virtual void OnInitializePotentialDrag(PointerEventData e)
        {
            OnInitDragEvent.Run(o_GameObject, e);
        }

        public virtual void OnBeginDrag(PointerEventData e)
        {
            OnBeginEvent.Run(o_GameObject, e);
        }

        public virtual void OnDrag(PointerEventData e)
        {
            DragUpdateEvent.Run(o_GameObject, e);
        }

        public virtual void OnEndDrag(PointerEventData e)
        {
            OnEndEvent.Run(o_GameObject, e);
        }
    }
}
