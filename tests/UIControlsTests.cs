/*
 * Checks UI controls and UIRoot. Make turns a layout string into a prefab with
 * Resources.ParseLayout and instantiates it: each line names an object and its components,
 * Type.field=Name links a field to a child and other values set fields. Click sends a bare pointer
 * click straight to a child's OEventClick, with no event system or raycast. The tests check which
 * events fire and in what order, the selection lists A, B and C, OSort layout, and the UIRoot
 * layers and coordinate conversion.
 */
using System.Collections.Generic;
using Origami;
using Origami.Collections;
using Origami.OGUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

// 控件 (issue 3 工作 4) 与 UIRoot (工作 5)
public class UIControlsTests : TestBase
{
    static GameObject Make(string layout)
    {
        // Instantiating the parsed asset gives a copy whose references point at its own children.
        return Object.Instantiate(Resources.ParseLayout(layout));
    }

    static void Click(Transform root, string path)
    {
        root.Find(path).GetComponent<OEventClick>().OnPointerClick(new PointerEventData());
    }

    [Fact]
    public void InputField_RepublishesChangeEndEditAndSubmit()
    {
        var f = Make("F: RectTransform OInputField").GetComponent<OInputField>();
        var seen = new List<string>();
        f.OnValueChanged.Add(s => seen.Add("change " + s));
        f.OnEndEdit.Add(s => seen.Add("end " + s));
        f.onSubmit.Add(s => seen.Add("submit " + s));

        // Order matters here: end edit only comes on deselect, and all three handlers see the text
        // set while selected.
        f.OnSelect(new BaseEventData());
        f.text = "ab";
        f.OnDeselect(new BaseEventData());
        f.OnSubmit(new BaseEventData());

        Assert.Equal(new[] { "change ab", "end ab", "submit ab" }, seen);
    }

    [Fact]
    public void Slider_And_Toggle_ForwardTheirEvents()
    {
        var s = Make("S: RectTransform OSlider").GetComponent<OSlider>();
        var values = new List<float>();
        s.OnValueChanged.Add(values.Add);
        // Setting value from code still raises OnValueChanged, exactly once.
        s.value = 0.25f;
        Assert.Equal(new[] { 0.25f }, values);

        var t = Make("T: RectTransform OToggle").GetComponent<OToggle>();
        var data = new BaseEventData();
        BaseEventData got = null;
        t.OnToggleSelect.Add(e => got = e);
        t.OnSelect(data);
        // Assert.Same: the toggle passes on the very event object it received.
        Assert.Same(data, got);
    }

    [Fact]
    public void SliderFill_PushesValueToBar()
    {
        // o_Bar=Bar links the fill to the child OImage named Bar.
        var g = Make("Fill: RectTransform OSliderFill OSliderFill.o_Bar=Bar\nBar: RectTransform OImage");
        var fill = g.GetComponent<OSliderFill>();
        var values = new List<float>();
        fill.OnChange.Add(values.Add);

        fill.Value = 0.3f;

        Assert.Equal(0.3f, g.transform.Find("Bar").GetComponent<OImage>().FillValue);
        Assert.Equal(new[] { 0.3f }, values);

        // 没有 Bar 时只通知
        fill.Bar = null;
        fill.Value = 0.6f;
        Assert.Equal(new[] { 0.3f, 0.6f }, values);
    }

    [Fact]
    public void ScrollView_ForwardsDragAndScroll_UntilCleared()
    {
        var v = Make("V: RectTransform OScrollView").GetComponent<OScrollView>();
        var seen = new List<string>();
        v.onBeginDrag.Add(e => seen.Add("begin"));
        v.onDrag.Add(e => seen.Add("drag"));
        v.onEndDrag.Add(e => seen.Add("end"));
        v.onScroll.Add(e => seen.Add("scroll"));
        var d = new PointerEventData();

        v.OnBeginDrag(d);
        v.OnDrag(d);
        v.OnEndDrag(d);
        v.OnScroll(d);
        // ClearAction empties all four lists, so the drag after it records nothing.
        v.ClearAction();
        v.OnDrag(d);

        Assert.Equal(new[] { "begin", "drag", "end", "scroll" }, seen);
    }

