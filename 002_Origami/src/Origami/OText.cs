/*
 * Shows either literal text or a string looked up in a shared key table, then rewrites the
 * generated mesh. Text and SetText set literal mode (IsSys). SetKey looks the key up in
 * DictStringData and formats the result with the stored arguments. InitDict_public fills that
 * table from a loaded byte stream with "table@key" keys. OnPopulateMesh runs base generation, then
 * letter spacing, then the character cut, then an optional alpha override. UpdateText rebuilds and
 * then lets SetFixView resize the RectTransform, including the extra width the spacing pass
 * recorded.
 */
namespace Origami {
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using Origami.OGUI;

    public class OText : Text, IUIMeshAlpha {
        [SerializeField] public bool IsSys;
        /// <summary>
        /// Arguments for string.Format when a table string is applied; null or empty means the
        /// string is used verbatim.
        /// </summary>
        private object[] _args;
        /// <summary>
        /// Shared by every instance; keys have the form "table@key" as built in InitDict_public.
        /// </summary>
        public static Dictionary<string, string> DictStringData = new Dictionary<string, string>();
        [SerializeField] public bool IsFixView;


        [TooltipAttribute("是否启用网格透明度调整")]
        [SerializeField]
        protected bool _enableAlpha;

        [SerializeField] protected bool o_CutEnable;
        [SerializeField] protected int o_CutNum;
        [SerializeField] protected int o_ViewNum;
        [SerializeField] protected float o_TextSpacing;
        /// <summary>
        /// Extra width of the widest spaced line, written by SetTextSpacing and added to the width
        /// in SetFixView.
        /// </summary>
        private float _spaceWidth;

        [SerializeField] protected string _value = string.Empty;
        [Range(0f, 1f)] [SerializeField] protected float _alpha = 1f;


        public string TextID { get { return _value; } set { _value = value; } }
        public bool IsUseMeshAlpha { get { return _enableAlpha; } set { _enableAlpha = value; } }

        public bool IsGray {
            get { return OGUIData.GetGrayState(material); }
            set { material = OGUIData.SetGrayState(value, material); }
        }
        public bool CutEnable { get { return o_CutEnable; } set { o_CutEnable = value; } }
        public int CutNum {
            get { return o_CutNum; }
            set {
                o_CutNum = value;

                // Setting the cut count rebuilds through the overridden UpdateGeometry, so in key
                // mode the table lookup runs again.
                UpdateGeometry();
            }
        }
        public int ViewNum { get { return o_ViewNum; } }
        public float TextSpacing { get { return o_TextSpacing; } set { o_TextSpacing = value; } }

        public float MeshAlpha {
            // With mesh alpha off, the color alpha is reported, so OutLinePower gets a fade factor
            // either way.
            get { if (IsUseMeshAlpha == false) return color.a; return _alpha; }
            set { _alpha = value; UpdateText(); }
        }
        #region 顶点重设///顶点重设///顶点重设 -》1形状 2间隔 3长度        

        /// <summary>底部网格-重生设定</summary>
        private void SetTextSpacing(VertexHelper vh) {
            // Reset first, so SetFixView adds nothing when spacing is off.
            _spaceWidth = 0; if (o_TextSpacing == 0) return;

            List<UIVertex> vs = new List<UIVertex>();
            List<UIVertex> vs2 = new List<UIVertex>();
            vs.Clear(); vs2.Clear(); vh.GetUIVertexStream(vs);
            List<List<Word>> lines = new List<List<Word>>();
            Word lastWord = null;
            // The stream holds six vertices (two triangles) per character quad. Zero-width quads
            // are dropped from the rebuilt mesh. A quad whose left x is not past the previous one
            // starts a new line; otherwise the previous quad's Width becomes the gap between their
            // left edges.
            for (int i = 0; i < vs.Count; i += 6) {
                Word word = new Word(vs[i], vs[i + 1], vs[i + 2], vs[i + 3], vs[i + 4], vs[i + 5]);
                if (word.IsWord == false) continue;
                if (lastWord == null) { lines.Add(new List<Word>()); lines[lines.Count - 1].Add(word); }
                else if (word.V0.position.x > lastWord.V0.position.x) { lastWord.Width = word.V0.position.x - lastWord.V0.position.x; lines[lines.Count - 1].Add(word); }
                else { lines.Add(new List<Word>()); lines[lines.Count - 1].Add(word); }
                lastWord = word;
            }
            for (int i = 0; i < lines.Count; i++) {
                List<Word> words = lines[i]; SortLine(words);
                // Starting at minus the spacing gives (n-1) gaps per line: 3 characters with
                // spacing 2 give 4.
                float width = -TextSpacing;
                for (int j = 0; j < words.Count; j++) { width += TextSpacing; vs2.Add(words[j].V0); vs2.Add(words[j].V1); vs2.Add(words[j].V2); vs2.Add(words[j].V3); vs2.Add(words[j].V4); vs2.Add(words[j].V5); }
                if (_spaceWidth < width) _spaceWidth = width;
            }

            // The mesh now holds only the kept, shifted quads.
            vh.Clear(); vh.AddUIVertexTriangleStream(vs2);
        }
        public class Word {
            public Word(UIVertex v0, UIVertex v1, UIVertex v2, UIVertex v3, UIVertex v4, UIVertex v5) {
                V0 = v0; V1 = v1; V2 = v2; V3 = v3; V4 = v4; V5 = v5;
            }
            public UIVertex V0, V1, V2, V3, V4, V5; public float Width;
            /// <summary>
            /// A quad whose V0 and V1 share x has no width, so nothing would be drawn.
            /// </summary>
            public bool IsWord { get { return V0.position.x != V1.position.x; } }
            public void AddX(float x) {
                Vector3 offset = new Vector3(x, 0, 0);
                V0.position += offset; V1.position += offset; V2.position += offset;
                V3.position += offset; V4.position += offset; V5.position += offset;
            }
            public void SetX(float x) { AddX(x - V0.position.x); }
        }

