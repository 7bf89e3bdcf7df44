// Stand-in for UnityEngine.UI.VertexHelper, the mesh a UI graphic fills (the Unity engine is not on this machine):
// kept as a triangle stream, three vertices a triangle.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        readonly List<UIVertex> _stream = new List<UIVertex>();

        public int currentVertCount { get { return _stream.Count; } }
        public void Clear() { _stream.Clear(); }
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(_stream);
        }
        public void AddUIVertexTriangleStream(List<UIVertex> verts) { _stream.AddRange(verts); }
        // 一个矩形: v0 v1 v2, v2 v3 v0
        public void AddQuad(UIVertex v0, UIVertex v1, UIVertex v2, UIVertex v3)
        {
            _stream.AddRange(new[] { v0, v1, v2, v2, v3, v0 });
        }
    }
}
