/*
 * Tests self-recycling objects and an online deadline counter. Each NObjData gets a pool callback,
 * an end callback and a 0.5 s recycle time. Its wait is measured in real time, so Wait sleeps the
 * thread before running a frame. The NOnline tests move game time forward through Frames instead.
 * They check that the deadline is game time plus 50 s, including when the reset is requested from
 * another thread.
 */
using System.Collections.Generic;
using System.Threading;
using CG;
using RENNOTIA;
using UnityEngine;
using Xunit;

public class ObjDataTests : TestBase
{
    static void App()
    {
        // Every test starts an NApp first, because work handed over from other threads runs in its
        // frame.
        new GameObject("NApp").AddComponent<NApp>();
        Frames(1);
    }

    // 等真实时间后跑一帧 (NTimerS 读真实时钟)
    static void Wait(int ms)
    {
        Thread.Sleep(ms);
        Frames(1);
    }

    static NObjData Obj(List<string> log)
    {
        var d = new GameObject("obj").AddComponent<NObjData>();
        // The pool callback receives the object and logs its name, "a".
        d.Init("a", o => log.Add("pool:" + o._name));
        d.F_RecycleEnd = () => log.Add("end");
        d._recycleTime = 0.5f;
        return d;
    }

    // 3: 到时自己回收; ResetRecycle 重新计时, 旧计时不回收
    [Fact]
    public void RecyclesItselfAfterRecycleTime_ResetRestartsWait()
    {
        App();
        var log = new List<string>();
        var d = Obj(log);
        d.ResetRecycle();
        // 350 ms after the first ResetRecycle the timer restarts. The next 350 ms, under 0.5 s
        // since the reset, recycles nothing. The 350 ms after that, 700 ms since the reset,
        // recycles exactly once.
        Wait(350);
        d.ResetRecycle();
        Wait(350);
        Assert.False(d.IsRecycled);
        Wait(350);
        Assert.True(d.IsRecycled);
        Assert.Equal(new[] { "pool:a", "end" }, log);
    }

    // 未激活时不计时, 激活后开始
    [Fact]
    public void InactiveObjectStartsWaitWhenEnabled()
    {
        App();
        var log = new List<string>();
        var d = Obj(log);
        d.IsVisible = false;
        d.ResetRecycle();
        // 650 ms while hidden is past the 0.5 s limit, but nothing recycles, because the wait only
        // starts once the object is visible.
        Wait(650);
        Assert.False(d.IsRecycled);
        d.IsVisible = true;
        Assert.True(d.gameObject.activeSelf);
        Wait(650);
        Assert.Equal(new[] { "pool:a", "end" }, log);
    }

    // 手动回收: 回调各一次, 计时取消
    [Fact]
    public void RecycleMeRunsCallbacksOnceAndCancelsTimer()
    {
        App();
        var log = new List<string>();
        var d = Obj(log);
        d.ResetRecycle();
        d.RecycleMe();
        // The second RecycleMe adds nothing: the log still holds one pool entry and one end entry.
        d.RecycleMe();
        Assert.Equal(new[] { "pool:a", "end" }, log);
        // The timer started before the manual recycle was cancelled, so after InitNew, 650 ms
        // passes with no recycle.
        d.InitNew();
        Wait(650);
        Assert.False(d.IsRecycled);
        Assert.Equal(2, log.Count);
    }
    // 4: 截止时间 = 游戏时间 + 50 s; Check 只在过期后开始新的一轮
    [Fact]
    public void OnlineCheckRestartsOnlyAfterDeadline()
    {
        App();
        // Game time moves forward 1 s before the reset.
        Frames(1, 1f);
        float t = Time.time;
        NOnline.ResetCounter(true);
        Assert.Equal(t + 50, NOnline._time);
        // After 30 s the deadline t + 50 is still ahead, so Check keeps it. After 60 s it has
        // passed, and Check sets a new deadline from the current time.
        Frames(1, 30f);
        NOnline.Check();
        Assert.Equal(t + 50, NOnline._time);
        Frames(1, 30f);
        NOnline.Check();
        Assert.Equal(Time.time + 50, NOnline._time);
    }

    // 其他线程: 交给主线程, 在 NApp 的帧里按当时的游戏时间设置
    [Fact]
    public void OnlineResetFromOtherThreadRunsOnMainThread()
    {
        App();
        NOnline._time = 0;
        var th = new Thread(() => NOnline.ResetCounter(false));
        th.Start();
        th.Join();
        // The reset made from the worker thread has not applied yet. It is set during the next
        // frame, using that frame's game time.
        Assert.Equal(0, NOnline._time);
        Frames(1, 2f);
        Assert.Equal(Time.time + 50, NOnline._time);
    }
}
