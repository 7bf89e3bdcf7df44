/*
 * ScrollRect that re-raises scroll and drag events through OActions lists and tests whether an
 * item rectangle overlaps its view. Each override runs the base ScrollRect handling first, so
 * listeners see the state after the base handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Origami
{
    /// <summary>
    /// 事件
    /// </summary>
    public class OScrollView : ScrollRect
    {
        private RectTransform _rt;

        public OActions<PointerEventData> onScroll = new OActions<PointerEventData>();
        public OActions<PointerEventData> onBeginDrag = new OActions<PointerEventData>();
        public OActions<PointerEventData> onDrag = new OActions<PointerEventData>();
        public OActions<PointerEventData> onEndDrag = new OActions<PointerEventData>();

        protected override void Awake()
        {
            base.Awake();
            // Cached for IsInScrollView, which depends on Awake having run.
            _rt = GetComponent<RectTransform>();
        }

        /// <summary>
        /// Drops every listener on all four events.
        /// </summary>
        public void ClearAction()
        {
            onScroll.Clear();
            onBeginDrag.Clear();
            onDrag.Clear();
            onEndDrag.Clear();
        }
        
        public override void OnScroll(PointerEventData data)
        {
            base.OnScroll(data);
            onScroll.Run(data);
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
            onBeginDrag.Run(eventData);
        }

        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            onDrag.Run(eventData);
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            onEndDrag.Run(eventData);
        }

        /// <summary>
        /// The view rectangle is built from its canvas position, its size scaled by areaAdd and its
        /// pivot. A 400x300 view with areaAdd 1.5 is tested as 600x450, so values above 1 widen the
        /// tested area.
        /// </summary>
        public bool IsInScrollView(Collections.ORect itemRect, float areaAdd = 1)
        {
            Vector2 temp = UIRoot.GetCanvasPos(_rt.position);
            Collections.ORect scrollRect = new Collections.ORect(temp, _rt.rect.size * areaAdd, _rt.pivot);
            return scrollRect.OverlapRect(itemRect);
        }

    }
}
