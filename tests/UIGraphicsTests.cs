/*
 * Checks image and text graphics by reading the vertices they produce through renderedStream. Ui
 * creates a bare component on a new RectTransform object, whose default 100×100 rect spans -50 to
 * 50 on each axis in the asserts; Sp makes a named blank sprite, and Span gives the lowest and
 * highest vertex coordinate on one axis. Table builds a text-table file for the tests that load
 * texts from persistentDataPath.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Origami;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 图形与文字: OImage, ORawImage, OutLinePower, OText (读渲染出的顶点流)
public class UIGraphicsTests : TestBase
{
    static T Ui<T>(string name = "ui") where T : Component
    {
        return new GameObject(name, typeof(RectTransform)).AddComponent<T>();
    }

    static Sprite Sp(string name)
    {
        Sprite s = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
        s.name = name;
        return s;
    }

    static (float min, float max) Span(List<UIVertex> s, bool y)
    {
        return (s.Min(v => y ? v.position.y : v.position.x), s.Max(v => y ? v.position.y : v.position.x));
    }

    [Fact]
    public void OImage_TakesSpritesByNameFromItsAtlas()
    {
        var atlas = new GameObject("atlas").AddComponent<OAtlas>();
        // _sprites order matters: "b" is index 1 in atlas and index 0 in other.
        atlas._sprites.Add(Sp("a"));
        atlas._sprites.Add(Sp("b"));
        var other = new GameObject("other").AddComponent<OAtlas>();
        other._sprites.Add(Sp("b"));
        OImage img = Ui<OImage>();
        img._atlasObject = atlas.gameObject;

        img.SpriteName = "b";
        Assert.Same(atlas._sprites[1], img.sprite);
        // 换图集时按原名重新找
        img.Atlas = other;
        Assert.Same(other._sprites[0], img.sprite);
        img.SetAtlas(atlas, "a");
        Assert.Equal("a", img.SpriteName);
        img.Atlas = null;
        Assert.Null(img.sprite);
    }

    [Fact]
    public void OImage_MeshAlphaReplacesVertexAlpha()
    {
        OImage img = Ui<OImage>();
        img.color = new Color(1, 1, 1, 0.8f);
        Frames(1);
        // Vertex alpha is the colour alpha as a byte: 0.8 × 255 = 204.
        Assert.Equal(204, img.renderedStream[0].color.a);

        img.IsUseMeshAlpha = true;
        img.MeshAlpha = 0.5f;
        // Six vertices, two triangles for one quad, each carrying the mesh alpha: 0.5 × 255 =
        // 127.5, stored as 127.
        Assert.Equal(6, img.renderedStream.Count);
        Assert.All(img.renderedStream, v => Assert.Equal(127, v.color.a));
        img.Alpha = 0.2f;
        Assert.Equal(0.2f, img.Alpha);
        Assert.Equal(0.2f, img.color.a);
    }

    [Theory]
    [InlineData(OImage.Symmetric.Horizontal, 50f, -50f)]
    [InlineData(OImage.Symmetric.Vertical, -50f, 50f)]
    [InlineData(OImage.Symmetric.All, 50f, 50f)]
    public void OImage_MirrorsAboutTheRectCentre(OImage.Symmetric s, float x0, float y0)
    {
        OImage img = Ui<OImage>();
        img.SpriteSymmetric = s;

        // Vertex 0 keeps uv (0, 0) but moves to the mirrored corner: x flips for Horizontal, y for
        // Vertical, both for All.
        UIVertex v0 = img.renderedStream[0];
        Assert.Equal(new Vector3(x0, y0, 0), v0.position);
        Assert.Equal(Vector2.zero, v0.uv0);
    }

    [Theory]
    [InlineData(OImage.EmFillForward.LeftToRight, false, -50f, -20f, 0f, 0.3f)]
    [InlineData(OImage.EmFillForward.RightToLeft, false, 20f, 50f, 0.7f, 1f)]
    [InlineData(OImage.EmFillForward.TopToButtom, true, 20f, 50f, 0.7f, 1f)]
    [InlineData(OImage.EmFillForward.ButtomToTop, true, -50f, -20f, 0f, 0.3f)]
    public void OImage_FillKeepsAPartAlongEachDirection(OImage.EmFillForward f, bool y, float min, float max, float uvMin, float uvMax)
    {
        OImage img = Ui<OImage>();
        img.FillForward = f;
        // On the 100-unit rect a fill of 0.3 keeps 30 units at the start edge, for example -50 to
        // -20 for LeftToRight with uv cut to the same 0 to 0.3 share; TopToButtom keeps 20 to 50
        // at the top.
        img.FillValue = 0.3f;

        List<UIVertex> s = img.renderedStream;
        Assert.Equal(6, s.Count);
        var (a, b) = Span(s, y);
        Assert.Equal(min, a, 3);
        Assert.Equal(max, b, 3);
        Assert.Equal(uvMin, s.Min(v => y ? v.uv0.y : v.uv0.x), 3);
        Assert.Equal(uvMax, s.Max(v => y ? v.uv0.y : v.uv0.x), 3);
        // A fill of 0 draws nothing at all.
        img.FillValue = 0;
        Assert.Empty(img.renderedStream);
    }

    [Fact]
    public void GrayIsAMaterialAndSwitchingBackRestoresTheOldOne()
    {
        OImage img = Ui<OImage>();
        var mine = new Material();
        img.UIMaterial = mine;

        img.IsGray = true;
        Assert.True(img.IsGray);
        Assert.NotSame(mine, img.material);
        // A second true must not store the gray material as the one to restore.
        img.IsGray = true;
        img.IsGray = false;
        Assert.False(img.IsGray);
        Assert.Same(mine, img.material);
    }

    [Fact]
    public void OImage_HitTestUsesThePolygonWhileItIsOn()
    {
        var cam = new GameObject("cam").AddComponent<Camera>();
        // An orthographic size of half the screen height makes one world unit one pixel, with the
        // screen centre at the world origin.
        cam.orthographicSize = Screen.height / 2f;
        OImage img = Ui<OImage>();
        img.transform.position = new Vector3(100, 0, 0);
        img.IsUsePolygonCollider2D = true;
        img.PolygonCollider.points = new[] { new Vector2(0, 0), new Vector2(40, 0), new Vector2(0, 40) };
        Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);

        // Relative to the image at x = 100 the points are (10, 10), inside the triangle with legs
        // of 40; (30, 30), past its edge x + y = 40; and (-10, 10), left of it.
        Assert.True(img.IsRaycastLocationValid(centre + new Vector2(110, 10), cam));
        Assert.False(img.IsRaycastLocationValid(centre + new Vector2(130, 30), cam));
        Assert.False(img.IsRaycastLocationValid(centre + new Vector2(90, 10), cam));
        // 覆盖式画布没有事件相机: 屏幕点即世界点
        Assert.True(img.IsRaycastLocationValid(new Vector2(110, 10), null));
        Assert.False(img.IsRaycastLocationValid(new Vector2(130, 30), null));
        img.IsUsePolygonCollider2D = false;
        // With the polygon off the whole 100×100 rect counts, so (30, 30) from its centre hits.
        Assert.True(img.IsRaycastLocationValid(centre + new Vector2(130, 30), cam));
    }

    [Fact]
    public void ORawImage_DrawsOneQuadWithItsMeshAlpha()
    {
        ORawImage raw = Ui<ORawImage>();
        raw.texture = new Texture2D(4, 4);
        raw.Alpha = 0.4f;
        Frames(1);
        Assert.Equal(new Vector3(-50, -50, 0), raw.renderedStream[0].position);
        // Vertex 0 is the bottom-left corner and vertex 2 the top-right; alpha 0.4 × 255 = 102.
        Assert.Equal(new Vector3(50, 50, 0), raw.renderedStream[2].position);
        Assert.Equal(102, raw.renderedStream[0].color.a);

        raw.IsUseMeshAlpha = true;
        raw.MeshAlpha = 0.5f;
        Assert.All(raw.renderedStream, v => Assert.Equal(127, v.color.a));
        Assert.Equal(0.5f, raw.MeshAlpha);
    }

    [Fact]
    public void OutLinePower_DrawsOutlineCopiesUnderTheText()
    {
        OText txt = Ui<OText>();
        var line = txt.gameObject.AddComponent<OutLinePower>();
        txt.IsUseMeshAlpha = true;
        txt.MeshAlpha = 0.5f;
        txt.Text = "ab";

        List<UIVertex> s = txt.renderedStream;
        // "ab" draws 12 vertices; four outline copies of them come before the text itself, which
        // starts at index 48.
        Assert.Equal(12 * 4 + 12, s.Count);
        // 第一圈 0 度: 右移 Distance, 轮廓色, 透明度随文字
        Assert.Equal(s[48].position + new Vector3(1, 0, 0), s[0].position);
        Assert.Equal(new Color32(0, 0, 0, 127), s[0].color);
        // Index 6 repeats text vertex 48 moved up by 1, the 90° copy; Vector3 == compares within a
        // small tolerance.
        Assert.True(s[48].position + new Vector3(0, 1, 0) == s[6].position);
        Assert.Equal(new Color32(255, 255, 255, 127), s[48].color);
    }

    [Fact]
    public void OText_RawTextDrawsAQuadPerCharacter()
    {
        OText txt = Ui<OText>();
        txt.SetText("a{0}", "b\nc");

        List<UIVertex> s = txt.renderedStream;
        // Three visible characters of 6 vertices each; the newline draws nothing.
        Assert.Equal(18, s.Count);
        Assert.Equal("ab\nc", txt.text);
        // Each character advances 14 and each line drops 14: b starts at -50 + 14 = -36, and c on
        // the second line at y 36 - 14 = 22.
        Assert.Equal(new Vector3(-36, 36, 0), s[6].position);
        Assert.Equal(new Vector3(-50, 22, 0), s[12].position);
    }

    [Theory]
    [InlineData(TextAnchor.UpperLeft, -50f, -4f)]
    [InlineData(TextAnchor.UpperRight, -10f, 36f)]
    [InlineData(TextAnchor.UpperCenter, -30f, 16f)]
    public void OText_LetterSpacingByAlignment(TextAnchor a, float firstX, float lastX)
    {
        OText txt = Ui<OText>();
        txt.alignment = a;
        txt.TextSpacing = 2;
        txt.Text = "ab c";

        List<UIVertex> s = txt.renderedStream;
        // The space draws no quad, so s[12] belongs to c.
        Assert.Equal(18, s.Count);
        // The line is 60 wide in each case: left starts at -50, right starts at -10 and ends with
        // c at 50 - 14 = 36, centred runs from -30 to 30.
        Assert.Equal(firstX, s[0].position.x, 3);
        Assert.Equal(lastX, s[12].position.x, 3);
    }

    [Fact]
    public void OText_CutShowsViewNumCharacters()
    {
        OText txt = Ui<OText>();
        txt.CutEnable = true;
        txt.Text = "ab cd";
        // ViewNum counts the four visible characters, not the space, and with CutNum not yet set
        // nothing is drawn.
        Assert.Equal(4, txt.ViewNum);
        Assert.Empty(txt.renderedStream);

        txt.CutNum = 3;
        Assert.Equal(18, txt.renderedStream.Count);
        // c is the third drawn character but sits at -50 + 3 × 14 = -8, the space still taking a
        // step.
        Assert.Equal(-8f, txt.renderedStream[12].position.x);
    }

    [Fact]
    public void OText_FitsItsSizeToTheText()
    {
        OText txt = Ui<OText>();
        txt.IsFixView = true;
        txt.Text = "abcdefghij";
        // Ten characters of 14 give a width of 140.
        Assert.Equal(new Vector2(140, 28), txt.rectTransform.sizeDelta);
        // 字间距加宽: 一行 5 字, 4 个间隔
        txt.TextSpacing = 2;
        txt.Text = "abcde";
        Assert.Equal(new Vector2(70 + 8, 14), txt.rectTransform.sizeDelta);

        // With both axes set to Overflow the text leaves the rect size alone, so the 50×20 set by
        // hand stays.
        txt.horizontalOverflow = HorizontalWrapMode.Overflow;
        txt.verticalOverflow = VerticalWrapMode.Overflow;
        txt.rectTransform.sizeDelta = new Vector2(50, 20);
        txt.TextSpacing = 0;
        txt.Text = "abc";
        Assert.Equal(new Vector2(50, 20), txt.rectTransform.sizeDelta);
    }

    [Fact]
    public void OText_ShippedTableGivesLabelsTheirTexts()
    {
        bool done = false;
        // The callback has already run when InitDict_public returns.
        OText.InitDict_public(() => done = true);
        Assert.True(done);
        OText txt = Ui<OText>();
        txt.SetKey("zzj@56");
        Frames(1);

        Assert.Equal("确认", txt.text);
        // 12 vertices: two characters of 6.
        Assert.Equal(12, txt.renderedStream.Count);
        foreach (string key in new[] { "zzj@74", "cg@24", "cg@58", "o@11" })
        {
            Assert.False(string.IsNullOrEmpty(OText.DictStringData[key]));
        }
    }

    [Fact]
    public void OText_UpdatedTableComesFirstAndKeysTakeFormatArgs()
    {
        // A txt/public.bytes file in persistentDataPath is loaded in place of the shipped table;
        // the shipped keys are gone, not merged.
        Directory.CreateDirectory(Path.Combine(_tmp, "txt"));
        File.WriteAllBytes(Path.Combine(_tmp, "txt/public.bytes"), Table("t", ("1", "第{0}关"), ("2", "完")));
        OText.InitDict_public(null);
        OText txt = Ui<OText>();
        // Keys join the table name and the row key with @, and the extra argument fills {0}.
        txt.SetKey("t@1", 3);
        Assert.Equal("第3关", txt.text);
        Assert.False(OText.DictStringData.ContainsKey("zzj@56"));

        txt.SetArgs(12);
        Assert.Equal("第12关", txt.text);
        // Four characters of 6 vertices each.
        Assert.Equal(24, txt.renderedStream.Count);
        // 表里没有的键: 标签保持原样
        txt.SetKey("t@9");
        Assert.Equal("第12关", txt.text);
        Assert.Equal(24, txt.renderedStream.Count);
    }

    // 文本表: 表数, 每表(表名, 行数, 每行(键, 值)); 数 = LEB128, 串 = 字节数 + UTF-8
    static byte[] Table(string name, params (string key, string value)[] rows)
    {
        var o = new List<byte> { 1 };
        void Str(string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s);
            // A single byte is a whole LEB128 number only below 128, so names, values and row
            // counts here must stay under 128.
            o.Add((byte)b.Length);
            o.AddRange(b);
        }
        Str(name);
        o.Add((byte)rows.Length);
        foreach (var r in rows)
        {
            Str(r.key);
            Str(r.value);
        }
        return o.ToArray();
    }
}