    [Fact]
    public void ScrollView_IsInScrollView_UsesCanvasPositionAndArea()
    {
        Object.Instantiate(Resources.Load<GameObject>("UIRoot"));
        // A 200×100 view placed at x = 100 on Root_Main0, so the checks run in that layer's canvas
        // coordinates.
        var v = Make("V: RectTransform OScrollView RectTransform.sizeDelta=200,100").GetComponent<OScrollView>();
        v.transform.SetParent(UIRoot.I.Root_Main0, false);
        v.transform.localPosition = new Vector3(100, 0, 0);

        // A rect near (150, 40) lies inside the view's area; one at x = 400 lies outside unless
        // the optional last argument widens the test.
        Assert.True(v.IsInScrollView(new ORect(new Vector2(150, 40), new Vector2(10, 10))));
        Assert.False(v.IsInScrollView(new ORect(new Vector2(400, 0), new Vector2(10, 10))));
        Assert.True(v.IsInScrollView(new ORect(new Vector2(400, 0), new Vector2(10, 10)), 4));
    }

    [Fact]
    public void VideoPlayer_TextureFollowsSize_AndClickEvent()
    {
        var g = Make("V: RectTransform VideoPlayer OVideoPlayer");
        var p = g.GetComponent<OVideoPlayer>();
        // The player's target texture is the component's own texture, 1280×720 before any size is
        // set.
        Assert.Same(p.texture, g.GetComponent<VideoPlayer>().targetTexture);
        Assert.Equal((1280, 720), (p.texture.width, p.texture.height));

        p.VideoSize = new Vector2Int(640, 360);
        // Changing VideoSize keeps the two linked, now at 640×360.
        Assert.Same(p.texture, p.VideoPlayer.targetTexture);
        Assert.Equal((640, 360), (p.texture.width, p.texture.height));

        int clicks = 0;
        p.AddUIEvent();
        p.UIEvent.OnClickEvent.Add((t, e) => clicks++);
        // AddUIEvent put an OEventClick on the object, and clicking it reaches OnClickEvent
        // handlers.
        g.GetComponent<OEventClick>().OnPointerClick(new PointerEventData());
        Assert.Equal(1, clicks);

        p.RemoveUIEvent();
        Assert.Null(p.UIEvent);
        // Unity's overloaded == also counts a destroyed component as null, where Assert.Null
        // checks only for a null reference.
        Assert.True(g.GetComponent<OEventClick>() == null);
    }

    /// <summary>
    /// MaxNum=3 gives values 0 to 2; Add and Sub are the step buttons and Lbl shows the value
    /// through onShowText.
    /// </summary>
    const string ListA = "A: RectTransform OListSelectTypeA OListSelectTypeA.o_BtnAdd=Add OListSelectTypeA.o_BtnReduce=Sub OListSelectTypeA.ShowText=Lbl OListSelectTypeA.MaxNum=3\n"
        + "Add: RectTransform OEventClick\nSub: RectTransform OEventClick\nLbl: RectTransform OText";

    [Fact]
    public void ListA_StepsAndShowsText()
    {
        var g = Make(ListA);
        var a = g.GetComponent<OListSelectTypeA>();
        a.onShowText = i => "#" + i;
        var values = new List<int>();
        a.onValueChange.Add(values.Add);

        // Starting from 0: Add gives 1, Add gives 2, Sub gives 1, and the label shows the last
        // value as #1.
        Click(g.transform, "Add");
        Click(g.transform, "Add");
        Click(g.transform, "Sub");

        Assert.Equal(new[] { 1, 2, 1 }, values);
        Assert.Equal("#1", g.transform.Find("Lbl").GetComponent<OText>().Text);
    }

