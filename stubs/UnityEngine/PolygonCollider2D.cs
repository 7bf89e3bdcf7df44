// Stand-in for UnityEngine's PolygonCollider2D (the Unity engine is not on this machine): a polygon in the object's
// local space, placed at the transform's world position; OverlapPoint is a point-in-polygon test.
namespace UnityEngine
{
    public class PolygonCollider2D : Behaviour
    {
        public Vector2[] points = new Vector2[0];

        public bool OverlapPoint(Vector2 point)
        {
            Vector2 p = point - (Vector2)transform.position;
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                Vector2 a = points[i], b = points[j];
                // 射线法: 向右的水平射线穿过边的次数为奇数则在内
                if ((a.y > p.y) != (b.y > p.y) && p.x < a.x + (p.y - a.y) * (b.x - a.x) / (b.y - a.y)) inside = !inside;
            }
            return inside;
        }
    }
}
