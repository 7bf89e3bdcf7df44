/*
 * Drives tweens with FrameDriver frames of a chosen length and reads the values they produce. Make
 * builds one tween of each kind on a fresh RectTransform object, with ends set so its target runs
 * from 0 to 1, and returns a reader for that target. The other tests cover play styles with end
 * listeners, backward play with timed actions, TweenControl offsets, unscaled time and
 * AnimationPosTarget.
 */
using System;
using System.Collections.Generic;
using Origami;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 补间动画: 各 Tween*, TweenControl, AnimationPosTarget (帧由 FrameDriver 推进)
public class TweenTests : TestBase
{
    // 建一个补间, 返回它和读目标当前值的函数 (值从 0 走到 1)
    static (TweenBase, Func<float>) Make(string kind)
    {
        var go = new GameObject(kind, typeof(RectTransform));
        // Custom and number tweens report only through their run action, so read returns -1 until
        // it has fired.
        float last = -1;
        switch (kind)
        {
            case "TweenAlpha":
            {
                Image img = go.AddComponent<Image>();
                return (go.AddComponent<TweenAlpha>(), () => img.color.a);
            }
            case "TweenAlpha2":
            {
                OText txt = go.AddComponent<OText>();
                txt.IsUseMeshAlpha = true;
                txt.Text = "ab";
                // Vertex alpha is a 0–255 byte, so it is divided by 255 to compare on the 0–1
                // scale.
                return (go.AddComponent<TweenAlpha2>(), () => txt.renderedStream[0].color.a / 255f);
            }
            case "TweenAlphaMesh":
            {
                // TweenAlphaMesh is read through a child OImage, not through the tweened object
                // itself.
                OImage img = new GameObject("child", typeof(RectTransform)).AddComponent<OImage>();
                img.transform.SetParent(go.transform, false);
                return (go.AddComponent<TweenAlphaMesh>(), () => img.renderedStream[0].color.a / 255f);
            }
            case "TweenCanvasAlpha":
            {
                var t = go.AddComponent<TweenCanvasAlpha>();
                // No CanvasGroup is added here; the read relies on one being on the object once
                // TweenCanvasAlpha is.
                return (t, () => go.GetComponent<CanvasGroup>().alpha);
            }
            case "TweenColor":
            {
                Image img = go.AddComponent<Image>();
                var t = go.AddComponent<TweenColor>();
                // Starting from black puts red at 0 at the start; red is the only channel read.
                t._from = new Color(0, 0, 0, 1);
                return (t, () => img.color.r);
            }
            case "TweenCustom":
            {
                var t = go.AddComponent<TweenCustom>();
                t.AddRunAction(v => last = v);
                return (t, () => last);
            }
            case "TweenNum":
            {
                var t = go.AddComponent<TweenNum>();
                // Dividing by 100 maps the number, expected to run 0 to 100, onto the shared 0–1
                // check.
                t.AddRunAction(v => last = v / 100f);
                return (t, () => last);
            }
            case "TweenPosAdv":
                go.AddComponent<TweenPosAdv>()._to = Vector3.one;
                return (go.GetComponent<TweenBase>(), () => go.transform.localPosition.x);
            case "TweenPosTarget":
            {
                var t = go.AddComponent<TweenPosTarget>();
                t._from = new GameObject("from").transform;
                t._to = new GameObject("to").transform;
                // From stays at the world origin, so x runs 0 to 1 in world space.
                t._to.position = new Vector3(1, 0, 0);
                return (t, () => go.transform.position.x);
            }
            case "TweenPosition":
                go.AddComponent<TweenPosition>()._to = Vector3.one;
                return (go.GetComponent<TweenBase>(), () => go.transform.localPosition.x);
            case "TweenRectSize":
                go.AddComponent<TweenRectSize>()._to = Vector2.one;
                return (go.GetComponent<TweenBase>(), () => ((RectTransform)go.transform).sizeDelta.x);
            case "TweenRotation":
                go.AddComponent<TweenRotation>()._to = Vector3.one;
                return (go.GetComponent<TweenBase>(), () => go.transform.localEulerAngles.x);
            case "TweenScaAdv":
                // Scale tweens get no ends here; the test expects their defaults to run scale x
                // from 0 to 1.
                return (go.AddComponent<TweenScaAdv>(), () => go.transform.localScale.x);
            default:
                return (go.AddComponent<TweenScale>(), () => go.transform.localScale.x);
        }
    }