    [Fact]
    public void ListA_StopsAtBounds_OrLoops()
    {
        var g = Make(ListA);
        var a = g.GetComponent<OListSelectTypeA>();
        var values = new List<int>();
        a.onValueChange.Add(values.Add);

        // Sub at 0 is below the range and changes nothing, so no event is raised.
        Click(g.transform, "Sub");
        a.Value = 2;
        Click(g.transform, "Add");
        Assert.Equal(2, a.Value);
        Assert.Equal(new[] { 2 }, values);

        // Looping wraps at both ends: Add from 2 gives 0 and Sub from 0 gives 2.
        a.IsLoop = true;
        Click(g.transform, "Add");
        Click(g.transform, "Sub");
        Assert.Equal(new[] { 2, 0, 2 }, values);

        a.MaxNum = 0;
        Click(g.transform, "Add");
        Assert.Equal(2, a.Value);
    }

    static OListSelectTypeB MakeListB(string extra)
    {
        // Btn opens and closes the menu, I0 and I1 are the items, and Menu carries a 0.1 s tween
        // used when o_Tween points at it.
        var asset = Resources.ParseLayout("B: RectTransform OListSelectTypeB OListSelectTypeB.o_Btn=Btn " + extra
            + "\nBtn: RectTransform OEventClick\nI0: RectTransform OEventClick\nI1: RectTransform OEventClick\nMenu: RectTransform TweenBase TweenBase._duration=0.1");
        var b = asset.GetComponent<OListSelectTypeB>();
        // Items go into ListBtn on the asset before Instantiate, so the copy's list points at the
        // copy's own children.
        b.ListBtn.Add(asset.transform.Find("I0").GetComponent<OEventClick>());
        b.ListBtn.Add(asset.transform.Find("I1").GetComponent<OEventClick>());
        return Object.Instantiate(asset).GetComponent<OListSelectTypeB>();
    }

    [Fact]
    public void ListB_MenuTogglesAndPickCloses()
    {
        var b = MakeListB("OListSelectTypeB.o_ShowType=None");
        var seen = new List<string>();
        b.OnChangeMenu.Add(s => seen.Add("menu " + s));
        b.OnSelect.Add(i => seen.Add("select " + i));
        b.OnSelectNumChange.Add(i => seen.Add("num " + i));

        Click(b.transform, "Btn");
        Click(b.transform, "I1");
        Click(b.transform, "Btn");
        Click(b.transform, "I1");

        // A pick closes the menu before its select events; OnSelectNumChange fires only when the
        // index changes, OnSelect on every pick.
        Assert.Equal(new[] { "menu True", "menu False", "num 1", "select 1", "menu True", "menu False", "select 1" }, seen);
        Assert.Equal(1, b.SelectNum);
    }

    [Fact]
    public void ListB_MenuLockedWhileCannotShow()
    {
        var b = MakeListB("OListSelectTypeB.o_ShowType=None");
        Click(b.transform, "Btn");
        // With CanShowMenu off the menu stays open even when an item is picked.
        b.CanShowMenu = false;

        Click(b.transform, "I0");

        Assert.True(b.IsShowMenu);
    }

    [Fact]
    public void ListB_TweenShowsAndHidesMenu()
    {
        var b = MakeListB("OListSelectTypeB.o_Tween=Menu");
        var menu = b.transform.Find("Menu").gameObject;
        Assert.False(menu.activeSelf);

        Click(b.transform, "Btn");
        Assert.True(menu.activeSelf);
        // Ten 0.02 s frames are 0.2 s, twice the tween's 0.1 s duration.
        Frames(10);
        Assert.True(menu.activeSelf);

        Click(b.transform, "Btn");
        // Hiding keeps the menu active until the close tween has run, and only then turns it off.
        Assert.True(menu.activeSelf);
        Frames(10);
        Assert.False(menu.activeSelf);
    }

