/*
 * Checks the Origami collection and string helpers against literal inputs, and each expected
 * string or number doubles as a spec for separators, empty entries, trimming and rounding.
 * Delimited text is parsed into lists, dictionaries, cells and headed tables and written back, and
 * key-data strings are read as typed values. The OConfig key file is saved and reloaded, also
 * under a comma-decimal culture. The path tree, object pool, rectangles and UI vertex quad cutting
 * are checked as well. Two helpers share the name OString: the Collections one is aliased
 * COString, and the other is written Origami.OString.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Origami.Collections;
using UnityEngine;
using Xunit;
using COString = Origami.Collections.OString;

public class CollectionsTests : TestBase
{
    static void Near(Vector2 e, Vector2 a)
    {
        // Compares with Vector2's == operator and puts both values into the failure message.
        Assert.True(e == a, e + " != " + a);
    }

    // 1: 分隔文本 <-> 列表/字典/单元格/表
    [Fact]
    public void DelimitedTextRoundTrips()
    {
        // The empty field between the two commas is skipped, so five fields give four ints.
        // RemoveSame then drops the later 3 and keeps first occurrences in order, and ListToString
        // formats each item with the pattern and joins them with ";".
        List<int> list = OList.CreateList<int>("3,1,,3,2", ",");
        Assert.Equal(new[] { 3, 1, 3, 2 }, list);
        OList.RemoveSame(list);
        Assert.Equal("[3];[1];[2]", OList.ListToString(list, ";", "[{0}]"));
        // Asking for 5 items from [3,1,2] yields [1,2]: the request is clipped at the list end
        // instead of throwing.
        Assert.Equal(new[] { 1, 2 }, OList.SubListByNum(list, 1, 5));
        // Expected 3, the last value for which the predicate holds, in a list where the predicate
        // is true for a prefix and then false.
        Assert.Equal(3, OList.FindHalf(new List<int> { 1, 2, 3, 7, 8 }, v => v < 4));

        // Keys and values are trimmed, and only the first "=" splits, so b maps to "x=y". The "c"
        // without a separator and the trailing empty entry are dropped.
        var dict = ODict.CreateDict<string, string>(" a = 1 ;b=x=y;c;", ";", "=");
        Assert.Equal("a:1,b:x=y", ODict.DictToString(dict, ":", ","));
        // With trimming turned off (false plus StringSplitOptions.None), the key keeps its
        // surrounding spaces.
        Assert.Equal(" a ", ODict.KeyToList(ODict.CreateDict<string, string>(" a =1", ";", "=", false, StringSplitOptions.None))[0]);
        var words = new List<string> { "aa", "b", "cc", "d" };
        // Remove with a key selector keeps the first item for each key: lengths 2,1,2,1 leave "aa"
        // and "b".
        OList.Remove(words, w => w.Length);
        Assert.Equal(new[] { "aa", "b" }, words);
        Dictionary<string, int> typed = null;
        // DictToType converts the string values to int and fills the ref dictionary, which starts
        // as null.
        ODict.DictToType(ODict.CreateDict<string, string>("a=1;b=2", ";", "="), ref typed);
        Assert.Equal(3, typed["a"] + typed["b"]);

        var dl = new ODictList<string, int>();
        dl.Add("k", 1);
        // ODictList appends under one key in call order, whether it is given one value, several
        // params or a list.
        dl.Add("k", 2, 3);
        dl.Add("k", new List<int> { 4 });
        Assert.Equal(new[] { 1, 2, 3, 4 }, dl["k"]);

        // 宽度不同的行被丢掉
        var cell = new OCell<int>("1,2;3,4;5", ";", ",");
        Assert.Equal(2, cell.RowCount);
        // Row "5" has one column against two, so only two rows are kept; indexes are 1-based, so
        // cell[2,2] is 4.
        Assert.Equal(4, cell[2, 2]);
        // SubTableByNum(2,1) takes one row starting at row 2. CellToString joins columns with the
        // first separator and rows with the second.
        Assert.Equal("3|4", cell.SubTableByNum(2, 1).CellToString("|", "/"));
        // Converting to string cells and back to int keeps the values, and the format writes each
        // one zero-padded to two digits.
        Assert.Equal("01,02;03,04", cell.CellToType<string>().CellToType<int>().CellToString(",", ";", "{0:D2}"));

        // The first row is the header, so RowCount counts only data rows. A value can be read by
        // column name or column number, with a 1-based data row.
        var table = new OTable<string, int>("a,b;1,2;3,4", ";", ",");
        Assert.Equal(2, table.RowCount);
        Assert.Equal(4, table["b", 2]);
        Assert.Equal(3, table[2, 1]);
        // Passing true writes the header row too, reproducing the input text.
        Assert.Equal("a,b;1,2;3,4", table.TableToType<string, string>().TableToString(",", ";", true));
        Assert.Equal("3,4", table.TableToCell().SubTableByIndex(2).CellToString(",", ";"));
        // RemoveRowAt(1) drops the first data row, so the remaining row becomes row 1.
        table.RemoveRowAt(1);
        Assert.Equal(new[] { 3, 4 }, table.GetRow(1));
        // 多字符行分隔符
        Assert.Equal("1", new OTable<string, string>("a,b\r\n1,2", "\r\n", ",")["a", 1]);
    }

    [Fact]
    public void OStringParsesKeyData()
    {
        // Each value comes back typed by the type of the default: int, a long beyond int range,
        // bool, float, an empty string (not the default) and a list split by the extra separator.
        // A missing key returns the default.
        OString_Data d = COString.ToKeyData("hp:5|big:9000000000|ok:True|f:1.5|name:|ids:1,2", "|", ":");
        Assert.Equal(5, d.Get("hp", 0));
        Assert.Equal(7, d.Get("none", 7));
        Assert.Equal(9000000000L, d.Get("big", 0L));
        Assert.True(d.Get("ok", false));
        Assert.Equal(1.5f, d.Get("f", 0f));
        Assert.Equal("", d.Get("name", "def"));
        Assert.Equal(new[] { 1, 2 }, d.Get("ids", new List<int>(), ","));
        // A value that does not parse as the default's type throws FormatException instead of
        // returning the default.
        Assert.Throws<FormatException>(() => d.Get("ok", 0));
        // ToListString keeps empty entries, unlike CreateList above.
        Assert.Equal(new[] { "a", "", "b" }, new COString("a||b").ToListString("|"));
        Assert.Empty(COString.ToListInt32("", ","));

        // Substring returns the text of the last bracket pair ("d"), and an empty string when the
        // close mark comes before the open mark.
        Assert.Equal("d", COString.Substring("a[b]c[d]e", "[", "]"));
        Assert.Equal("", COString.Substring("a]b[c", "[", "]"));
        // Replace swaps the content of the last bracket pair only.
        Assert.Equal("x[b]y[z]", COString.Replace("x[b]y[d]", "[", "]", "z"));
        string u = COString.ToUnicode("中A");
        Assert.Equal("\\u4e2d\\u0041", u);
        Assert.Equal("中A", COString.ToChinese(u));
        // HasCN counts a CJK ideograph but not a full-width comma.
        Assert.True(COString.HasCN("a中"));
        Assert.False(COString.HasCN("a，"));

        // Vectors and colors are read from comma lists. Color parts are 0-255 scaled by 255
        // (51/255 = 0.2); three parts give alpha 1, and four parts take alpha as given, so
        // "0,0,0,0" has alpha 0.
        Origami.OString_Data g = Origami.OString.ToKeyData("pos=1.5,2;at=1,2,3;c=255,0,51;c4=0,0,0,0;n=3", ";", "=");
        Near(new Vector2(1.5f, 2), g.Get("pos", Vector2.zero));
        Assert.True(new Vector3(1, 2, 3) == g.Get("at", Vector3.zero));
        Color c = g.Get("c", Color.black);
        Assert.Equal(new[] { 1f, 0f, 0.2f, 1f }, new[] { c.r, c.g, c.b, c.a });
        Assert.Equal(0f, g.Get("c4", Color.white).a);
        Assert.Equal(3, g.Get("n", 0));
        Assert.Equal(Color.gray.r, g.Get("none", Color.gray).r);
        // The one-number value "3" read as a Vector2 throws ArgumentOutOfRangeException, since the
        // second component is missing.
        Assert.Throws<ArgumentOutOfRangeException>(() => g.Get("n", Vector2.zero));
    }

    enum Mode { Off, Fast }

    // 2: 键值配置文件
    [Fact]
    public void OConfigLoadSetSaveReload()
    {
        string path = Path.Combine(_tmp, "cfg", "a.txt");
        // A config created from a missing file is empty, and GetBool without a default reads a
        // missing key as true.
        OConfig missing = OConfig.Create(path);
        Assert.Equal(0, missing.Count);
        Assert.True(missing.GetBool("sound"));

        Directory.CreateDirectory(Path.GetDirectoryName(path));
        // Lines split on ":" with keys and values trimmed. An unparsable value reads as 0, not the
        // default (bad gives 0), while a missing key returns the default (none gives 9). Empty
        // list entries are dropped.
        File.WriteAllText(path, "lv:3\r\nname : Bob\r\nbad:x\r\nmode:Fast\r\nlist:a,,b");
        OConfig cfg = OConfig.Create(path);
        Assert.Equal(3, cfg.GetInt("lv", 9));
        Assert.Equal(9, cfg.GetInt("none", 9));
        Assert.Equal(0, cfg.GetInt("bad", 9));
        Assert.Equal("Bob", cfg.GetString("name"));
        Assert.Equal(Mode.Fast, cfg.GetEnum("mode", Mode.Off));
        Assert.Equal(new[] { "a", "b" }, cfg.GetListString("list", ","));

        // Set updates existing keys in place and appends new keys in insertion order. Save writes
        // "key:value" lines joined by CRLF with no final newline, with vectors and colors as comma
        // lists and Color32 as bytes.
        cfg.Set("lv", 4);
        cfg.Set("big", 5000000000L);
        cfg.Set("on", false);
        cfg.Set("mode", Mode.Off);
        cfg.Set("v", new Vector2(1.5f, 2));
        cfg.Set("v3", new Vector3Int(1, 2, 3));
        cfg.Set("col", new Color32(10, 20, 30, 40));
        cfg.Remove(k => k == "bad" || k == "list");
        cfg.Save();
        Assert.Equal("lv:4\r\nname:Bob\r\nmode:Off\r\nbig:5000000000\r\non:False\r\nv:1.5,2\r\nv3:1,2,3\r\ncol:10,20,30,40", File.ReadAllText(path));

        string spaced = Path.Combine(_tmp, "cfg2", "b.txt");
        // Saving to a new path with true puts spaces around the colon and creates the folder, and
        // the spaced lines parse back to the same values.
        cfg.Save(spaced, true);
        Assert.StartsWith("lv : 4\r\nname : Bob\r\n", File.ReadAllText(spaced));
        OConfig back = OConfig.Create(spaced);
        Assert.Equal(5000000000L, back.GetLong("big"));
        Assert.False(back.GetBool("on"));
        Near(new Vector2(1.5f, 2), back.GetVector2("v", Vector2.zero));
        Assert.Equal(3, back.GetVector3Int("v3", default(Vector3Int)).z);
        Assert.Equal(40, back.GetColor32("col", default(Color32)).a);

        File.WriteAllText(spaced, "lv:8");
        // ReLoad rereads the file and replaces the content, so keys that are missing from the new
        // text are gone.
        Assert.Equal(8, back.ReLoad().GetInt("lv"));
        Assert.False(back.Has("name"));
    }

    // 小数逗号的地区: 配置和数据文本仍用小数点
    [Fact]
    public void DecimalPointUnderCommaCulture()
    {
        CultureInfo keep = CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma, which would collide with the comma that separates
        // components.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            string path = Path.Combine(_tmp, "c.txt");
            OConfig cfg = OConfig.Create(path);
            cfg.Set("v", new Vector3(1.5f, 2, -0.25f));
            cfg.Set("col", new Color(0.5f, 0.25f, 1, 1));
            cfg.Save();
            Assert.Equal("v:1.5,2,-0.25\r\ncol:0.5,0.25,1,1", File.ReadAllText(path));
            OConfig back = OConfig.Create(path);
            Assert.True(new Vector3(1.5f, 2, -0.25f) == back.GetVector3("v", Vector3.zero));
            Assert.Equal(0.25f, back.GetColor("col", Color.black).g);

            Assert.Equal(1.5f, Origami.OString.ToKeyData("f=1.5", ";", "=").Get("f", 0f));
            Near(new Vector2(1.5f, 2), Origami.OString.ToVector2("1.5,2", ","));
            Assert.Equal(1.5f, COString.ToKeyData("f:1.5", "|", ":").Get("f", 0f));
        }
        finally
        {
            // Restores the thread's culture even if an assertion failed, so later tests on the
            // same thread are unaffected.
            CultureInfo.CurrentCulture = keep;
        }
    }

    // 3: 路径树, 对象池, 矩形, 顶点矩形剪切
    [Fact]
    public void TreePoolRectsAndVertexCut()
    {
        var root = new ORoot<string, string>();
        // Values are stored at key paths. The inner node "a" holds no value, so ContainsKey and
        // GetValue on it give false and null.
        root.Add("leaf", "a", "b", "c");
        root.Add("mid", "a", "b");
        Assert.Equal("leaf", root.GetValue("a", "b", "c"));
        Assert.Equal("leaf", root.GetRoot("a", "b").GetValue("c"));
        Assert.False(root.ContainsKey("a"));
        Assert.Null(root.GetValue("a"));
        string v = null;
        Assert.True(root.TryGetValue(ref v, "a", "b"));
        Assert.Equal("mid", v);
        // Walking through a missing branch throws a plain Exception, unlike the null returned for
        // a node without a value.
        Assert.Throws<Exception>(() => root.GetValue("a", "x"));
        // Deleting "a","b" removes the whole branch including the deeper "c", leaving a's data
        // empty.
        root.DeleteKey("a", "b");
        Assert.False(root.ContainsKey("a", "b", "c"));
        Assert.Empty(root.GetRoot("a")._data);

        int made = 0;
        var log = new List<string>();
        // The factory runs only when the pool is empty, and recycled objects come back in the
        // order they were returned (p2, then p1). The get hook runs on every GetTemp, including
        // new objects, and the back hook on every Recycle.
        var pool = new OTemp<object>(() => { made++; return new object(); }, o => log.Add("get"), o => log.Add("back"));
        object p1 = pool.GetTemp();
        object p2 = pool.GetTemp();
        pool.Recycle(p2);
        pool.Recycle(p1);
        Assert.Same(p2, pool.GetTemp());
        Assert.Same(p1, pool.GetTemp());
        Assert.Equal(2, made);
        Assert.Equal("get,get,back,back,get,get", string.Join(",", log));

        // The first vector is the center and the second is the size, so xMin = 10 - 4/2 = 8. Edges
        // count as inside: (12,1) is the corner, while 12.1 is outside.
        var r = new ORect(new Vector2(10, 0), new Vector2(4, 2));
        Assert.Equal(8, r.xMin);
        Assert.True(r.ContainsPos(new Vector2(12, 1)));
        Assert.False(r.ContainsPos(new Vector2(12.1f, 0)));
        Assert.Equal(2, r.ContainsRect(new ORect(new Vector2(12, 0), new Vector2(2, 1))));
        // Touching counts as overlap: the other rect spans 12..14 and meets xMax 12, while 13.1
        // leaves a gap.
        Assert.True(r.OverlapRect(new ORect(13, 0, 2, 2)));
        Assert.False(r.OverlapRect(new ORect(13.1f, 0, 2, 2)));
        // ContainsX looks only at the x range and yOverlapRect only at y: the rect at (9,5) is
        // inside in x but far above in y.
        Assert.True(r.ContainsX(new ORect(9, 5, 1, 1)) && !r.yOverlapRect(new ORect(9, 5, 1, 1)));
        // Two columns and one row split the 8..12 width into cells centered at 9 and 11.
        List<ORect> cells = r.SplitRect(2, 1);
        Near(new Vector2(9, 0), cells[0].Position);
        Near(new Vector2(11, 0), cells[1].Position);
        // A ratio of 0.25 splits at a quarter of the width, giving 8..9 and 9..12.
        List<ORect> w = r.SplitRectWidth(0.25f);
        Assert.Equal(new[] { 8f, 9f, 9f, 12f }, new[] { w[0].xMin, w[0].xMax, w[1].xMin, w[1].xMax });
        // A ratio of 2 is expected to clamp: the first piece keeps the full height (yMax 1) and
        // the second has height 0.
        List<ORect> h = r.SplitRectHeight(2f);
        Assert.Equal(new[] { 1f, 0f }, new[] { h[0].yMax, h[1].Height });
        for (int i = 0; i < 20; i++) Assert.True(r.ContainsPos(r.GetRandomPosInRect()));

        var ex = new ORectEx(new Vector2(10, 0), new Vector2(4, 2), new Vector2(0.25f, 0));
        ex.PositionOff = new Vector2(1, 1);
        // With the pivot and the offset, xMin = 10 - 0.25*4 + 1 = 10 and yMin = 0 - 0*2 + 1 = 1,
        // so the rect spans x 10..14 and y 1..3.
        Assert.Equal(new[] { 10f, 14f, 1f, 3f }, new[] { ex.xMin, ex.xMax, ex.yMin, ex.yMax });
        Assert.Equal(4, ex.ContainsRect(new ORectEx(new Vector2(12, 2), Vector2.one)));
        Assert.False(ex.OverlapRect(new ORectEx(new Vector2(12, 5), Vector2.one)));
        List<ORectEx> exCells = ex.SplitRect(2, 2);
        Assert.Equal(4, exCells.Count);
        // The last cell spans x 12..14 and y 2..3, and its position keeps the pivot: 12 + 0.25*2 =
        // 12.5 and 2 + 0*1 = 2. A zero count yields no cells.
        Near(new Vector2(12.5f, 2), exCells[3].Position);
        Assert.Empty(ex.SplitRect(0, 2));
        for (int i = 0; i < 20; i++) Assert.True(ex.ContainsPos(ex.GetRandomPosInRect()));

        // 左下, 左上, 右上, 右下; 颜色从左黑到右白
        OUIVertexRect quad = OUIVertexRect.Create(Vert(0, 0, 0), Vert(0, 10, 0), Vert(10, 10, 1), Vert(10, 0, 1));
        // The cuts are sorted to 4 and 7, giving the pieces 0..4 and 4..7, and nothing right of 7
        // is returned. Position, color and uv are interpolated along x, so x 4 has red 0.4*255 =
        // 102 and x 7 has uv x 0.7.
        List<OUIVertexRect> parts = quad.CutXAutoSort(7, 4);
        Assert.Equal(2, parts.Count);
        Assert.Equal(new[] { 0f, 4f, 4f }, new[] { parts[0]._p0.position.x, parts[0]._p2.position.x, parts[0]._p4.position.x });
        Assert.Equal(new[] { 4f, 7f, 10f }, new[] { parts[1]._p0.position.x, parts[1]._p2.position.x, parts[1]._p2.uv0.y * 10 });
        Assert.Equal(102, parts[0]._p2.color.r);
        Assert.Equal(0.7f, parts[1]._p2.uv0.x, 4);
    }

    // 剪断点在四边形外: 不剪
    [Fact]
    public void CutXOutsideQuadGivesNoPiece()
    {
        OUIVertexRect quad = OUIVertexRect.Create(Vert(0, 0, 0), Vert(0, 10, 0), Vert(10, 10, 1), Vert(10, 0, 1));
        Assert.Empty(quad.CutX(15));
    }

    static UIVertex Vert(float x, float y, float t)
    {
        // Sets uv to position / 10 and a gray level t, so the interpolated values at any x are
        // easy to predict.
        UIVertex v = UIVertex.simpleVert;
        v.position = new Vector3(x, y, 0);
        v.color = new Color(t, t, t, 1);
        v.uv0 = new Vector2(x / 10, y / 10);
        return v;
    }
}