    [Theory]
    [InlineData("TweenAlpha")]
    [InlineData("TweenAlpha2")]
    [InlineData("TweenAlphaMesh")]
    [InlineData("TweenCanvasAlpha")]
    [InlineData("TweenColor")]
    [InlineData("TweenCustom")]
    [InlineData("TweenNum")]
    [InlineData("TweenPosAdv")]
    [InlineData("TweenPosTarget")]
    [InlineData("TweenPosition")]
    [InlineData("TweenRectSize")]
    [InlineData("TweenRotation")]
    [InlineData("TweenScaAdv")]
    [InlineData("TweenScale")]
    public void EachTweenMovesItsTargetFromFromToTo(string kind)
    {
        var (tween, read) = Make(kind);
        tween.Play(true);

        // Two 0.25 s frames reach half way, which makes the expected duration 1 s; three more go
        // 0.25 s past the end, where the value must hold at 1 and the component switch off.
        Frames(2, 0.25f);
        Assert.Equal(0.5, read(), 2);
        Frames(3, 0.25f);
        Assert.Equal(1, read(), 2);
        Assert.False(tween.enabled);
    }

    [Theory]
    [InlineData(TweenBase.PlayStyle.Once, 1f, false)]
    [InlineData(TweenBase.PlayStyle.Loop, 0.25f, true)]
    [InlineData(TweenBase.PlayStyle.PingPong, 0.75f, true)]
    public void PlayStylesAtTheEndAndEndListeners(TweenBase.PlayStyle style, float after, bool running)
    {
        var go = new GameObject("t");
        // AddComponent on an inactive object defers Awake, so style and listeners are in place
        // before a looping tween starts itself.
        go.SetActive(false);
        var tween = go.AddComponent<TweenCustom>();
        tween._playStyle = style;
        float last = -1;
        int ends = 0;
        tween.AddRunAction(v => last = v);
        Action onEnd = () => ends++;
        tween.AddOnTweenEnd(onEnd);
        // The same delegate is added twice yet ends must be 1, so a duplicate listener fires once.
        tween.AddOnTweenEnd(onEnd);
        // 循环类在 Awake 时自己开始
        go.SetActive(true);
        if (style == TweenBase.PlayStyle.Once) tween.Play(true);

        // Six 0.25 s frames: the expected Loop 0.25 and PingPong 0.75 both fit 1.25 s of progress,
        // Loop wrapping at 1 and PingPong turning back from 1.
        Frames(6, 0.25f);
        Assert.Equal(after, last);
        Assert.Equal(1, ends);
        Assert.Equal(running, tween.enabled);
    }

    [Fact]
    public void BackwardPlayRunsTimedActionsFromItsOwnStart()
    {
        var tween = new GameObject("t").AddComponent<TweenPosition>();
        tween._to = new Vector3(4, 0, 0);
        var fired = new List<string>();
        // AddPerAction is keyed to progress and AddTimeAction to seconds since this play began;
        // RePlay(false) jumps to the far end at x = 4 and runs back toward 0.
        tween.AddPerAction(0.5f, () => fired.Add("half"));
        tween.AddTimeAction(0.75f, () => fired.Add("0.75"));
        tween.RePlay(false);
        Assert.Equal(4, tween.transform.localPosition.x);

        // After 0.25 s progress is 0.75, short of both marks.
        Frames(1, 0.25f);
        Assert.Empty(fired);
        // At 0.75 s progress is 0.25, so the 0.5 progress mark and the 0.75 s mark have both
        // passed, and x = 4 × 0.25 = 1.
        Frames(2, 0.25f);
        Assert.Equal(new[] { "half", "0.75" }, fired);
        Assert.Equal(1, tween.transform.localPosition.x);
        Frames(2, 0.25f);
        Assert.Equal(0, tween.transform.localPosition.x);
        Assert.False(tween.enabled);
        // Reaching the end fires neither action a second time.
        Assert.Equal(2, fired.Count);
    }

