// Stand-in for UnityEngine.UI's Graphic, MaskableGraphic and BaseMeshEffect (the Unity engine is not on this machine):
// a graphic fills a VertexHelper in OnPopulateMesh, each mesh effect on the object edits it, and the result is kept in
// renderedStream (what the renderer would draw). Changes mark the graphic dirty; dirty graphics rebuild at the frame's end.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        static readonly HashSet<Graphic> _dirty = new HashSet<Graphic>();
        static Graphic()
        {
            FrameDriver.Rebuild += RebuildDirty;
            FrameDriver.Resetting += _dirty.Clear;
        }

        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        // 渲染结果: 三个顶点一个三角形
        [System.NonSerialized] public readonly List<UIVertex> renderedStream = new List<UIVertex>();

        public virtual Color color { get { return m_Color; } set { m_Color = value; SetVerticesDirty(); } }
        public virtual Material material { get { return m_Material; } set { m_Material = value; SetVerticesDirty(); } }
        public RectTransform rectTransform
        {
            get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); }
        }

        protected override void OnEnable() { SetVerticesDirty(); }
        protected override void OnDisable() { _dirty.Remove(this); }

        public virtual void SetVerticesDirty()
        {
            if (IsActive()) _dirty.Add(this);
        }

        protected virtual void UpdateGeometry()
        {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (BaseMeshEffect e in GetComponents<BaseMeshEffect>()) e.ModifyMesh(vh);
            vh.GetUIVertexStream(renderedStream);
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            AddQuad(vh, rectTransform.rect, 1);
        }

        // 一个矩形: v0 左下(最小角), v1 右下, v2 右上(最大角), v3 左上; uv 从 0 到 uMax
        internal void AddQuad(VertexHelper vh, Rect r, float uMax)
        {
            UIVertex v = UIVertex.simpleVert;
            v.color = color;
            UIVertex v0 = v, v1 = v, v2 = v, v3 = v;
            v0.position = new Vector3(r.x, r.y, 0); v0.uv0 = new Vector2(0, 0);
            v1.position = new Vector3(r.x + r.width, r.y, 0); v1.uv0 = new Vector2(uMax, 0);
            v2.position = new Vector3(r.x + r.width, r.y + r.height, 0); v2.uv0 = new Vector2(uMax, 1);
            v3.position = new Vector3(r.x, r.y + r.height, 0); v3.uv0 = new Vector2(0, 1);
            vh.AddQuad(v0, v1, v2, v3);
        }

        static void RebuildDirty()
        {
            Graphic[] list = new Graphic[_dirty.Count];
            _dirty.CopyTo(list);
            _dirty.Clear();
            foreach (Graphic g in list)
            {
                if (g != null && g.IsActive()) g.UpdateGeometry();
            }
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        protected override void OnEnable() { Dirty(); }
        protected override void OnDisable() { Dirty(); }
        void Dirty()
        {
            Graphic g = GetComponent<Graphic>();
            if (g != null) g.SetVerticesDirty();
        }
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