    static OListSelectTypeC MakeListC(string extra, string items)
    {
        // o_MaxNum=2 lets at most two of the three buttons B0 to B2 be selected.
        var asset = Resources.ParseLayout("C: RectTransform OListSelectTypeC OListSelectTypeC.o_MaxNum=2 " + extra + "\n" + items);
        var c = asset.GetComponent<OListSelectTypeC>();
        for (int i = 0; i < 3; i++)
        {
            c.ListBtn.Add(asset.transform.Find("B" + i).GetComponent<OEventClick>());
        }
        return Object.Instantiate(asset).GetComponent<OListSelectTypeC>();
    }

    [Fact]
    public void ListC_Color_AutoCancelsOldestAndTogglesBack()
    {
        var c = MakeListC("OListSelectTypeC.o_SelectType=Color",
            "B0: RectTransform OEventClick Image\nB1: RectTransform OEventClick Image\nB2: RectTransform OEventClick Image");
        var picks = new List<int>();
        c.OnSelect.Add(picks.Add);
        Color Col(int i) { return c.ListBtn[i].GetComponent<Image>().color; }
        // In Color mode unselected buttons are gray and selected ones white.
        Assert.Equal(Color.gray, Col(0));

        Click(c.transform, "B0");
        Click(c.transform, "B1");
        // The third pick, at the limit of two, drops the oldest selection, B0.
        Click(c.transform, "B2");
        Assert.Equal(new[] { 0, 1, 2 }, picks);
        Assert.Equal(new[] { Color.gray, Color.white, Color.white }, new[] { Col(0), Col(1), Col(2) });

        // Clicking a selected button again deselects it.
        Click(c.transform, "B1");
        Assert.Equal(new[] { c.ListBtn[2] }, c.SelectBtn);
        Assert.Equal(Color.gray, Col(1));
    }

    [Fact]
    public void ListC_FullWithoutAutoCancel_KeepsSelection()
    {
        var c = MakeListC("OListSelectTypeC.o_IsAutoCannel=false OListSelectTypeC.o_CanCannel=false OListSelectTypeC.o_SelectType=None",
            "B0: RectTransform OEventClick\nB1: RectTransform OEventClick\nB2: RectTransform OEventClick");

        Click(c.transform, "B0");
        Click(c.transform, "B1");
        Click(c.transform, "B2");
        // With neither auto-cancel nor cancel, B2 is refused at the limit and clicking B0 again
        // keeps it selected.
        Click(c.transform, "B0");

        Assert.Equal(new[] { c.ListBtn[0], c.ListBtn[1] }, c.SelectBtn);
    }

    [Fact]
    public void ListC_Active_SwitchesMarkObjects()
    {
        var c = MakeListC("OListSelectTypeC.o_SelectType=Active",
            "B0: RectTransform OEventClick\nB0/Select: RectTransform\nB0/Cannel: RectTransform\nB1: RectTransform OEventClick\nB1/Select: RectTransform\nB1/Cannel: RectTransform\nB2: RectTransform OEventClick\nB2/Select: RectTransform\nB2/Cannel: RectTransform");
        string Marks()
        {
            string s = "";
            foreach (OEventClick b in c.ListBtn)
            {
                // One entry per button: S when its Select child is active, C when its Cannel child
                // is.
                s += (b.transform.Find("Select").gameObject.activeSelf ? "S" : "-") + (b.transform.Find("Cannel").gameObject.activeSelf ? "C" : "-") + " ";
            }
            return s;
        }
        Assert.Equal("-C -C -C ", Marks());

        Click(c.transform, "B0");
        Click(c.transform, "B1");
        Click(c.transform, "B2");

        // B0 was auto-cancelled when B2 came in, so it shows Cannel again.
        Assert.Equal("-C S- S- ", Marks());
    }

