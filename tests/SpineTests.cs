/*
 * Tests the Origami Spine wrappers, OSkeletonAnimation and OSkeletonGraphic, on a data asset that
 * lists idle at 0.5 and attack at 0.3. The frame counts of 0.02 s are sized against those lengths.
 * The tests check completion callbacks and that RePlay rebuilds the state or switches track 0 by
 * name. They also check that MeshAlpha and UIMaterial reach the materials and color.
 */
using System.Collections.Generic;
using Origami;
using Spine.Unity;
using UnityEngine;
using Xunit;

// Spine: OSkeletonAnimation (3D) 与 OSkeletonGraphic (UI)
public class SpineTests : TestBase
{
    static SkeletonDataAsset Data()
    {
        return new SkeletonDataAsset { animations = "idle:0.5,attack:0.3" };
    }

    static T Make<T>(params System.Type[] before) where T : Component
    {
        var go = new GameObject("spine", before);
        // The object is kept inactive so that skeletonDataAsset is assigned before the component
        // activates.
        go.SetActive(false);
        T c = go.AddComponent<T>();
        if (c is SkeletonAnimation a) a.skeletonDataAsset = Data();
        if (c is SkeletonGraphic g) g.skeletonDataAsset = Data();
        go.SetActive(true);
        return c;
    }

    [Fact]
    public void SkeletonAnimation_CompletesAndReplaysAndFades()
    {
        var skel = Make<OSkeletonAnimation>(typeof(MeshRenderer));
        var red = new Material { color = new Color(1, 0, 0, 1) };
        // The second material slot is null, next to red.
        skel.GetComponent<MeshRenderer>().materials = new[] { red, null };
        int completes = 0;
        skel.OnComplete.Add(s => completes++);

        skel.state.SetAnimation(0, skel.skeletonDataAsset.GetSkeletonData(true).FindAnimation("idle"), true);
        // 26 × 0.02 = 0.52 s passes the 0.5 s idle once, giving one completion.
        Frames(26, 0.02f);
        Assert.Equal(1, completes);

        // 重建状态后仍然回调
        Spine.AnimationState old = skel.state;
        // RePlay makes a new state, and OnComplete still fires for it. 20 × 0.02 = 0.4 s covers
        // the 0.3 s attack.
        skel.RePlay();
        Assert.NotSame(old, skel.state);
        skel.state.SetAnimation(0, skel.skeletonDataAsset.GetSkeletonData(true).FindAnimation("attack"), false);
        Frames(20, 0.02f);
        Assert.Equal(2, completes);

        Assert.Equal(1f, skel.MeshAlpha);
        // Setting alpha writes it into the red material's color.
        skel.MeshAlpha = 0.25f;
        Assert.Equal(0.25f, red.color.a);
        Assert.Equal(0.25f, skel.MeshAlpha);
        var blue = new Material();
        // UIMaterial fills every renderer slot with the new material.
        skel.UIMaterial = blue;
        Assert.Same(blue, skel.UIMaterial);
        Assert.All(skel.GetComponent<MeshRenderer>().materials, m => Assert.Same(blue, m));
    }

    [Fact]
    public void SkeletonGraphic_RePlayRulesAndEndCallback()
    {
        var skel = Make<OSkeletonGraphic>(typeof(RectTransform));
        int completes = 0, ends = 0;
        skel.OnComplete.Add(s => completes++);

        // With no track yet, RePlay sets track 0, and its end callback runs once when attack
        // completes.
        skel.RePlay("attack", false, s => ends++);
        Assert.Single(skel.state.Tracks);
        Assert.Equal("attack", skel.state.Tracks[0].Animation.Name);
        Frames(20, 0.02f);
        Assert.Equal(1, completes);
        Assert.Equal(1, ends);

        // 已有轨道时替换
        skel.RePlay("idle", true);
        Assert.Equal("idle", skel.state.Tracks[0].Animation.Name);
        // 不认识的名字不动轨道
        skel.RePlay("missing", false);
        Assert.Equal("idle", skel.state.Tracks[0].Animation.Name);
        // 空名字清空轨道
        skel.RePlay(string.Empty);
        Assert.Null(skel.state.Tracks[0]);
        // With track 0 cleared, 0.6 s adds no completions.
        Frames(30, 0.02f);
        Assert.Equal(1, completes);
        // 结束回调只跑一次, 循环动画也是
        skel.RePlay("idle", true, s => ends++);
        Frames(60, 0.02f);
        Assert.Equal(3, completes);
        Assert.Equal(2, ends);

        var m = new Material();
        skel.UIMaterial = m;
        // On the graphic, UIMaterial sets material.
        Assert.Same(m, skel.material);
    }

    [Fact]
    public void SkeletonGraphic_FadesUnderTweenAlphaMesh()
    {
        var parent = new GameObject("panel", typeof(RectTransform));
        var skel = Make<OSkeletonGraphic>(typeof(RectTransform));
        // This is set before parenting. Fading in brings the alpha back to this 0.5 rather than
        // raising it to 1.
        skel.MeshAlpha = 0.5f;
        skel.transform.SetParent(parent.transform, false);
        var tween = parent.AddComponent<TweenAlphaMesh>();
        tween._duration = 0.2f;
        tween.Play(true);
        // 20 × 0.02 = 0.4 s covers the 0.2 s tween duration.
        Frames(20, 0.02f);
        Assert.Equal(0.5f, skel.MeshAlpha, 3);
        tween.Play(false);
        Frames(20, 0.02f);
        // Fading out takes both MeshAlpha and the color's alpha to 0.
        Assert.Equal(0f, skel.MeshAlpha, 3);
        Assert.Equal(0f, skel.color.a, 3);
    }
}
