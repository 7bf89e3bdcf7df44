/*
 * Boots the app in the test host and checks what one frame of startup must produce, then NApp's
 * shared timer.
 */
using System.Threading;
using Origami;
using RENNOTIA;
using UnityEngine;
using Xunit;

public class StartTests : TestBase
{
    // 同宿主: 实例化 UIRoot, 挂 NApp, 逐帧运行
    [Fact]
    public void Start_LoadsTextTableAndRunsTimer()
    {
        Object.Instantiate(Resources.Load<GameObject>("UIRoot"));
        new GameObject("NApp").AddComponent<NApp>();
        OText.DictStringData.Clear();
        Frames(1);
        Assert.Equal("确认", OText.DictStringData["zzj@56"]);
        Assert.NotNull(UIRoot.I);
        Assert.NotNull(SUI.I);

        int n = 0;
        NApp._timer.RunDelay(0.01f, e => n++);
        Frames(1);
        Assert.Equal(0, n);
        // The timer counts real time, not frame steps: n stays 0 after a 0.02 s frame longer than
        // the 0.01 s delay, and only this 30 ms sleep makes it due.
        Thread.Sleep(30);
        Frames(2);
        Assert.Equal(1, n);
    }
}
