/*
 * Runs the login background window and the NApp update flow against UpdateServer.Server, which
 * serves files from the _srv folder at _url. Each test writes server.txt with the version answer,
 * the per-version verData.bytes file lists and the files themselves, then starts NApp. It pumps
 * frames in real time with Until while network work finishes on worker threads. Checks look at the
 * window singletons, their labels and the files copied into the temp folder. Each test starts the
 * server itself through Serve, so a test can also start the app before any server exists.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Origami;
using RENNOTIA;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// 7: 登录背景与更新流程; 更新服务器替身开在回环的空闲端口上, 目录在临时文件夹里, 地址写在自定义链接 com/config.db
public class UpdateTests : TestBase
{
    /// <summary>
    /// Folder the update server serves from; Put writes test files here.
    /// </summary>
    readonly string _srv;
    readonly string _url;
    /// <summary>
    /// Null until Serve is called, and Dispose only disposes it when set.
    /// </summary>
    UpdateServer.Server _server;

    public UpdateTests()
    {
        _srv = Path.Combine(_tmp, "srv");
        Directory.CreateDirectory(_srv);
        // Port 0 yields a free loopback port, which is released again so the update server can
        // bind it later.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        _url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
        l.Stop();
        Directory.CreateDirectory(_tmp + "/com");
        // config.db gives the app <url>server.txt as the address of its version answer.
        File.WriteAllText(_tmp + "/com/config.db", "ServerUrl:" + _url + "server.txt\r\n");
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIRoot"));
    }

    public override void Dispose()
    {
        _server?.Dispose();
        // The Select test changes internetReachability, so it is set back to LAN reachability
        // here.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        base.Dispose();
    }

    void Serve()
    {
        _server = new UpdateServer.Server(_srv, _url);
    }

    void Put(string path, byte[] b)
    {
        string p = Path.Combine(_srv, path);
        Directory.CreateDirectory(Path.GetDirectoryName(p));
        File.WriteAllBytes(p, b);
    }

    string Answer(string ver)
    {
        // The version answer as JSON: the target ver, url pointing at the same server root, and
        // the apk address that the install-package test expects handed to the SDK.
        return "{ \"ver\" : \"" + ver + "\", \"url\" : \"" + _url + "\", \"apk\" : \"" + _url + "new.apk\" }";
    }

    static byte[] Zlib(byte[] b)
    {
        MemoryStream m = new MemoryStream();
        // The ZLibStream must be disposed before ToArray so that its final block and checksum
        // reach the MemoryStream; ToArray still works after the stream is closed.
        using (ZLibStream z = new ZLibStream(m, CompressionLevel.Optimal))
        {
            z.Write(b);
        }
        return m.ToArray();
    }

    // 一个版本的文件表: 每行 路径:大小, zlib
    void VerData(string ver, params (string path, int size)[] files)
    {
        // For example, ("a.bytes", 1), ("b.bytes", 2) becomes "a.bytes:1\r\nb.bytes:2" before
        // compression and is stored as <ver>/verData.bytes.
        Put(ver + "/verData.bytes", Zlib(Encoding.ASCII.GetBytes(string.Join("\r\n", files.Select(f => f.path + ":" + f.size)))));
    }

    // 文本表 (Aio 的格式: 大小为 varint, 字符串为 utf8 长度+字节); 只有一张表 cg
    static byte[] Table(params (string key, string text)[] kv)
    {
        // Every length and count is written as one byte, which reads the same as a varint only
        // while it stays below 128; the leading 1 is the table count, and Str("cg") writes 2, 'c',
        // 'g'.
        MemoryStream m = new MemoryStream();
        void Str(string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s);
            m.WriteByte((byte)b.Length);
            m.Write(b);
        }
        m.WriteByte(1);
        Str("cg");
        m.WriteByte((byte)kv.Length);
        foreach (var e in kv)
        {
            Str(e.key);
            Str(e.text);
        }
        return m.ToArray();
    }

    static NApp StartApp()
    {
        return new GameObject("NApp").AddComponent<NApp>();
    }

    // 按真实时间走帧 (网络请求在工作线程上完成)
    static void Until(Func<bool> ok, float dt = 0.05f)
    {
        // Gives up after ten seconds of wall time with "timed out"; each round advances one frame
        // of dt seconds and sleeps 5 ms so that worker threads can finish.
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!ok())
        {
            Assert.True(DateTime.Now < end, "timed out");
            Frames(1, dt);
            Thread.Sleep(5);
        }
    }

    static void Click(Component w, string btn)
    {
        // Invokes the button's click handler directly with a blank event, without going through
        // the event system.
        w.transform.Find(btn).GetComponent<Origami.OGUI.OEventClick>().OnPointerClick(new PointerEventData());
    }

    static string Label(Component w, string path)
    {
        return w.transform.Find(path).GetComponent<OText>().text;
    }

    static bool TipShows(string key)
    {
        // True only while the confirm tip exists, is active and shows the localized text for the
        // given key.
        return NWConfirm_Tip.I != null && NWConfirm_Tip.I._g.activeSelf && Label(NWConfirm_Tip.I, "_lblTip") == OManager0.Text.GetByKey(key);
    }

    [Fact]
    public void LoginBg_ShowsUnderBaseWithPicture_ThenEndFn_Reused()
    {
        int n = 0;
        // The end callback runs only once the window and its background picture are ready, which
        // takes frames.
        NWLogin_Bg.Show(() => n++);
        Until(() => n == 1);
        NWLogin_Bg w = NWLogin_Bg.I;
        Assert.Same(UIRoot.I.Root_Base0, w._t.parent);
        Assert.NotNull(w._icoBg._img.sprite);

        NWLogin_Bg.Close();
        Assert.False(w._g.activeSelf);
        // Reopening after Close runs the callback synchronously and reuses the same hidden window.
        NWLogin_Bg.Show(() => n++);
        Assert.Equal(2, n);
        Assert.Same(w, NWLogin_Bg.I);
        Assert.True(w._g.activeSelf);

        NWLogin_Bg.Dispose();
        Assert.Null(NWLogin_Bg.I);
        // Unity's overloaded == reports the destroyed window as null.
        Assert.True(w == null);
    }

    [Fact]
    public void UpToDate_StartCompletes_UpdateWindowsDisposed()
    {
        Serve();
        Put("server.txt", Encoding.UTF8.GetBytes(Answer("1.0.0")));
        NApp app = StartApp();
        Until(() => app._isInitEnd);
        // An up-to-date answer leaves no update windows behind, and the login background stays
        // shown.
        Assert.True(NWUpdateCheck.I == null);
        Assert.True(NWUpdateStart.I == null);
        Assert.True(NWLogin_Bg.I._g.activeInHierarchy);
    }

    [Fact]
    public void PartUpdate_DownloadsMissingFiles_ShowsProgress_ResetsOnNewFiles()
    {
        // Text table shipped with the update; its {0}/{1} entries match the count and size labels
        // checked below, and key 61 holds the new loading text.
        byte[] table = Table(("24", "x"), ("59", "{0}KB/{1}KB"), ("60", "{0}/{1}"), ("61", "新的加载"));
        Serve();
        Put("server.txt", Encoding.UTF8.GetBytes(Answer("1.0.1")));
        // 同分支往前一步: 只取 1.0.1 的文件表 (没有 1.0.0 的)
        VerData("1.0.1", ("verID.txt", 5), ("txt/public.bytes", table.Length), ("big.bytes", 4096), ("have.bytes", 3));
        Put("1.0.1/verID.txt", Encoding.ASCII.GetBytes("1.0.1"));
        Put("1.0.1/txt/public.bytes", table);
        // have.bytes already exists locally with its listed size of 3, so only the other three
        // files need downloading (_nT == 3).
        File.WriteAllBytes(_tmp + "/have.bytes", new byte[3]);
        NApp app = StartApp();

        // big.bytes 还没放上: 下完两个后失败, 提示并重试
        Until(() => NWUpdateStart.I != null && NWUpdateStart.I._u._n == 2 && NWMsg_Mini.I != null);
        // A few more frames let the failure handling settle before the labels are read.
        Frames(8, 0.1f);
        NWUpdateStart w = NWUpdateStart.I;
        Assert.Equal(3, w._u._nT);
        Assert.Equal("2/3", Label(w, "_lblNum"));
        Assert.Equal("0KB/4KB", Label(w, "_lblSize"));
        // Progress is bytes done over bytes to download: verID.txt and the table are done and
        // big.bytes is not, giving (5 + table) / (5 + table + 4096).
        Assert.Equal((5f + table.Length) / (4101 + table.Length), w._icoBar._img.fillAmount, 4);
        // Meanwhile the loading label is hidden, and the failure is reported by the mini message
        // rather than the confirm tip.
        Assert.False(NWLogin_Bg.I._lblLoading.Active);
        Assert.True(NWConfirm_Tip.I == null);

        Put("1.0.1/big.bytes", new byte[4096]);
        // Once big.bytes is served, the retry completes the count and fills the bar.
        Until(() => w._icoBar._img.fillAmount == 1f && w._lblNum.Text == "3/3");
        Until(() => w == null && app._isInitEnd);
        Assert.Equal(4096, new FileInfo(_tmp + "/big.bytes").Length);
        // The loading label shows the key 61 text from the downloaded table, so the new table is
        // in use after the update.
        Assert.Equal("新的加载", NWLogin_Bg.I._lblLoading.Text);
        Assert.True(NWUpdateCheck.I == null);
    }

    [Fact]
    public void BranchUpdate_TakesBranchStartAndTargetLists_LaterVersionWins()
    {
        Serve();
        Put("server.txt", Encoding.UTF8.GetBytes(Answer("1.1.2")));
        // The answer 1.1.2 pulls the file lists for both 1.1.0 and 1.1.2; b.bytes appears in both,
        // and the 1.1.2 copy wins.
        VerData("1.1.0", ("a.bytes", 1), ("b.bytes", 2));
        Put("1.1.0/a.bytes", new byte[] { 1 });
        Put("1.1.0/b.bytes", new byte[] { 0, 0 });
        VerData("1.1.2", ("b.bytes", 2), ("verID.txt", 5));
        Put("1.1.2/b.bytes", new byte[] { 2, 2 });
        Put("1.1.2/verID.txt", Encoding.ASCII.GetBytes("1.1.2"));
        NApp app = StartApp();

        Until(() => NWUpdateStart.I != null);
        Until(() => NWUpdateStart.I == null && app._isInitEnd);
        Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(_tmp + "/a.bytes"));
        Assert.Equal(new byte[] { 2, 2 }, File.ReadAllBytes(_tmp + "/b.bytes"));
    }

    [Fact]
    public void NewInstallPackage_TipButtonHandsDownloadToSdk()
    {
        Serve();
        Put("server.txt", Encoding.UTF8.GetBytes(Answer("2.0.0")));
        NApp app = StartApp();
        Until(() => TipShows("cg@58"));
        Click(NWConfirm_Tip.I, "_btnCheck");
        // AndroidJavaObject.Calls records the calls made, and exactly one is expected: the SDK
        // Download call carrying the answer JSON with the apk address.
        var call = AndroidJavaObject.Calls.Single();
        Assert.Equal("com.rennotia.NSDK", call.Class);
        Assert.Equal("Download", call.Args[0]);
        Assert.Contains("\"url\" : \"" + _url + "new.apk\"", (string)call.Args[1]);
        // Start-up does not finish after handing off the download.
        Assert.False(app._isInitEnd);
    }

    [Fact]
    public void ServerDown_TipCg24_ButtonTriesAgain()
    {
        // No server is running yet, so the version request fails with the cg@24 tip; the button
        // retries once the server is up.
        NApp app = StartApp();
        Until(() => TipShows("cg@24"));
        Serve();
        Put("server.txt", Encoding.UTF8.GetBytes(Answer("1.0.0")));
        Click(NWConfirm_Tip.I, "_btnCheck");
        Until(() => app._isInitEnd);
    }

    [Fact]
    public void VerDataMissing_TipCg24_ButtonTriesAgain()
    {
        Serve();
        Put("server.txt", Encoding.UTF8.GetBytes(Answer("1.0.3")));
        NApp app = StartApp();
        // A missing verData.bytes for the target version also ends in the cg@24 tip, and a retry
        // after adding it downloads c.bytes.
        Until(() => TipShows("cg@24"));
        VerData("1.0.3", ("c.bytes", 1));
        Put("1.0.3/c.bytes", new byte[] { 7 });
        Click(NWConfirm_Tip.I, "_btnCheck");
        Until(() => File.Exists(_tmp + "/c.bytes"));
    }

    [Fact]
    public void MarkedAnswer_IsUnpackedBeforeRead()
    {
        Serve();
        string z = Convert.ToBase64String(Zlib(Encoding.UTF8.GetBytes(Answer("2.0.0"))));
        // A byte-order mark and the WBCG marker come before base64-encoded zlib data; the app
        // unpacks it and acts on the 2.0.0 answer just as it does on plain JSON.
        Put("server.txt", Encoding.UTF8.GetBytes("\uFEFFWBCG" + z + "\r\n"));
        StartApp();
        Until(() => TipShows("cg@58"));
    }

    [Fact]
    public void Select_ShowsSizeInMB_ButtonsByNetworkState()
    {
        Serve();
        Put("server.txt", Encoding.UTF8.GetBytes(Answer("1.0.0")));
        NApp app = StartApp();
        Until(() => app._isInitEnd);
        // 3145728 bytes is 3 × 1048576, shown as "3.00 MB".
        NUpdate._data.AddDataItem_Up("x.bytes:3145728", "1.0.0");
        NUpdate._data.GetUpdateDatas(NUpdate.Init_UpdateNormal);
        NWUpdateSelect.Show();
        NWUpdateSelect w = NWUpdateSelect.I;
        Assert.Equal("3.00 MB", w._lblSize.Text);

        // Without a network, the OK button only shows the cg@24 mini message and keeps the select
        // window open.
        Application.internetReachability = NetworkReachability.NotReachable;
        Click(w, "_btnOK");
        Assert.Equal(OManager0.Text.GetByKey("cg@24"), NWMsg_Mini.I._lblTip.Text);
        Assert.True(w._g.activeSelf);
        Assert.True(NWUpdateStart.I == null);

        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        // On a carrier network, OK2 starts the update.
        Click(w, "_btnOK2");
        Assert.False(w._g.activeSelf);
        Assert.True(NWUpdateStart.I._g.activeSelf);

        NWUpdateStart.Close();
        NWUpdateSelect.Show();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // On LAN, OK starts it.
        Click(w, "_btnOK");
        Assert.False(w._g.activeSelf);
        Assert.True(NWUpdateStart.I._g.activeSelf);
    }
}