    [Fact]
    public void ListC_Tag_MovesPooledTags()
    {
        var c = MakeListC("OListSelectTypeC.o_SelectType=Tag OListSelectTypeC.o_PutTagObject=Tag",
            "Tag: RectTransform\nB0: RectTransform OEventClick\nB1: RectTransform OEventClick\nB2: RectTransform OEventClick");
        bool Tagged(int i)
        {
            Transform t = c.ListBtn[i].transform.Find("Tag");
            return t != null && t.gameObject.activeSelf;
        }
        Assert.False(c.transform.Find("Tag").gameObject.activeSelf);

        Click(c.transform, "B0");
        Click(c.transform, "B1");
        Click(c.transform, "B2");

        // Only two Tag objects exist anywhere below c, inactive ones included, so the marker freed
        // from B0 was reused for B2 instead of a new one being made.
        Assert.Equal(new[] { false, true, true }, new[] { Tagged(0), Tagged(1), Tagged(2) });
        Assert.Equal(2, System.Array.FindAll(c.GetComponentsInChildren<Transform>(true), t => t.name == "Tag").Length);
    }

    [Fact]
    public void ListC_Tag_ReInitAndReselectKeepOneMarkerEach()
    {
        var c = MakeListC("OListSelectTypeC.o_SelectType=Tag OListSelectTypeC.o_PutTagObject=Tag",
            "Tag: RectTransform\nB0: RectTransform OEventClick\nB1: RectTransform OEventClick\nB2: RectTransform OEventClick");
        // GetComponentsInChildren without true skips inactive objects, so Shown counts only
        // markers on display.
        int Shown() { return System.Array.FindAll(c.GetComponentsInChildren<Transform>(), t => t.name == "Tag").Length; }
        Click(c.transform, "B0");
        // Selecting and deselecting B0 returns its marker to the pool before Init runs again.
        Click(c.transform, "B0");
        // 再次初始化: 点击仍只切换一次, 已收回的标记不重复入池
        c.Init();
        Click(c.transform, "B1");
        Assert.Equal(new[] { c.ListBtn[1] }, c.SelectBtn);
        Click(c.transform, "B2");
        Assert.Equal(2, Shown());

        // B2 下同时有收回的和显示中的标记, 取消时收回显示中的
        Click(c.transform, "B1");
        Click(c.transform, "B2");
        Click(c.transform, "B2");
        Click(c.transform, "B2");
        Assert.Equal(0, Shown());
    }

    // 三个 50x50 子物体 (中间夹一个隐藏的), 每行两个, 居中: 第一个在 -(行进+换行)*25
    [Theory]
    [InlineData(OSort.Forward.UpLeft, 0, 1, -1, 0)]
    [InlineData(OSort.Forward.UpRight, 0, 1, 1, 0)]
    [InlineData(OSort.Forward.DownLeft, 0, -1, -1, 0)]
    [InlineData(OSort.Forward.DownRight, 0, -1, 1, 0)]
    [InlineData(OSort.Forward.LeftUp, -1, 0, 0, 1)]
    [InlineData(OSort.Forward.LeftDown, -1, 0, 0, -1)]
    [InlineData(OSort.Forward.RightUp, 1, 0, 0, 1)]
    [InlineData(OSort.Forward.RightDown, 1, 0, 0, -1)]
    public void Sort_EachDirection_ByCountAndByWidth_Centred(OSort.Forward forward, int sx, int sy, int lx, int ly)
    {
        foreach (bool byCount in new[] { true, false })
        {
            // Reset again so the second pass also starts from a fresh frame driver, as each test
            // does in TestBase.
            FrameDriver.Reset();
            // byCount picks the wrap rule: after o_MaxNum = 2 items, or when the next 50-wide item
            // would pass o_MaxWidth = 120 (150 > 120); either way two items fit per line, and the
            // inactive X is left out.
            var g = Make("S: RectTransform OSort OSort.o_IsCenterX=true OSort.o_IsCenterY=true OSort.o_MaxNum=2 OSort.o_MaxWidth=120 OSort.o_LineWidth=50 OSort.o_Forward=" + forward
                + " OSort.o_IsNum=" + byCount
                + "\nC0: RectTransform RectTransform.sizeDelta=50,50\nX: RectTransform GameObject.activeSelf=false\nC1: RectTransform RectTransform.sizeDelta=50,50\nC2: RectTransform RectTransform.sizeDelta=50,50");
            var sort = g.GetComponent<OSort>();

            sort.Sort();

            var step = new Vector3(sx, sy, 0) * 50;
            var line = new Vector3(lx, ly, 0) * 50;
            // Worked for UpRight: step (0, 50) and line (50, 0) put C0 at (-25, -25), C1 above it
            // at (-25, 25) and C2 on the next line at (25, -25).
            Vector3 first = (step + line) * -0.5f;
            // Two 50-wide items per line and two lines of o_LineWidth 50 give a 100×100 size.
            Assert.Equal(new Vector2(100, 100), sort.Size);
            Assert.Equal(first, g.transform.Find("C0").localPosition);
            Assert.Equal(first + step, g.transform.Find("C1").localPosition);
            Assert.Equal(first + line, g.transform.Find("C2").localPosition);
        }
    }

