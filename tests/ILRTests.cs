/*
 * Checks the ILRuntime adapters that expose a script instance as a CLR interface. Calls on the
 * returned ICallback or IDisposable reach the script's methods of the same name, and a method the
 * script lacks is skipped without error. ToString uses the script's override if there is one, and
 * otherwise the script's type name. Each adapter comes from CreateCLRInstance, given the shared
 * AppDomain field and an ILTypeInstance that wraps a plain test object.
 */
using System;
using System.Collections.Generic;
using ILR;
using ILRuntime.Runtime.Intepreter;
using Xunit;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

// 脚本类: 没有 OnConnecting, 自己写了 ToString
public class ScriptConn
{
    /// <summary>
    /// Records each callback that reaches the script. ToString reports its count.
    /// </summary>
    public readonly List<string> Got = new List<string>();
    public void OnConnected() { Got.Add("connected"); }
    public void OnAbort() { Got.Add("abort"); }
    public void OnDisconnect() { Got.Add("disconnect"); }
    public override string ToString() { return "conn#" + Got.Count; }
}

// 脚本类: 有 Dispose, 没有 ToString
public class ScriptRes
{
    public int Disposed;
    public void Dispose() { Disposed++; }
}

public class ILRTests : TestBase
{
    readonly AppDomain _domain = new AppDomain();

    [Fact]
    public void CallbackAdapterReachesScriptMethods()
    {
        ScriptConn s = new ScriptConn();
        Aio.ICallback cb = (Aio.ICallback)new ICallbackAdapter().CreateCLRInstance(_domain, new ILTypeInstance(s));
        // ScriptConn has no OnConnecting, so both calls to it leave Got unchanged.
        cb.OnConnecting();
        cb.OnConnected();
        cb.OnAbort();
        cb.OnDisconnect();
        cb.OnConnecting();
        cb.OnConnected();
        Assert.Equal(new[] { "connected", "abort", "disconnect", "connected" }, s.Got);
    }

    [Fact]
    public void DisposableAdapterDisposesThroughScript()
    {
        ScriptRes s = new ScriptRes();
        using (IDisposable d = (IDisposable)new IDisposableAdapter().CreateCLRInstance(_domain, new ILTypeInstance(s)))
        {
            Assert.Equal(0, s.Disposed);
        }
        // The using block's end calls Dispose on the adapter, which reaches the script exactly
        // once.
        Assert.Equal(1, s.Disposed);
        // 脚本没有 Dispose 时什么也不做
        ((IDisposable)new IDisposableAdapter().CreateCLRInstance(_domain, new ILTypeInstance(new ScriptConn()))).Dispose();
    }

    [Fact]
    public void ToStringUsesScriptOverrideElseTypeName()
    {
        ILTypeInstance conn = new ILTypeInstance(new ScriptConn());
        ILTypeInstance res = new ILTypeInstance(new ScriptRes());
        // Both adapter kinds return the script's own ToString, and Got is still empty here, giving
        // "conn#0".
        Assert.Equal("conn#0", new ICallbackAdapter().CreateCLRInstance(_domain, conn).ToString());
        Assert.Equal("conn#0", new IDisposableAdapter().CreateCLRInstance(_domain, conn).ToString());
        // ScriptRes has no ToString override, so both adapters fall back to its type name.
        Assert.Equal("ScriptRes", new ICallbackAdapter().CreateCLRInstance(_domain, res).ToString());
        Assert.Equal("ScriptRes", new IDisposableAdapter().CreateCLRInstance(_domain, res).ToString());
    }
}
