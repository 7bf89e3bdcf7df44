/*
 * Reports the pointer entering and leaving this UI element. Each callback raises its own action
 * first and then OnPassEvent, with true for enter and false for exit, so one listener can handle
 * both.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Origami.OGUI
{
    /// <summary>
    /// <para>经过事件</para>
    /// <para>添加至ui物体后就可以监听光标进入离开UI事件</para>
    /// </summary>
    public class OEventPass : OEventBase, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// ui进入事件
        /// </summary>
        public OActions<GameObject, PointerEventData> OnEnterEvent = new OActions<GameObject, PointerEventData>();

        /// <summary>
        /// ui离开事件
        /// </summary>
        public OActions<GameObject, PointerEventData> OnExitEvent = new OActions<GameObject, PointerEventData>();

        /// <summary>
        /// 触发进入离开时触发 进入真离开假
        /// </summary>
        public OActions<GameObject, PointerEventData, bool> OnPassEvent = new OActions<GameObject, PointerEventData, bool>();

        /// <summary>
        /// ui进入事件
        /// </summary>
        public virtual void OnPointerEnter(PointerEventData e)
        {
            // These callbacks skip CanClick, so the button and multi-touch flags have no effect on
            // hover.
            OnEnterEvent.Run(o_GameObject, e);
            OnPassEvent.Run(o_GameObject, e, true);
        }

        /// <summary>
        /// ui离开事件
        /// </summary>
        public virtual void OnPointerExit(PointerEventData e)
        {
            OnExitEvent.Run(o_GameObject, e);
            OnPassEvent.Run(o_GameObject, e, false);
        }
    }
}