    [Fact]
    public void UIRoot_FindsLayers_FollowsScreen_ConvertsPositions()
    {
        Object.Instantiate(Resources.Load<GameObject>("UIRoot"));
        UIRoot r = UIRoot.I;
        // The 22 layer roots, each expected to match the screen size.
        var layers = new RectTransform[] { r.Root_Base0, r.Root_Base1, r.Root_Base2, r.Root_Base3, r.Root_Main0, r.Root_Main1, r.Root_Main2,
            r.Root_Main3, r.Root_Main4, r.Root_Main5, r.Root_Main6, r.Root_Top0, r.Root_Top1, r.Root_Top2, r.Root_Top3, r.Root_Top4,
            r.Root_Top5, r.Root_Load, r.Root_Tip, r.Root_Net, r.Root_Mask, r.WindowMask };
        Assert.NotNull(r.UICamera);
        Assert.NotNull(r.Root_Temp);
        Assert.NotNull(r.WindowMaskImage);
        Assert.NotNull(r.WindowMaskEvent);
        Assert.All(layers, l => Assert.Equal(new Vector2(Screen.width, Screen.height), l.sizeDelta));

        int w = Screen.width, h = Screen.height;
        try
        {
            Screen.width = 1000;
            Screen.height = 600;
            // One frame after the screen size changes, every layer and ScreenSize follow it.
            Frames(1);
            Assert.All(layers, l => Assert.Equal(new Vector2(1000, 600), l.sizeDelta));
            Assert.Equal(new Vector2(1000, 600), r.ScreenSize);
        }
        finally
        {
            // Screen is static, so the old size is restored even when an assert fails.
            Screen.width = w;
            Screen.height = h;
        }

        var item = new GameObject("Item").AddComponent<RectTransform>();
        item.SetParent(r.Root_Main2, false);
        item.localPosition = new Vector3(30, -20, 0);
        // An item placed at (30, -20) in Root_Main2 converts back to the same point, so that
        // layer's origin is the canvas origin.
        Assert.Equal(new Vector2(30, -20), UIRoot.GetCanvasPos(item.position));

        // 场景相机 (正交, 半高 5 单位) 看到的世界点换到画布上
        new GameObject("Main") { tag = "MainCamera" }.AddComponent<Camera>();
        // Ten world units span the screen height, so one unit is Screen.height / 10 canvas units
        // and (1, -2) maps to (h / 10, -2h / 10).
        Assert.Equal(new Vector2(Screen.height / 10f, -Screen.height / 5f), UIRoot.GetCanvasPos3D(new Vector3(1, -2, 0)));
    }
}
