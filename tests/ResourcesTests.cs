/*
 * Tests loading through NRes from two sources: Resources paths, and zip-format asset bundles
 * written under the temp persistent directory. UseData points Application.dataPath at a per-test
 * data folder, Write creates loose files, and Bundle builds an archive with one entry per name and
 * text pair. The static NConfig AB_* switches choose the source, 0 for Resources and 1 for
 * bundles. Dispose returns the switches to 0, removes the test prefab path, unloads through
 * NRes.Dispose and restores the data path. Every callback is checked as soon as its load call
 * returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using BehaviorDesigner.Runtime;
using CG;
using Origami;
using RENNOTIA;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ResourcesTests : TestBase
{
    /// <summary>
    /// The real data path is read once so that Dispose can restore it after UseData replaces it.
    /// </summary>
    static readonly string _assets = Application.dataPath;

    // 测试自己的数据目录 (Resources, StreamingAssets)
    string UseData()
    {
        // Backslashes are replaced so that the data path uses "/", like the paths the tests build
        // on it.
        string data = Path.Combine(_tmp, "data").Replace('\\', '/');
        Directory.CreateDirectory(data);
        Application.dataPath = data;
        return data;
    }

    static void Write(string file, string text)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, text);
    }

    // 持久化目录下的资源包: 文件名 -> 内容
    void Bundle(string rel, params (string name, string text)[] files)
    {
        // The relative name, such as "ui/x.ab", is placed under _tmp. NResPath.P_AB of the same
        // name is the file path that LoadAB reports.
        string file = Path.Combine(_tmp, rel);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
        {
            foreach (var (name, text) in files)
            {
                // Each entry is written and closed before the next is created, as ZipArchive
                // requires in Create mode.
                using (var w = new StreamWriter(zip.CreateEntry(name).Open()))
                {
                    w.Write(text);
                }
            }
        }
    }

    public override void Dispose()
    {
        // These switches are static and would otherwise leak bundle mode into later tests.
        NConfig.AB_UI = NConfig.AB_Ico = NConfig.AB_Unit = NConfig.AB_Effect = 0;
        SW_Path0._prefabPaths.Remove("RTest");
        NRes.Dispose();
        Application.dataPath = _assets;
        base.Dispose();
    }

    // 1: 七个窗口, 从 Resources 与从 ui/<name>.ab
    [Theory]
    [InlineData(1388460, "NWUpdateCheck")]
    [InlineData(1689143, "NWUpdateSelect")]
    [InlineData(1415909, "NWUpdateStart")]
    [InlineData(696936, "NWLogin_Bg")]
    [InlineData(1970294, "NWConfirm_Check")]
    [InlineData(1398218, "NWConfirm_Tip")]
    [InlineData(685692, "NWMsg_Mini")]
    public void Load_Window_FromResourcesAndBundle(int id, string name)
    {
        GameObject res = null, ab = null;
        // The switches are 0 at this point, so the window comes from Resources/UI.
        NRes.Load_Window(id, (g) => res = g);
        Assert.Equal(name, res.name);
        Assert.NotNull(res.GetComponent<RectTransform>());

        NConfig.AB_UI = 1;
        // The bundle is named after the lower-cased window name. Its single entry reuses the
        // project's own prefab text.
        Bundle("ui/" + name.ToLower() + ".ab", (name + ".prefab", File.ReadAllText(_assets + "/Resources/UI/" + name + ".prefab")));
        NRes.Load_Window(id, (g) => ab = g);
        Assert.Equal(name, ab.name);
        // The bundle gives a separate copy with the same child count as the one from Resources.
        Assert.NotSame(res, ab);
        Assert.Equal(res.transform.childCount, ab.transform.childCount);
    }

    [Fact]
    public void Load_Window_UnknownId_CallsNothingBack()
    {
        bool called = false;
        // For an id with no window, the callback never runs, so a caller waiting on it would wait
        // forever.
        NRes.Load_Window(1, (g) => called = true);
        Assert.False(called);
    }

    // 2: Item, 图标, 图集, 单位, 特效 两种来源
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void UiAndWarAssets_InBothModes(int mode)
    {
        string data = UseData();
        NConfig.AB_UI = NConfig.AB_Ico = NConfig.AB_Unit = NConfig.AB_Effect = mode;
        Write(data + "/Resources/Atlas/Common/a.png", string.Empty);
        Write(data + "/Resources/Atlas/Common/b.png", string.Empty);
        // This tells Load_RItem where RTest's prefab lives, and Dispose removes the entry again.
        SW_Path0._prefabPaths["RTest"] = "Item/";
        // The atlas lists its sprites by Resources path. Both PNGs are written to Resources in
        // either mode, so an atlas loaded from a bundle still finds them.
        string atlas = "Common: OAtlas OAtlas._sprites=res:Atlas/Common/a,res:Atlas/Common/b";
        var assets = new[]
        {
            ("Item/RTest", "ui/rtest.ab", "RTest: RectTransform"),
            ("Ico/item/i1", "ico/item/i1.ab", "i1: OAtlas OAtlas._sprites=res:Atlas/Common/a"),
            ("Atlas/Common", "ui/common.ab", atlas),
            ("War/Unit/Hero", "u/b/hero.ab", "Hero: Transform"),
            ("Fx/Boom", "fx/b/boom.ab", "Boom: Transform"),
        };
        foreach (var (res, ab, text) in assets)
        {
            if (mode == 0)
            {
                Write(data + "/Resources/" + res + ".prefab", text);
            }
            else
            {
                // Each bundle entry is named from the last part of the path plus ".prefab".
                Bundle(ab, (Path.GetFileName(res) + ".prefab", text));
            }
        }

        var got = new List<string>();
        NRes.Load_RItem("RTest", (g) => got.Add(g.name));
        // The icon atlas i1 holds sprite "a".
        NRes.Load_Ico("item/i1", (a) => got.Add(a.GetSprite("a").name));
        NRes.Load_Unit("Hero", (g) => got.Add(g.name));
        NRes.Load_Effect("Fx/", "Boom", (g) => got.Add(g.name));
        Assert.Equal(new[] { "RTest", "a", "Hero", "Boom" }, got);

        // 图集里的图按名字显示
        OImage img = new GameObject("img").AddComponent<OImage>();
        // SetAtlas picks sprite "b" by name and keeps the atlas.
        NRes.Load_Atlas("Common", (a) => img.SetAtlas(a, "b"));
        Assert.Equal("b", img.sprite.name);
        Assert.Equal("Common", img.Atlas.name);
    }

    [Fact]
    public void Load_GameObject_LiveCopy_NoInstance_Asset()
    {
        Write(UseData() + "/Resources/Fx/Boom.prefab", "Boom: Transform");
        GameObject a = null, b = null, live = null;
        // NoInstance hands back the loaded asset. Both calls get the same object, and no
        // GameObject named Boom is put in the scene.
        NRes.Load_GameObject_NoInstance("Fx/Boom", (g) => a = g);
        NRes.Load_GameObject_NoInstance("Fx/Boom", (g) => b = g);
        // Load_GameObject instead creates a copy in the scene, named "Boom(Clone)".
        NRes.Load_GameObject("Fx/Boom", (g) => live = g);
        Assert.Same(a, b);
        Assert.Null(GameObject.Find("Boom"));
        Assert.Same(live, GameObject.Find("Boom(Clone)"));
        Assert.NotSame(a, live);
    }

    // 文本 (Resources / 持久化目录优先于 StreamingAssets), 图片, 音效, 动画, 材质, 行为树
    [Fact]
    public void Load_TextTextureClipsMaterialTree()
    {
        string data = UseData();
        Write(data + "/Resources/Txt/hello.txt", "hi");
        Write(data + "/StreamingAssets/ver.txt", "old");
        Write(data + "/StreamingAssets/only.txt", "packed");
        Write(_tmp + "/ver.txt", "new");
        Directory.CreateDirectory(data + "/Resources/Img");
        // A real image file is copied for the texture. The other assets are empty files, which is
        // enough to check their names.
        File.Copy(_assets + "/Resources/Login/Login_Bg.jpg", data + "/Resources/Img/bg.jpg");
        foreach (string f in new[] { "Snd/click.wav", "Ani/run.anim", "Mat/gray.mat", "AI/tree.asset" })
        {
            Write(data + "/Resources/" + f, string.Empty);
        }

        var texts = new List<string>();
        // Missing Resources text yields null instead of throwing.
        NRes.Load_Text("Txt/hello", NResPathType.Resources, (s) => texts.Add(s));
        NRes.Load_Text("Txt/none", NResPathType.Resources, (s) => texts.Add(s));
        // Stream lookup prefers the persistent directory. ver.txt exists in both places and "new"
        // wins, only.txt falls back to StreamingAssets ("packed"), and none.txt gives null.
        NRes.Load_Text("ver.txt", NResPathType.Stream, (s) => texts.Add(s));
        NRes.Load_Text("only.txt", NResPathType.Stream, (s) => texts.Add(s));
        NRes.Load_Text("none.txt", NResPathType.Stream, (s) => texts.Add(s));
        Assert.Equal(new[] { "hi", null, "new", "packed", null }, texts);

        Texture2D tex = null;
        AudioClip clip = null;
        AnimationClip ani = null;
        Material mat = null;
        ExternalBehaviorTree tree = null;
        NRes.Load_Texture("Img/bg", (t) => tex = t);
        NRes.Load_AudioClip("Snd/click", (c) => clip = c);
        NRes.Load_AnimationClip("Ani/run", (c) => ani = c);
        NRes.Load_Material("Mat/gray", (m) => mat = m);
        NRes.Load_ExternalBehaviorTree("AI/tree", (t) => tree = t);
        Assert.Equal(8, tex.width);
        Assert.Equal(new[] { "click", "run", "gray", "tree" }, new[] { clip.name, ani.name, mat.name, tree.name });
    }

    // 找不到的图片与音效: 交给调用方自己的空检查, 不抛异常
    [Fact]
    public void MissingPictureAndSound_ReachTheCallersNullCheck()
    {
        // UI_Ico0 is built on the _icoBar child of an instantiated window prefab.
        GameObject w = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/NWUpdateStart"));
        var ico = new UI_Ico0(w.transform.Find("_icoBar"));
        int done = 0;
        // A missing image still runs the completion callback once, and it records one error that
        // names the path.
        ico.SetImg_Resources("Login/No_Such_Bg", () => done++);
        Assert.Equal(1, done);
        Assert.Equal(new[] { "图片不存在：Login/No_Such_Bg" }, _errors);

        // Playing an unknown sound plays nothing and does not throw.
        NAudioG.PlaySound("none");
        Assert.False(GameObject.Find("NAudioG").GetComponent<AudioSource>().isPlaying);
    }

    // 资源包只加载一次; 不存在不回调; Dispose 卸载
    [Fact]
    public void LoadAB_OnceUntilDispose()
    {
        Bundle("ui/x.ab", ("X.prefab", "X: Transform"));
        string file = NResPath.P_AB("ui/x.ab");
        AssetBundle ab = null, ab2 = null;
        // The first load returns the files it loaded, here just this one. A second load returns an
        // empty list yet still hands back the same bundle.
        Assert.Equal(new[] { file }, NRes.LoadAB("ui/x.ab", (e) => ab = e));
        Assert.Equal("X", ab.LoadAsset<GameObject>("x").name);
        Assert.Empty(NRes.LoadAB("ui/x.ab", (e) => ab2 = e));
        Assert.Same(ab, ab2);

        bool called = false;
        // A missing bundle gives an empty list and no callback.
        Assert.Empty(NRes.LoadAB("ui/none.ab", (e) => called = true));
        Assert.False(called);

        // Dispose unloads the bundle, so it compares equal to null and is gone from the registry.
        // Loading again yields a new bundle.
        NRes.Dispose();
        Assert.True(ab == null);
        Assert.Null(NResBase.GetAB(file));
        Assert.Equal(new[] { file }, NRes.LoadAB("ui/x.ab", (e) => ab2 = e));
        Assert.NotSame(ab, ab2);
    }

    [Fact]
    public void LoadAB_Scene_ThenSceneLoads()
    {
        // The scene entry holds a root Town with a child House.
        Bundle("scene/town.ab", ("Town.unity", "Town: Transform\nHouse: Transform"));
        bool ended = false;
        // LoadAB_Scene loads one file and runs its end callback before it returns, after which the
        // scene loads by name.
        Assert.Single(NRes.LoadAB_Scene("Town", () => ended = true));
        Assert.True(ended);
        SceneManager.LoadScene("Town");
        Assert.NotNull(GameObject.Find("Town/House"));
    }
}
