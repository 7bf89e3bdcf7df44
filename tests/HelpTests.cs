/*
 * Exercises the helper utilities: creating objects and calling static methods by type name,
 * base-type queries, the tag and single-component helpers, the thread runner and the FPS label.
 * OThread runs work on worker threads, and its callbacks only arrive when the test runs a frame
 * through Frames from the shared base. The OFPS label likewise only updates when a frame runs.
 * ReflexProbe and ReflexStatic give the reflection calls a target whose side effect is the shared
 * static Calls counter. The reflection test zeroes that counter first and counts it across its
 * steps.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Origami.Help;
using Origami.OGUI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// OReflex 按名字创建/运行的目标
public class ReflexProbe
{
    /// <summary>
    /// Static, so it is shared by every call. ReflexTypeTagHelp resets it first so that its later
    /// counts of 1 and 2 are exact.
    /// </summary>
    public static int Calls;
    public void Ping()
    {
        Calls++;
    }
    public int Add(int a, int b)
    {
        return a + b;
    }
}

// 静态类: 没有实例可建
public static class ReflexStatic
{
    public static void Ping()
    {
        ReflexProbe.Calls++;
    }
    public static int Twice(int a)
    {
        return a * 2;
    }
}

public class HelpTests : TestBase
{
    // 5: 反射, 类型, 标签, 组件帮助
    [Fact]
    public void ReflexTypeTagHelp()
    {
        ReflexProbe.Calls = 0;
        Assert.IsType<Origami.Collections.OConfig>(OReflex.NewClass<object>("Origami.Collections.OConfig"));
        Assert.Equal(13f, OReflex.NewClass<Origami.Collections.ORect>("Origami.Collections.ORect", 10f, 0f, 6f, 2f).xMax);
        // This uses the "Type, Assembly" form. Ping raises Calls to 1, and Add leaves Calls alone,
        // which the count check below relies on.
        OReflex.RunStaticMethod("ReflexProbe, Tests", "Ping");
        Assert.Equal(5, OReflex.RunStaticMethod<int>("ReflexProbe, Tests", "Add", 2, 3));
        Assert.Equal(1, ReflexProbe.Calls);
        // A bare type name without an assembly part is not found by NewClass. The call ends in
        // ArgumentNullException rather than returning null.
        Assert.Throws<ArgumentNullException>(() => OReflex.NewClass<object>("ReflexProbe"));

        // 默认在 Assembly-CSharp 里找
        var g = new GameObject("boss");
        // The Adv overload with only a type name resolves OTag with no assembly part. The trailing
        // arguments g and "boss" are passed on to Set.
        OReflex.RunStaticMethod_Adv("Origami.Help.OTag", "Set", g, "boss");
        Assert.True(OTag.Has(g, "boss"));
        Assert.True(OReflex.RunStaticMethod_Adv<bool>("Origami.Help.OTag", "Has", g, "boss"));
        // ReflexProbe is in the Tests assembly, not the default one, so this lookup runs nothing
        // and yields null. Calls stays 1.
        Assert.Null(OReflex.RunStaticMethod_Adv("ReflexProbe", "Ping"));
        Assert.Equal(1, ReflexProbe.Calls);
        // Naming the assembly file as the first argument finds ReflexProbe: 1 + 2 = 3.
        Assert.Equal(3, OReflex.RunStaticMethod_Adv<int>("Tests.dll", "ReflexProbe", "Add", 1, 2));
        // 静态类的静态方法不建实例就能跑
        OReflex.RunStaticMethod("ReflexStatic, Tests", "Ping");
        // The static-class Ping raises Calls from 1 to 2.
        Assert.Equal(2, ReflexProbe.Calls);
        Assert.Equal(8, OReflex.RunStaticMethod<int>("ReflexStatic, Tests", "Twice", 4));
        Assert.Equal(6, OReflex.RunStaticMethod_Adv<int>("Tests.dll", "ReflexStatic", "Twice", 3));

        // GetBaseTypes lists ancestors but not the type itself. HasBaseType does accept the type
        // itself, and it returns false for an unrelated type and for null.
        Assert.Contains(typeof(UIBehaviour), OType.GetBaseTypes(typeof(OEventClick)));
        Assert.DoesNotContain(typeof(OEventClick), OType.GetBaseTypes(typeof(OEventClick)));
        var t = new OType(typeof(OEventClick));
        Assert.True(t.HasBaseType(typeof(OEventClick)) && t.HasBaseType(typeof(MonoBehaviour)));
        Assert.False(t.HasBaseType(typeof(OEventPress)) || t.HasBaseType(null));

        var plain = new GameObject("plain");
        // An object with no OTag component reports false, even for an empty tag.
        Assert.False(OTag.Has(plain, ""));
        // Setting a second tag reuses the single OTag component and replaces "boss" instead of
        // adding to it.
        OTag.Set(g, "hero");
        Assert.Single(g.GetComponents<OTag>());
        Assert.False(OTag.Has(g, "boss"));

        // A second AddAloneComponent call returns the existing component instead of adding
        // another.
        OEventClick c = OHelp.AddAloneComponent<OEventClick>(plain);
        Assert.Same(c, OHelp.AddAloneComponent<OEventClick>(plain));
        OHelp.DestroyComponent<OEventClick>(plain);
        Assert.True(plain.GetComponent<OEventClick>() == null);
        // Destroying again when no component is left must not throw.
        OHelp.DestroyComponent<OEventClick>(plain);
    }

    // 6: 任务在工作线程跑, 回调由帧驱动在主线程跑
    [Fact]
    public void OThreadRunsWorkOffThreadAndCallbackOnMain()
    {
        // Frames run on this thread, so the callbacks must report this id.
        int main = Thread.CurrentThread.ManagedThreadId;
        int worker = 0, callback = 0, done = 0;
        var gate = new ManualResetEventSlim();
        // The work blocks on gate so the worker stays busy while the second mission is queued. The
        // 5 s timeout stops the test from hanging if the gate is never set.
        OThread.Run(() => { gate.Wait(5000); worker = Thread.CurrentThread.ManagedThreadId; }, () => { callback = Thread.CurrentThread.ManagedThreadId; done++; });
        // The pause lets the worker pick up the first mission before the second one is queued.
        Thread.Sleep(20);
        // 工作线程还在等待时再来一个任务
        OThread.Run(null, () => done++);
        Frames(1);
        // Neither callback runs while the first work is still blocked, not even the one whose work
        // is null.
        Assert.Equal(0, done);
        gate.Set();
        // This polls up to 200 times at 5 ms, about 1 s in all, running a frame each time until
        // both callbacks are counted.
        for (int i = 0; i < 200 && done < 2; i++)
        {
            Thread.Sleep(5);
            Frames(1);
        }
        Assert.Equal(2, done);
        Assert.NotEqual(0, worker);
        Assert.NotEqual(main, worker);
        Assert.Equal(main, callback);
        // With nothing pending, the OThread component on the ThreadTag object is disabled.
        Assert.False(GameObject.Find("ThreadTag").GetComponent<OThread>().enabled);

        // 线程已结束, 新任务换新线程
        OThread.Run(() => { }, () => done++);
        for (int i = 0; i < 200 && done < 3; i++)
        {
            Thread.Sleep(5);
            Frames(1);
        }
        Assert.Equal(3, done);
        // The later mission goes through the same ThreadTag object, which still holds only one
        // OThread.
        Assert.Single(GameObject.Find("ThreadTag").GetComponents<OThread>());
    }

    // 先完成的任务回调后, 后面还在跑的任务的回调照样回来
    [Fact]
    public void OThreadLaterMissionStillCallsBack()
    {
        var order = new List<string>();
        // The fast mission finishes first. Its callback must not cause the callback of the slow
        // mission, which is still running, to be lost.
        OThread.Run(() => Thread.Sleep(50), () => order.Add("fast"));
        OThread.Run(() => Thread.Sleep(300), () => order.Add("slow"));
        for (int i = 0; i < 300 && order.Count < 2; i++)
        {
            Thread.Sleep(10);
            Frames(1);
        }
        Assert.Equal(new[] { "fast", "slow" }, order);
    }

    // 两个工作线程一起取任务; 工作线程正要退出时来的任务照样跑
    [Fact]
    public void OThreadMissionsAddedWhileWorkersLeaveAllRun()
    {
        // The object is built inactive so that MaxThread is 2 before the component enables. It
        // takes the ThreadTag name that the other tests find it by.
        var g = new GameObject("ThreadTag");
        g.SetActive(false);
        g.AddComponent<OThread>().MaxThread = 2;
        g.SetActive(true);
        int done = 0;
        // 上一轮刚跑完, 工作线程正要退出时来的新任务
        for (int i = 0; i < 200; i++)
        {
            // Each round waits on the work itself, not on the callbacks. All 400 callbacks are
            // therefore left for the single frame run afterwards.
            var ran = new CountdownEvent(2);
            OThread.Run(() => ran.Signal(), () => done++);
            OThread.Run(() => ran.Signal(), () => done++);
            // A mission lost while a worker was leaving would make Wait time out after 2 s, and
            // the failure message names the round.
            Assert.True(ran.Wait(2000), "round " + i);
        }
        Frames(1);
        // 200 rounds × 2 missions = 400 callbacks.
        Assert.Equal(400, done);
        Assert.False(g.GetComponent<OThread>().enabled);
    }

    // 7: OFPS 的标签显示 Update 量出的帧率
    [Fact]
    public void OFpsLabelShowsMeasuredRate()
    {
        // The label width is fixed when Create runs. After the screen changes to 1280×720, the
        // label is still found by its width of 1900 from the 1920-wide screen.
        Screen.width = 1920;
        Screen.height = 1080;
        OFPS.Create();
        Screen.width = 1280;
        Screen.height = 720;
        // One frame of 0.1 s gives the first reading: 1 / 0.1 = 10 fps.
        Frames(1, 0.1f);
        Assert.Equal("10 fps", GUI.labels.Find(l => l.rect.width == 1900).text);
        Assert.Equal(30 + 20, GUI.labels[0].rect.height);
        // 约 0.5 秒一次取样
        Frames(2, 0.2f);
        Assert.Equal("10 fps", GUI.labels[0].text);
        // A third 0.2 s frame makes 3 frames in 0.6 s, and 3 / 0.6 = 5 fps.
        Frames(1, 0.2f);
        Assert.Equal(5, OFPS.FPS.fps);
        Assert.Equal("5 fps", GUI.labels[0].text);
    }
}
