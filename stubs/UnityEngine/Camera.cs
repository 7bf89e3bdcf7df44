// Stand-in for UnityEngine's Camera and RectTransformUtility (engine not on this machine): an orthographic camera
// centred on its position whose 2 * orthographicSize world units fill the screen height.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        // 第一个启用的 MainCamera 标签相机
        public static Camera main
        {
            get
            {
                foreach (Behaviour b in FrameDriver._behaviours)
                {
                    if (b is Camera c && c.isActiveAndEnabled && c.tag == "MainCamera") return c;
                }
                return null;
            }
        }
        float PixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x * PixelsPerUnit + Screen.width / 2f, d.y * PixelsPerUnit + Screen.height / 2f, d.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return transform.position + new Vector3((s.x - Screen.width / 2f) / PixelsPerUnit, (s.y - Screen.height / 2f) / PixelsPerUnit, s.z);
        }
    }

    public static class RectTransformUtility
    {
        // 屏幕点 -> 矩形的本地坐标 (无相机时屏幕点即世界点)
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            localPoint = world - rect.position;
            return true;
        }
    }
}
