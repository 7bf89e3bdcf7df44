/*
 * Reports press and release on this UI element after filtering both through CanClick. Each event
 * that passes goes first to the static OnAllPress shared by all instances, then to OnDownEvent or
 * OnUpEvent, and last to OnPressEvent, with true for down and false for up.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Origami.OGUI
{
    /// <summary>
    /// <para>按压事件</para>
    /// <para>按下与弹起</para>
    /// </summary>
    public class OEventPress : OEventBase, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// 当按压的事件
        /// </summary>
        public static OActions<PointerEventData, bool> OnAllPress = new OActions<PointerEventData, bool>();

        /// <summary>
        /// 按下
        /// </summary>
        public OActions<OEventPress, PointerEventData> OnDownEvent = new OActions<OEventPress, PointerEventData>();

        /// <summary>
        /// 弹起
        /// </summary>
        public OActions<OEventPress, PointerEventData> OnUpEvent = new OActions<OEventPress, PointerEventData>();

        /// <summary>
        /// 当按压的事件
        /// </summary>
        public OActions<OEventPress, PointerEventData, bool> OnPressEvent = new OActions<OEventPress, PointerEventData, bool>();

        /// <summary>
        /// 触发时的函数
        /// </summary>
        public virtual void OnPointerDown(PointerEventData e)
        {
            if(!CanClick(e))
            {
                return;
            }
            OnAllPress.Run(e, true);
            OnDownEvent.Run(this, e);
            OnPressEvent.Run(this, e, true);
        }

        /// <summary>
        /// 离开时的函数
        /// </summary>
        public virtual void OnPointerUp(PointerEventData e)
        {
            // The filter is checked again on release, so if a second touch arrives while pressed
            // and EnableMultipoint is off, the down was reported but this up is dropped.
            if(!CanClick(e))
            {
                return;
            }

            OnAllPress.Run(e,false);
            OnUpEvent.Run(this, e);
            OnPressEvent.Run(this, e, false);
        }

        /// <summary>
        /// The static OnAllPress is left as it is here.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            OnDownEvent.Clear();
            OnUpEvent.Clear();
            OnPressEvent.Clear();
        }
    }
}
