/*
 * Base for the OGUI event components: it caches its gameObject in Awake for subclasses to pass to
 * listeners, provides CanClick for subclasses to filter pointer events, and has an empty virtual
 * Clear that subclasses extend to drop their own listeners.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Origami.OGUI
{
    /// <summary>
    /// <para>所有事件的基类</para>
    /// <para>主要定义了所有相关事件共同的部分</para>
    /// </summary>
    public class OEventBase : UIBehaviour
    {
        [Tooltip("启用鼠标左键点击")]
        public bool EnableLeftButton = true;

        [Tooltip("启用鼠标右键点击")]
        public bool EnableRightButton;

        [Tooltip("启用鼠标滚轮点击")]
        public bool EnableMiddleButton;

        [Tooltip("启用多点触碰")]
        public bool EnableMultipoint;

        protected GameObject o_GameObject;

        /// <summary>
        /// Rejects a left, right or middle press whose flag is off, and any event while more than
        /// one touch is down unless EnableMultipoint is set; with the defaults only the left button
        /// with at most one touch passes.
        /// </summary>
        protected bool CanClick(PointerEventData e)
        {
            if(!EnableLeftButton && e.button == PointerEventData.InputButton.Left)
            {
                return false;
            }
            if(!EnableRightButton && e.button == PointerEventData.InputButton.Right)
            {
                return false;
            }
            if(!EnableMiddleButton && e.button == PointerEventData.InputButton.Middle)
            {
                return false;
            }

            if(!EnableMultipoint && Input.touchCount >1)
            {
                return false;
            }

            return true;
        }

        protected override void Awake()
        {
            base.Awake();
            o_GameObject = gameObject;
        }

        /// <summary>
        /// <para>清除所有的事件相应委托</para>
        /// <para>防止可能出现的循环引用问题</para>
        /// </summary>
        public virtual void Clear() { }
    }
}
