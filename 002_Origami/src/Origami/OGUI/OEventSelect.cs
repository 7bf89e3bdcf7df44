/*
 * Forwards the EventSystem's selection and navigation callbacks to one OActions each, passing the
 * cached gameObject and the event data. Select and deselect arrive as this object becomes or stops
 * being the EventSystem's selected object, while update-selected, move, submit and cancel reach it
 * only while it is selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Origami.OGUI
{
    /// <summary>
    /// 选择控制事件
    /// </summary>
    public class OEventSelect : OEventBase, ISelectHandler, IDeselectHandler, IUpdateSelectedHandler
        , IMoveHandler, ISubmitHandler, ICancelHandler
    {
        /// <summary>
        /// 按下取消按钮时触发
        /// </summary>
        public OActions<GameObject, BaseEventData> OnCancelEvent = new OActions<GameObject, BaseEventData>();

        /// <summary>
        /// 变为非焦点的事件
        /// </summary>
        public OActions<GameObject, BaseEventData> OnDeselectEvent = new OActions<GameObject, BaseEventData>();

        /// <summary>
        /// 光标在事件system触发时移动
        /// </summary>
        public OActions<GameObject, AxisEventData> OnMoveEvent = new OActions<GameObject, AxisEventData>();

        /// <summary>
        /// 获得焦点时触发
        /// </summary>
        public OActions<GameObject, BaseEventData> OnSelectEvent = new OActions<GameObject, BaseEventData>();

        /// <summary>
        /// 按下提交按钮
        /// </summary>
        public OActions<GameObject, BaseEventData> OnSubmitEvent = new OActions<GameObject, BaseEventData>();

        /// <summary>
        /// 处于选中状态时每帧触发
        /// </summary>
        public OActions<GameObject, BaseEventData> OnUpdateSelectedEvent = new OActions<GameObject, BaseEventData>();

        /// <summary>
        /// Unlike the other OGUI handlers, these methods are not virtual, so a subclass cannot
        /// override them.
        /// </summary>
        public void OnCancel(BaseEventData e)
        {
            OnCancelEvent.Run(o_GameObject, e);
        }

        public void OnDeselect(BaseEventData e)
        {
            OnDeselectEvent.Run(o_GameObject, e);
        }

        /// <summary>
        /// Move carries AxisEventData, so listeners can read the navigation direction from it.
        /// </summary>
        public void OnMove(AxisEventData e)
        {
            OnMoveEvent.Run(o_GameObject, e);
        }

        public void OnSelect(BaseEventData e)
        {
            OnSelectEvent.Run(o_GameObject, e);
        }

        public void OnSubmit(BaseEventData e)
        {
            OnSubmitEvent.Run(o_GameObject, e);
        }

        /// <summary>
        /// This runs every frame while the object is selected, so listeners here are called far
        /// more often than the other selection events.
        /// </summary>
        public void OnUpdateSelected(BaseEventData e)
        {
            OnUpdateSelectedEvent.Run(o_GameObject, e);
        }
    }
}
