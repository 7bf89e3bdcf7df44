/*
 * Covers the event manager GEventM: listeners registered per owner by ID or by name, removal in
 * four forms, and a per-owner enable flag. Delivery is queued by RunEvent and RunNewEvent and
 * dispatched only on the next NApp frame. Delivered GEvent objects are then read for the reply's
 * number, success flags, extension values and error text, and for when ShowCodeDes opens the
 * short-message window. The constructor disposes the manager and adds a fresh NApp, so each test
 * starts with no listeners and a running frame.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CG;
using RENNOTIA;
using UnityEngine;
using Xunit;

public class EventTests : TestBase
{
    readonly List<string> _got = new List<string>();
    readonly object _a = new object(), _b = new object();

    public EventTests()
    {
        GEventM.Dispose();
        new GameObject("NApp").AddComponent<NApp>();
        Frames(1);
    }

    Action<GEvent> Fn(string name)
    {
        // Records the handler name, ID, reply number and any run arguments, so each delivery
        // becomes one comparable string.
        return e => _got.Add(name + e.ID + ":" + e.No + (e.GetRunArgs() == null ? "" : ":" + string.Join(",", e.GetRunArgs())));
    }

    /// <summary>
    /// Fires with no reply command and pumps one frame, returning what the listeners recorded.
    /// </summary>
    List<string> Run(int id)
    {
        _got.Clear();
        GEventM.I.RunEvent(id, null);
        Frames(1);
        return _got;
    }

    // 1: 按ID和名字注册, 重复忽略, RunEvent/RunNewEvent 每个监听一份, NApp 帧分发
    [Fact]
    public void ListenersGetOneDeliveryEachOnNAppFrame()
    {
        Action<GEvent> fa = Fn("a"), fb = Fn("b");
        GEventM.I.AddEvent(_a, 5, fa);
        GEventM.I.AddEvent(_a, 5, fa);
        GEventM.I.AddEvent(_a, "n", fa);
        GEventM.I.AddEvent(_b, 5, fb);
        var c = new CmdSender { No = 3 };
        GEventM.I.RunEvent(5, c);
        GEventM.I.RunNewEvent(5, c, "x", 2);
        // Nothing arrives until a frame runs. Then each run reaches each listener in registration
        // order, and RunNewEvent's extra arguments follow the number.
        Assert.Empty(_got);
        Frames(1);
        Assert.Equal(new[] { "a5:3", "b5:3", "a5:3:x,2", "b5:3:x,2" }, _got);
        // 名字监听的 ID 为 0, 不在ID表中
        Assert.Empty(Run(0));
    }

    // 移除: 按所有者+ID+函数, 按所有者+名字 (ID监听不受影响), 按所有者+ID, 按所有者
    [Fact]
    public void RemovalByHandlerNameIdAndOwner()
    {
        Action<GEvent> fa = Fn("a"), fa2 = Fn("c"), fb = Fn("b");
        GEventM.I.AddEvent(_a, 5, fa);
        GEventM.I.AddEvent(_a, 5, fa2);
        GEventM.I.AddEvent(_a, 6, fa);
        GEventM.I.AddEvent(_a, "n", fa);
        GEventM.I.AddEvent(_b, 5, fb);
        // Only fa on ID 5 is removed; fa2 on 5 and fa on 6 remain.
        GEventM.I.RemoveEventByOwnerEvent(_a, 5, fa);
        Assert.Equal(new[] { "c5:0", "b5:0" }, Run(5));
        GEventM.I.RemoveEventByOwnerEvent(_a, "n");
        Assert.Equal(new[] { "a6:0" }, Run(6));
        GEventM.I.RemoveEventByOwnerEvent(_a, 6);
        Assert.Empty(Run(6));
        // Removing every listener of an owner also leaves it not enabled.
        GEventM.I.RemoveEventByOwner(_b);
        Assert.False(GEventM.I.IsEnableEvent(_b));
        Assert.Equal(new[] { "c5:0" }, Run(5));
    }

    // 关闭响应的所有者收不到; 再注册重新启用; Dispose 丢弃注册和队列
    [Fact]
    public void EnableEventGatesDeliveryAndDisposeDropsAll()
    {
        Action<GEvent> fa = Fn("a");
        Assert.False(GEventM.I.IsEnableEvent(_a));
        GEventM.I.AddEvent(_a, 5, fa);
        // Disabling keeps the registration but blocks delivery. The next AddEvent turns the owner
        // back on, so the earlier listener on 5 receives again.
        GEventM.I.EnableEvent(_a, false);
        Assert.False(GEventM.I.IsEnableEvent(_a));
        Assert.Empty(Run(5));
        GEventM.I.AddEvent(_a, 6, fa);
        Assert.True(GEventM.I.IsEnableEvent(_a));
        Assert.Single(Run(5));
        // An event queued and then disposed before a frame is never delivered, so _got still holds
        // only the earlier delivery.
        GEventM.I.RunEvent(5, null);
        GEventM.Dispose();
        Frames(1);
        Assert.Single(_got);
        Assert.Empty(Run(5));
    }

    GEvent Deliver(int id, CmdSender c)
    {
        // Registers a catcher on id, fires once with the given reply, and returns the event
        // delivered on the next frame.
        GEvent got = null;
        GEventM.I.AddEvent(_a, id, e => got = e);
        GEventM.I.RunEvent(id, c);
        Frames(1);
        return got;
    }

    // 2: 返回命令的读取; 缺少的扩展记错误并返回 null
    [Fact]
    public void GEventReadsTheReply()
    {
        var e = Deliver(7, new CmdSender { No = 2, IsOK = true, Ext = new Dictionary<string, object> { { "gold", 10 } } });
        Assert.Equal(7, e.ID);
        Assert.Equal(2, e.No);
        Assert.True(e.IsOK);
        // IsOK follows the reply's flag, while IsOK_0 is false here with No 2; for a local event
        // both are true.
        Assert.False(e.IsOK_0);
        Assert.True(e.HasExt("gold"));
        Assert.Equal(10, e.Ext("gold"));
        Assert.False(e.HasExt("x"));
        Assert.Null(e.Ext("x"));
        // A missing extension logs an error that names both the event ID and the key.
        Assert.Contains(_errors, m => m.Contains("7") && m.Contains("x"));
        Assert.Equal("参数错误", e.CodeDes);
        // 本地事件 (无返回命令) 视为成功
        e = Deliver(8, null);
        Assert.True(e.IsOK && e.IsOK_0);
        Assert.Equal("", e.CodeDes);
        Assert.False(e.HasExt("gold"));
        Assert.Null(e.Ext("gold"));
        // 返回命令没有扩展表: 同缺少的扩展
        e = Deliver(9, new CmdSender { No = 0, IsOK = true });
        Assert.False(e.HasExt("gold"));
        Assert.Null(e.Ext("gold"));
        Assert.Contains(_errors, m => m.Contains("9") && m.Contains("gold"));
    }
    static string Msg()
    {
        // Returns the text of the visible message window, or null when the window does not exist
        // or is hidden.
        return NWMsg_Mini.I == null || !NWMsg_Mini.I._g.activeSelf ? null : NWMsg_Mini.I._lblTip.Text;
    }

    // 消息窗只对标记的事件且不在免提示表中的错误码打开 (SCode.txt)
    [Fact]
    public void ShowCodeDesOpensMessageOnlyForFlaggedEventAndCode()
    {
        // The UI root is needed so the message window can open. A successful reply, an unflagged
        // event (7), code 9 on 1002 and a local event all leave the window closed.
        GameObject.Instantiate(Resources.Load<GameObject>("UIRoot"));
        Deliver(1001, new CmdSender { No = 1, IsOK = true }).ShowCodeDes_Err();
        Deliver(7, new CmdSender { No = 1 }).ShowCodeDes_Err();
        Deliver(1002, new CmdSender { No = 9 }).ShowCodeDes_Err();
        Deliver(1003, null).ShowCodeDes();
        Assert.Null(Msg());
        var e = Deliver(1001, new CmdSender { No = 1 });
        e.ShowCodeDes_Err();
        Assert.Equal("服务器繁忙, 请稍后再试", Msg());
        // An explicit code 9 leaves the earlier text in place, while code 3 replaces it with its
        // own text.
        e.ShowCodeDes(9);
        Assert.Equal("服务器繁忙, 请稍后再试", Msg());
        e.ShowCodeDes(3);
        Assert.Equal("金币不足", Msg());
    }
}
