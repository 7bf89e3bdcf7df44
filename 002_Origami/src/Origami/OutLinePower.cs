/*
 * Draws an outline by copying each character quad Multiple times, each copy offset by Distance in
 * an evenly spaced direction and tinted with Color. The original quads are appended after the
 * copies. It needs an OText on the same object, whose MeshAlpha scales the outline alpha so the
 * outline fades with the text.
 */
namespace Origami
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    [AddComponentMenu("UI/Effects/OutLinePower")]
    public class OutLinePower : BaseMeshEffect
    {
        [Range(4f, 100f)] [SerializeField] public int Multiple = 4;
        [SerializeField] public float Distance = 1f;
        [SerializeField] public Color Color = Color.black;
        private OText _text;
        private byte _alpha;
        List<UIVertex> _temp = new List<UIVertex>();

        public override void ModifyMesh(VertexHelper vh) {
            if (!IsActive() || vh.currentVertCount == 0) return;
            // The OText is looked up once and cached; without one, an error is logged and the mesh
            // is left unchanged.
            if (_text == null) { _text = GetComponent<OText>(); if (_text == null) { Debug.LogError("Missing Text Component"); return; } }
            // For example, Color.a 1 and MeshAlpha 0.5 give 127.
            _alpha = (byte)(Color.a * _text.MeshAlpha * 255);
            List<UIVertex> vs = new List<UIVertex>();
            vh.GetUIVertexStream(vs);
            _temp.Clear();
            // Copies go first and originals last, so the later triangles of the text draw over the
            // outline.
            for (int i = 0; i < vs.Count; i += 6) AddLine(vs[i + 0], vs[i + 1], vs[i + 2], vs[i + 3], vs[i + 4], vs[i + 5]);
            for (int i = 0; i < vs.Count; i++) AddUIVertex(vs[i]);
            vh.Clear();
            vh.AddUIVertexTriangleStream(_temp);
        }

        public void AddLine(UIVertex v0, UIVertex v1, UIVertex v2, UIVertex v3, UIVertex v4, UIVertex v5) {
            // With Multiple 4 the angles are 0, 90, 180 and 270 degrees: right, up, left and down.
            float sq = 360f / Multiple; for (int i = 0; i < Multiple; i++) AddUIVertex(v0, v1, v2, v3, v4, v5, sq * i);
        }
        public void AddUIVertex(UIVertex v0, UIVertex v1, UIVertex v2, UIVertex v3, UIVertex v4, UIVertex v5, float sq) {
            AddUIVertex(v0, sq); AddUIVertex(v1, sq); AddUIVertex(v2, sq);
            AddUIVertex(v3, sq); AddUIVertex(v4, sq); AddUIVertex(v5, sq);
        }
        public void AddUIVertex(UIVertex v, float sq) {
            // Degrees are turned into radians before cos and sin give the offset direction.
            v.position.x += Mathf.Cos((sq / 180) * Mathf.PI) * Distance; v.position.y += Mathf.Sin((sq / 180) * Mathf.PI) * Distance;
            v.color = Color;
            v.color.a = _alpha;
            AddUIVertex(v);
        }
        public void AddUIVertex(UIVertex v) => _temp.Add(v);




    }
}