        /// <summary>
        /// The nine anchors fall into three groups by horizontal position; the vertical part does
        /// not affect spacing.
        /// </summary>
        public void SortLine (List<Word> ws) {
            switch (alignment) {
                case TextAnchor.LowerLeft:
                case TextAnchor.MiddleLeft:
                case TextAnchor.UpperLeft: SortLeft(ws); break;
                case TextAnchor.LowerRight:
                case TextAnchor.MiddleRight:
                case TextAnchor.UpperRight: SortRight(ws); break;
                case TextAnchor.LowerCenter:
                case TextAnchor.MiddleCenter:
                case TextAnchor.UpperCenter: SortCenter(ws); break;
            }
        }
        /// <summary>左对齐</summary>
        private void SortLeft(List<Word> ws) {
            // Character i moves right by i gaps; with spacing 2 the offsets are 0, 2, 4.
            for (int i = 0; i < ws.Count; i++) ws[i].AddX(i * o_TextSpacing);
        }
        /// <summary>右对齐</summary>
        private void SortRight(List<Word> ws) {
            // The last character stays put and earlier ones move left; three characters with
            // spacing 2 move by -4, -2, 0.
            for (int i = ws.Count - 1; i >= 0; i--) ws[i].AddX((i + 1 - ws.Count) * o_TextSpacing);
        }
        /// <summary>居中对齐</summary>
        private void SortCenter(List<Word> ws) {
            if (ws.Count < 2) return;
            // The line is re-laid from its old midpoint minus half its new span. With first V0.x
            // 0, last V1.x 30, 3 characters and spacing 2, the span is 34 and x starts at -17 + 15
            // = -2. Each quad is then placed at x and x advances by its Width plus the spacing;
            // this relies on the Width values set while splitting lines.
            float x = -(ws[ws.Count - 1].V1.position.x - ws[0].V0.position.x + (ws.Count - 1) * o_TextSpacing) / 2f;
            x += (ws[ws.Count - 1].V1.position.x + ws[0].V0.position.x) / 2f;
            for (int i = 0; i < ws.Count; i++) { ws[i].SetX(x); x = x + ws[i].Width + o_TextSpacing; }
        }

        private void SetCutText(VertexHelper m) {
            // Keeps the first o_CutNum visible quads and counts every visible one in o_ViewNum;
            // with 10 visible characters and CutNum 4, 4 are drawn and ViewNum is 10.
            if (!o_CutEnable) return;

            List<UIVertex> vs = new List<UIVertex>();
            List<UIVertex> vs2 = new List<UIVertex>();
            vs.Clear(); m.GetUIVertexStream(vs);
            // The mesh is cleared before the loop, so CutNum 0 leaves it empty.
            m.Clear();
            int viewNum = 0;
            o_ViewNum = 0; vs2.Clear();
            for (int i = 0; i < vs.Count; i += 6) {
                if (vs[i + 1].position == vs[i + 2].position) continue;
                if (viewNum < o_CutNum) { vs2.Add(vs[i]); vs2.Add(vs[i + 1]); vs2.Add(vs[i + 2]); vs2.Add(vs[i + 3]); vs2.Add(vs[i + 4]); vs2.Add(vs[i + 5]); viewNum++; }
                o_ViewNum++;
            }
            m.AddUIVertexTriangleStream(vs2);
        }

        #endregion


