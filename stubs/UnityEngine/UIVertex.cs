// Stand-in for UnityEngine's UIVertex, one vertex of a UI mesh (the Unity engine is not on this machine).
namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
        public static readonly UIVertex simpleVert = new UIVertex { color = new Color32(255, 255, 255, 255) };
    }
}
