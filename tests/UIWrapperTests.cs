/*
 * Exercises the UI wrappers UI_Con0, UI_Btn0, UI_Bar0, UI_Lbl0 and UI_Ico0 against a hierarchy
 * that the constructor instantiates from a text layout, giving each test a fresh copy. Each test
 * wraps a named child of _root, calls wrapper members and then checks the underlying Unity
 * objects. Frames advances time whenever tweens or loads are running. Picture tests first call
 * IcoFiles, which lays out resources under the temp folder and points Application.dataPath there;
 * Dispose clears that path again. URL tests use Serve for a one-shot loopback HTTP reply and Until
 * to pump frames while the reply arrives.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Origami;
using RENNOTIA;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class UIWrapperTests : TestBase
{
    /// <summary>
    /// Root of the instantiated layout; tests reach their widgets by paths such as "base" or
    /// "con/fx".
    /// </summary>
    readonly Transform _root;

    public UIWrapperTests()
    {
        // Each layout line names a path and the components on it, and Component.field=value sets a
        // field; con/fx gets a canvas at sorting order 5 and a looping 0.1 s scale tween that
        // replays on enable, which the Con test relies on.
        _root = Object.Instantiate(Resources.ParseLayout(@"w: RectTransform
base: RectTransform
base/a: RectTransform
base/b: RectTransform
base/c: RectTransform
btn: RectTransform OImage OEventClick
bar: RectTransform OSlider
lbl: RectTransform OText
ico: RectTransform OImage
ico2: RectTransform OImage
con: RectTransform
con/fx: RectTransform Canvas Canvas.sortingOrder=5 TweenScale TweenScale._isRePlayOnEnable=true TweenScale._playStyle=Loop TweenScale._duration=0.1")).transform;
    }

    public override void Dispose()
    {
        // IcoFiles points dataPath at the temp Assets folder; resetting it here keeps that setting
        // from carrying over into the next test.
        Application.dataPath = null;
        base.Dispose();
    }

    static string Actives(UI_Base0 c)
    {
        // Builds one character per child in sibling order, "1" when activeSelf; for example, a and
        // c active with b inactive gives "101".
        return string.Concat(Enumerable.Range(0, c.ChildCount).Select(i => c.GetChild(i).gameObject.activeSelf ? "1" : "0"));
    }

    [Fact]
    public void Base_FindsSwitchesChildrenAndReorders()
    {
        var c = new UI_Con0(_root.Find("base"));
        Assert.Equal(3, c.ChildCount);
        // A duplicate name in the list does no harm: a and c end up on and b off.
        c.SetActivesInChildren(new List<string> { "a", "c", "a" });
        Assert.Equal("101", Actives(c));
        c.SetActivesInChildren("b");
        Assert.Equal("010", Actives(c));
        // The int form switches on the first n children, so 2 gives "110".
        c.SetActivesInChildren(2);
        Assert.Equal("110", Actives(c));
        c.SetActiveInChildren("c");
        Assert.Equal("001", Actives(c));
        c.SetActiveInChildren(0);
        Assert.Equal("100", Actives(c));
        c.SetActiveInChildren(new UI_Con0(c.Find("b")));
        Assert.Equal("010", Actives(c));
        // An index past the last child switches every child off rather than throwing.
        c.SetActiveInChildren(3);
        Assert.Equal("000", Actives(c));

        var b = new UI_Con0(c.Find("b"));
        b.SetAsFirstSibling();
        Assert.Equal(0, b.GetSiblingIndex());
        b.LocalPosition = new Vector3(3, 4, 0);
        // Moving b under con takes it out of base, so three children become two, and zeroes the
        // local position set just before.
        b.SetParent_Reset(_root.Find("con"));
        Assert.Same(_root.Find("con"), b.Parent);
        Assert.Equal(Vector3.zero, b.LocalPosition);
        Assert.Equal(2, c.ChildCount);
    }

    [Fact]
    public void Btn_ClickRunsOnClickThenSound_PressScales_HasTweenOffStops_RewrapScales()
    {
        var b = new UI_Btn0(_root.Find("btn"));
        var seen = new List<PointerEventData>();
        bool soundFirst = false;
        // The handler records whether the click-sound object exists yet; it does not, so the sound
        // starts only after onClick returns.
        b.onClick = (x, e) => { seen.Add(e); soundFirst = GameObject.Find("NAudioG") != null; };
        var pe = new PointerEventData();
        b._btn.OnPointerClick(pe);
        Assert.Same(pe, seen[0]);
        Assert.False(soundFirst);
        AudioSource src = GameObject.Find("NAudioG").GetComponent<AudioSource>();
        Assert.Equal("btn_click", src.clip.name);
        Assert.True(src.isPlaying);

        b._press.OnPointerDown(pe);
        Frames(10);
        // Holding the press tweens the scale down to 0.93 within ten frames, and releasing returns
        // it to 1.
        Assert.Equal(0.93f, b.LocalScale.x, 3);
        b._press.OnPointerUp(pe);
        Frames(10);
        Assert.Equal(1f, b.LocalScale.x, 3);

        // With HasTween off, a press leaves the scale alone.
        b.HasTween = false;
        b._press.OnPointerDown(pe);
        Frames(10);
        Assert.Equal(1f, b.LocalScale.x, 3);

        // Calling RunOnClick directly passes a null event to the handler.
        b.RunOnClick();
        Assert.Equal(2, seen.Count);
        Assert.Null(seen[1]);

        // 物体上已有缩放动画 (第一次包装加的): 再包装, 按下仍缩小
        var b2 = new UI_Btn0(_root.Find("btn"));
        b2._press.OnPointerDown(pe);
        Frames(10);
        Assert.Equal(0.93f, b2.LocalScale.x, 3);
    }

    [Fact]
    public void Bar_PlayToTweensValueAndRunsOnlyNewestEnd()
    {
        var bar = new UI_Bar0(_root.Find("bar"));
        bar.MinValue = 0;
        bar.MaxValue = 10;
        bar.Value = 2;
        int end1 = 0, end2 = 0;
        // A 0.1 s tween from 2 to 8: one frame in, the value is strictly between the ends; after
        // ten more frames it sits at 8 and the end callback has run once.
        bar.PlayTo(8, 0.1f, () => end1++);
        Frames(1);
        Assert.InRange(bar.Value, 2.01f, 7.99f);
        Frames(10);
        Assert.Equal(8f, bar.Value);
        Assert.Equal(1, end1);

        // The overload without a duration still finishes within ten frames, and end1 is not run a
        // second time.
        bar.PlayTo(4, () => end2++);
        Frames(10);
        Assert.Equal(4f, bar.Value);
        Assert.Equal((1, 1), (end1, end2));
    }

    [Fact]
    public void Lbl_TextKeyArgsSizeAndCountingPlay()
    {
        // Resets the text dictionary before adding a test key with a {0} placeholder.
        OText.InitDict_public(null);
        OText.DictStringData["t@1"] = "第{0}关";
        var l = new UI_Lbl0(_root, "lbl");
        // zzj@56 is expected to resolve through the loaded dictionary, not through the entry added
        // above.
        l.SetTextByKey("zzj@56");
        Assert.Equal("确认", l.Text);
        // Extra arguments fill the placeholders of the looked-up text, so t@1 with 3 puts 3 where
        // {0} was.
        l.SetTextByKey("t@1", 3);
        Assert.Equal("第3关", l.Text);
        l.SetText("{0}-{1}", 1, 2);
        Assert.Equal("1-2", l.Text);
        // After PreferredViewWidth the view width is positive and equal to Width.
        l.PreferredViewWidth();
        Assert.True(l.ViewWidth > 0 && l.ViewWidth == l.Width);

        int end = 0;
        l.Text = "10";
        // Counts the shown number from 10 to 50 over 0.2 s, formatting each step with the lambda;
        // two frames in it has not reached "50!", and twenty frames later it has, with the end
        // callback run once.
        l.Play(50, 0.2f, n => n + "!", () => end++);
        Frames(2);
        Assert.NotEqual("50!", l.Text);
        Frames(20);
        Assert.Equal("50!", l.Text);
        Assert.Equal(1, end);
    }

    static byte[] Png(int w, int h)
    {
        // Only the header is filled in: w and h go into the low bytes of the big-endian IHDR width
        // and height fields at offsets 16 and 20, so sizes up to 255 fit and everything else stays
        // zero.
        var b = new byte[33];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(b, 0);
        b[19] = (byte)w;
        b[23] = (byte)h;
        return b;
    }

    void IcoFiles()
    {
        // Lays out Assets/Resources in the temp folder: a 4×3 picture under Img, plus an atlas
        // prefab whose sprite list refers to two 1×1 pictures beside it.
        string res = Path.Combine(_tmp, "Assets", "Resources");
        Directory.CreateDirectory(Path.Combine(res, "Img"));
        Directory.CreateDirectory(Path.Combine(res, "Atlas"));
        File.WriteAllBytes(Path.Combine(res, "Img", "pic.png"), Png(4, 3));
        File.WriteAllText(Path.Combine(res, "Atlas", "at.prefab"), "at: OAtlas OAtlas._sprites=res:Atlas/s1,res:Atlas/s2");
        File.WriteAllBytes(Path.Combine(res, "Atlas", "s1.png"), Png(1, 1));
        File.WriteAllBytes(Path.Combine(res, "Atlas", "s2.png"), Png(1, 1));
        // Pointing dataPath at the temp Assets folder is what lets the resource loads in the Ico
        // tests find these files.
        Application.dataPath = Path.Combine(_tmp, "Assets");
    }

    static void Until(System.Func<bool> ok)
    {
        // Polls up to 500 times, sleeping 10 ms and advancing one frame each round, so about five
        // seconds at most; on timeout it simply returns, and the asserts that follow report the
        // failure.
        for (int i = 0; i < 500 && !ok(); i++)
        {
            Thread.Sleep(10);
            Frames(1);
        }
    }

    // 回环服务器: 应答一次请求, 先运行 before
    static HttpListener Serve(System.Action before, out string site)
    {
        // Binding to port 0 lets the OS pick a free port; the listener is stopped at once so that
        // HttpListener can take the same port.
        var tcp = new TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        site = "http://localhost:" + ((IPEndPoint)tcp.LocalEndpoint).Port + "/";
        tcp.Stop();
        var http = new HttpListener();
        http.Prefixes.Add(site);
        http.Start();
        // Answers exactly one request on a worker thread. before runs first, so a test can count
        // requests or hold the reply back, and then a 5×6 picture is written; the caller must Stop
        // the returned listener.
        Task.Run(() =>
        {
            var ctx = http.GetContext();
            before();
            ctx.Response.OutputStream.Write(Png(5, 6));
            ctx.Response.Close();
        });
        return http;
    }

    [Fact]
    public void Ico_PicturesFromResourcesUrlAndAtlas_GrayAlphaSize()
    {
        IcoFiles();
        var ico = new UI_Ico0(_root.Find("ico"));
        int done = 0;
        ico.SetImg_Stream("Img/pic.png", () => done++);
        // Loading from a resource path finishes synchronously: the callback has run and the 4-wide
        // picture is set before the call returns.
        Assert.Equal(1, done);
        Assert.Equal(4, ico._img.sprite.texture.width);

        // 回环服务器上的图: 两个图标同时要同一地址, 只请求一次
        int requests = 0;
        var http = Serve(() => Interlocked.Increment(ref requests), out string site);
        new GameObject("app").AddComponent<SUI>();
        var ico2 = new UI_Ico0(_root.Find("ico2"));
        string url = site + "p.png";
        ico.SetImg_Url(url, () => done++);
        ico2.SetImg_Url(url, () => done++);
        // Both requests for the same URL share one download: the server counts a single request,
        // and both icons end up with the same sprite object.
        Until(() => done == 3);
        http.Stop();
        Assert.Equal(3, done);
        Assert.Equal(1, requests);
        Assert.Equal(5, ico._img.sprite.texture.width);
        Assert.Same(ico._img.sprite, ico2._img.sprite);

        // SetSprite finds the atlas prefab by name and then the sprite inside it.
        ico.SetSprite("at", "s2");
        Assert.Equal(("at", "s2"), (ico.Atlas.name, ico.SpriteName));
        ico.SetSprite("at", "s1");
        Assert.Equal("s1", ico.SpriteName);

        ico.IsGray = true;
        Assert.True(ico.IsGray);
        ico.Width = 40;
        ico.Height = 20;
        // Alpha 0.5 shows up as 128 in the rendered vertex colour (0.5 × 255 rounded up), and
        // vertices 0 and 2 span the 40×20 rect.
        ico.Alpha = 0.5f;
        Frames(1);
        var v = ico._img.renderedStream;
        Assert.Equal(new Vector2(40, 20), (Vector2)(v[2].position - v[0].position));
        Assert.Equal(128, v[0].color.a);
    }

    [Fact]
    public void Ico_UrlErrorNotKept_PathAfterAtlasReloads_LateUrlYieldsToNewerImage()
    {
        IcoFiles();
        new GameObject("app").AddComponent<SUI>();
        var ico = new UI_Ico0(_root.Find("ico"));
        int done = 0;
        // 文件还不在: 没有图, 也不记在缓存里, 之后再要就能取到
        string file = Path.Combine(_tmp, "u.png");
        string url = new System.Uri(file).AbsoluteUri;
        // The file URL points at a file that does not exist yet, so the load completes with its
        // callback but leaves no sprite.
        ico.SetImg_Url(url, () => done++);
        Until(() => done == 1);
        Assert.Equal(1, done);
        Assert.Null(ico._img.sprite);
        File.WriteAllBytes(file, Png(7, 8));
        // Asking again once the file exists succeeds, so the failed result was not cached.
        ico.SetImg_Url(url, () => done++);
        Until(() => done == 2);
        Assert.Equal(7, ico._img.sprite.texture.width);

        // 路径图, 换图集图, 再要同一路径图
        ico.SetImg_Stream("Img/pic.png");
        ico.SetSprite("at", "s2");
        // Loading the same path after an atlas sprite replaces it again, so the path load is not
        // skipped as already shown.
        ico.SetImg_Stream("Img/pic.png");
        Assert.Equal(4, ico._img.sprite.texture.width);

        // 网址图未到时换成本地图: 迟到的网址图不覆盖它
        var gate = new ManualResetEventSlim();
        // The gate holds the server's reply until the local picture has been set.
        var http = Serve(() => gate.Wait(), out string site);
        ico.SetImg_Url(site + "late.png", () => done++);
        ico.SetImg_Stream("Img/pic.png");
        gate.Set();
        Until(() => done == 3);
        http.Stop();
        // The late download still runs its callback but leaves the 4-wide local picture in place.
        Assert.Equal(3, done);
        Assert.Equal(4, ico._img.sprite.texture.width);
    }

    [Fact]
    public void Con_PlayReplaysEffectsOnLayerAndResetLayerRestores()
    {
        var con = new UI_Con0(_root.Find("con"));
        Transform fx = _root.Find("con/fx");
        Frames(3);
        // The looping scale tween has been running since instantiation, so the scale has moved off
        // zero.
        Assert.True(fx.localScale.x > 0);
        // Play restarts the child effects at once, putting the scale back to zero.
        con.Play();
        Assert.Equal(0f, fx.localScale.x);

        int end = 0;
        Frames(3);
        // Play with a duration lifts the effect canvas to sorting order 1000 while it runs and
        // calls the end callback once after 0.1 s.
        con.Play(0.1f, () => end++);
        Assert.Equal(1000, fx.GetComponent<Canvas>().sortingOrder);
        Assert.Equal(0f, fx.localScale.x);
        Frames(10);
        Assert.Equal(1, end);
        // ResetLayer without an argument restores order 5 from the layout; with an argument it
        // sets that order instead.
        con.ResetLayer();
        Assert.Equal(5, fx.GetComponent<Canvas>().sortingOrder);
        con.ResetLayer(7);
        Assert.Equal(7, fx.GetComponent<Canvas>().sortingOrder);
    }
}