        //核心
        protected override void OnPopulateMesh(VertexHelper vh) {
            // Order matters: spacing reads the base quads, the cut sees the already spaced stream,
            // and alpha is applied last so it covers every kept vertex.
            base.OnPopulateMesh(vh);
            SetTextSpacing(vh);
            SetCutText(vh);

            if (!_enableAlpha) return;
            List<UIVertex> vs = new List<UIVertex>();
            vh.GetUIVertexStream(vs);
            List<UIVertex> vsReturn = new List<UIVertex>();
            for (int i = 0; i < vs.Count; i++) {
                UIVertex vertex = vs[i];
                // This replaces the vertex alpha instead of multiplying it; 0.5 gives 127.
                vertex.color.a = (byte)(_alpha * 255f);
                vsReturn.Add(vertex);
            }
            vh.Clear();
            vh.AddUIVertexTriangleStream(vsReturn);
        }

        public void SetKey(string key, params object[] args) {
            // Switches to key mode, so UpdateGeometry will use the table.
            IsSys = false; _args = args; _value = key;
            UpdateText();
        }
        public void SetArgs(params object[] args) {
            _args = args; UpdateText();
        }
        public string Text {
            get { return m_Text; }
            // Switches to literal mode, so UpdateGeometry skips the table.
            set { IsSys = true; m_Text = value; UpdateText(); }
        }
        public Material UIMaterial { get { return material; } set { material = value; } }
        /// <summary>
        /// The arguments are applied once here and not stored in _args.
        /// </summary>
        public void SetText(string text, params object[] args) { Text = string.Format(text, args); }

        #region 字符串字典

        protected override void UpdateGeometry() {
            // Literal text goes straight to base generation.
            if (IsSys) { base.UpdateGeometry(); return; }

            // On a table hit the entry overwrites m_Text, then UpdateArgs formats it with any
            // stored arguments. A miss leaves the text as it was.
            string s;
            if (DictStringData.TryGetValue(_value, out s)) {
                m_Text = s; UpdateArgs(); base.UpdateGeometry();
            }
        }
        private void UpdateArgs() {
            // Without arguments, braces in the table string are not treated as format items.
            if (_args == null || _args.Length == 0) {
                return;
            }
            m_Text = string.Format(m_Text, _args);
        }

        #endregion
        public void UpdateText() {
            // An inactive text neither rebuilds nor resizes.
            if (!IsActive())
                return;
            UpdateGeometry();
            SetFixView();
        }
        public void SetFixView() {
            // Wrapped horizontal text takes its height from preferredHeight, and truncated
            // vertical text takes its width from preferredWidth. Overflow modes keep the current
            // size, and the spacing width is added last.
            if (IsFixView) {
                var rect = GetComponent<RectTransform>();
                float width = rect.sizeDelta.x;
                float heigth = rect.sizeDelta.y;
                switch (horizontalOverflow) {
                    case HorizontalWrapMode.Wrap: heigth = preferredHeight; break;
                    case HorizontalWrapMode.Overflow: break;
                }
                switch (verticalOverflow) {
                    case VerticalWrapMode.Truncate: width = preferredWidth; break;
                    case VerticalWrapMode.Overflow: break;
                }
                rect.sizeDelta = new Vector2(width + _spaceWidth, heigth);
            }
        }
        #region 预处理
        public override float preferredHeight {
            get {
                // Non-dynamic fonts get one extra scaled line: fontSize 32, font size 16 and
                // lineHeight 20 add 40.
                if (!font.dynamic) return base.preferredHeight + (fontSize * 1f / font.fontSize) * font.lineHeight;
                return base.preferredHeight;
            }
        }
        #endregion
        #region 初始化

        public static void InitDict_public(System.Action endFn) {
            // The table is emptied before the asynchronous load, so lookups miss until the
            // callback has filled it.
            DictStringData.Clear(); string path = RENNOTIA.NPath.GetTxtPath_public();
            CG.NResBase.Load_Bytes(path, (byte[] b) => {
                b = CG.Tool.ZAScmodel.Log3(b);
                // The stream holds a table count, then for each table a name, an entry count and
                // key/value pairs. A duplicate "table@key" makes Dictionary.Add throw before endFn
                // runs.
                var os = new Aio.OctetsStream(Aio.Octets.Wrap(b)); int n = os.UnmarshalSize();

                for (int i = 0; i < n; i++) {
                    string tabName = os.UnmarshalString();
                    int n2 = os.UnmarshalSize();
                    for (int j = 0; j < n2; j++) {
                        string key = string.Format("{0}@{1}", tabName, os.UnmarshalString());
                        string value = os.UnmarshalString();
                        DictStringData.Add(key, value);
                    }
                }
                // endFn runs only after every entry has been added.
                endFn?.Invoke();
            });
        }

        #endregion
        #region UI脚本、初始化
        /// <summary>
        /// TextID = Text结构在Excel中的键值，以@连接标题和一级目录的方式进行
        /// </summary>
        #endregion
    }
}
