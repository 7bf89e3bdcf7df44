// Stand-in for UnityEngine's Material, Sprite, Font and CanvasGroup (the Unity engine is not on this machine):
// plain holders of what the UI reads from them.
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    // 动态字体 dynamic = true; 位图字体带自己的字号和行高
    public class Font : Object
    {
        public bool dynamic = true;
        public int fontSize;
        public int lineHeight;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }
}
