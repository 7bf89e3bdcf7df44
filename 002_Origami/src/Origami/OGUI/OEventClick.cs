/*
 * Handles UGUI pointer clicks: a click that passes CanClick goes first to the static OnAllClick
 * shared by every instance, then to OnClickEvent when IsUsingAction is true, or to OnClickEventBan
 * when it is false, so listeners can still react to clicks on a switched-off element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Origami.OGUI
{
    /// <summary>
    /// <para>点击事件</para>
    /// <para>若IsUsingAction false 则所有事件都会响应OnClickEventBan</para>
    /// </summary>
    public class OEventClick : OEventBase, IPointerClickHandler
    {
        /// <summary>
        /// 所有的点击事件
        /// </summary>
        public static OActions<PointerEventData> OnAllClick = new OActions<PointerEventData>();

        /// <summary>
        /// 自动触发的事件
        /// </summary>
        public OActions<OEventClick, PointerEventData> OnClickEvent = new OActions<OEventClick, PointerEventData>();

        /// <summary>
        /// 被禁止时触发
        /// </summary>
        public OActions<OEventClick, PointerEventData> OnClickEventBan = new OActions<OEventClick, PointerEventData>();

        /// <summary>
        /// 是否启用自动触发
        /// </summary>
        public bool IsUsingAction = true;

        public virtual void OnPointerClick(PointerEventData e)
        {
            if(!CanClick(e))
            {
                return;
            }

            OnAllClick.Run(e);

            if (IsUsingAction)
            {
                OnClickEvent.Run(this, e);
            }
            else
            {
                OnClickEventBan.Run(this, e);
            }
        }

        /// <summary>
        /// Clears only this instance's lists; the static OnAllClick, shared by all instances, is
        /// kept.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            OnClickEvent.Clear();
            OnClickEventBan.Clear();
        }
    }
}