    [Fact]
    public void TweenControlStartsEntriesAtTheirOffsets()
    {
        var a = new GameObject("a").AddComponent<TweenCustom>();
        var b = new GameObject("b").AddComponent<TweenCustom>();
        var ctl = new GameObject("ctl").AddComponent<TweenControl>();
        ctl._listTweens.Add(new TweenControl.Data { StartTime = 0, Tween = a });
        // b starts 0.5 s in and plays backward, so it sits at ProcessValue 1 as soon as it starts.
        ctl._listTweens.Add(new TweenControl.Data { StartTime = 0.5f, Tween = b, isFoward = false });
        int acts = 0;
        ctl.AddAction(0.3f, () => acts++);
        ctl.Play();

        Frames(1, 0.25f);
        Assert.True(a._isStart);
        Assert.False(b._isStart);
        Assert.Equal(0, acts);
        // At 0.5 s both b's offset and the 0.3 s action are reached; with nothing left the control
        // switches itself off.
        Frames(1, 0.25f);
        Assert.True(b._isStart);
        Assert.Equal(1, b.ProcessValue);
        Assert.Equal(1, acts);
        Assert.False(ctl.enabled);

        // 不重置则已放过的不再放
        ctl.Play();
        Frames(1, 0.25f);
        Assert.Equal(1, acts);
        ctl.ResetTween();
        ctl.Play();
        // After ResetTween the 0.3 s action fires again within 0.5 s.
        Frames(2, 0.25f);
        Assert.Equal(2, acts);
    }

    [Fact]
    public void IgnoreTimeScaleRunsOnRealFrameTime()
    {
        // With timeScale 0 scaled time stands still, so any progress must come from unscaled frame
        // time.
        Time.timeScale = 0;
        var (tween, read) = Make("TweenCustom");
        tween._ignoreTimeScale = true;
        tween.Play(true);
        var ctl = new GameObject("ctl").AddComponent<TweenControl>();
        ctl._ignoreTimeScale = true;
        int acts = 0;
        ctl.AddAction(0.5f, () => acts++);
        ctl.Play();

        Frames(2, 0.25f);
        Assert.Equal(0.5, read(), 2);
        Assert.Equal(1, acts);
    }

    [Fact]
    public void AnimationPosTargetMovesBetweenTheTargetsOfThePickedEntry()
    {
        Transform from = new GameObject("from").transform;
        Transform to = new GameObject("to").transform;
        to.position = new Vector3(10, 20, 0);
        var go = new GameObject("p");
        go.SetActive(false);
        var first = go.AddComponent<AnimationPosTarget>();
        // Two AnimationPosTarget components share one object and PlayID picks among them: first
        // with PlayID 1 moves along second's From and To, and half way from the origin to (10, 20)
        // is (5, 10).
        var second = go.AddComponent<AnimationPosTarget>();
        second.From = from;
        second.To = to;
        first.PlayID = 1;
        first.Process = 0.5f;
        go.SetActive(true);

        Frames(1);
        // Vector3 == compares within a small tolerance rather than exactly.
        Assert.True(go.transform.position == new Vector3(5, 10, 0));
        // second lends its targets yet is expected to be switched off.
        Assert.False(second.enabled);
        first.PlayID = 0;
        first.To = to;
        first.Process = 1;
        Frames(1);
        Assert.True(go.transform.position == to.position);
    }
}
