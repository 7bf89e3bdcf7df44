// Stand-in for UnityEngine's immediate-mode GUI (the Unity engine is not on this machine): nothing is drawn;
// GUI.Label keeps what it was given so a run can read it, GUI.Button is never pressed.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIContent
    {
        public string text = string.Empty;
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
    }

    public static class GUI
    {
        public static readonly GUISkin skin = new GUISkin();
        // 本帧画出的标签
        public static readonly List<(Rect rect, string text)> labels = new List<(Rect, string)>();
        static GUI() { FrameDriver.Resetting += labels.Clear; }

        public static void Label(Rect position, GUIContent content, GUIStyle style)
        {
            labels.RemoveAll(l => l.rect.x == position.x && l.rect.y == position.y);
            labels.Add((position, content.text));
        }
        public static bool Button(Rect position, string text) { return false; }
    }
}
