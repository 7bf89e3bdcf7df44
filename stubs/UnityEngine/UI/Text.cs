// Stand-in for UnityEngine.UI's Text (the Unity engine is not on this machine): one quad per character with a plain
// advance of fontSize (a space is a quad collapsed to a point, "\n" starts a lower line), lines of fontSize height,
// placed by alignment and the wrap modes; preferredWidth/Height come from the same metrics.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        static readonly Font _arial = new Font { name = "Arial" };

        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] Font m_Font = _arial;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] TextAnchor m_Alignment;
        [SerializeField] HorizontalWrapMode m_HorizontalOverflow;
        [SerializeField] VerticalWrapMode m_VerticalOverflow;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; SetVerticesDirty(); } }
        public Font font { get { return m_Font; } set { m_Font = value; SetVerticesDirty(); } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; SetVerticesDirty(); } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; SetVerticesDirty(); } }
        public HorizontalWrapMode horizontalOverflow { get { return m_HorizontalOverflow; } set { m_HorizontalOverflow = value; SetVerticesDirty(); } }
        public VerticalWrapMode verticalOverflow { get { return m_VerticalOverflow; } set { m_VerticalOverflow = value; SetVerticesDirty(); } }

        public virtual float preferredWidth
        {
            get
            {
                int n = 0;
                foreach (string l in Lines(float.MaxValue)) n = System.Math.Max(n, l.Length);
                return n * m_FontSize;
            }
        }
        public virtual float preferredHeight
        {
            get { return Lines(m_HorizontalOverflow == HorizontalWrapMode.Wrap ? rectTransform.rect.width : float.MaxValue).Count * m_FontSize; }
        }

        // 按宽度折行
        List<string> Lines(float width)
        {
            var lines = new List<string>();
            foreach (string part in (m_Text ?? string.Empty).Split('\n'))
            {
                int start = 0;
                // A line breaks between any two characters once the next one would overflow,
                // whereas Unity's Text wraps at spaces between words where it can.
                for (int i = 1; i < part.Length; i++)
                {
                    if ((i - start + 1) * m_FontSize > width)
                    {
                        lines.Add(part.Substring(start, i - start));
                        start = i;
                    }
                }
                lines.Add(part.Substring(start));
            }
            return lines;
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            Rect r = rectTransform.rect;
            List<string> lines = Lines(m_HorizontalOverflow == HorizontalWrapMode.Wrap ? r.width : float.MaxValue);
            int fit = (int)(r.height / m_FontSize);
            if (m_VerticalOverflow == VerticalWrapMode.Truncate && lines.Count > fit) lines.RemoveRange(fit, lines.Count - fit);
            int h = (int)m_Alignment % 3, v = (int)m_Alignment / 3;
            float top = r.y + r.height - (r.height - lines.Count * m_FontSize) * v / 2f;
            for (int i = 0; i < lines.Count; i++)
            {
                float x = r.x + (r.width - lines[i].Length * m_FontSize) * h / 2f;
                float y = top - (i + 1) * m_FontSize;
                // Each char is drawn as it stands, so rich text tags, which Unity's Text parses by
                // default, become quads here.
                foreach (char c in lines[i])
                {
                    AddQuad(vh, c == ' ' ? new Rect(x, y, 0, 0) : new Rect(x, y, m_FontSize, m_FontSize), 1);
                    x += m_FontSize;
                }
            }
        }
    }
}

namespace UnityEngine
{
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }
}
