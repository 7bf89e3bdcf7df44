using System;
using System.IO;
using UnityEngine;

// 每个测试: 新场景, 自己的临时持久化目录
public abstract class TestBase : IDisposable
{
    protected readonly string _tmp;

    protected TestBase()
    {
        FrameDriver.Reset();
        _tmp = Path.Combine(Path.GetTempPath(), "rennotia-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(_tmp);
        Application.persistentDataPath = _tmp.Replace('\\', '/');
    }

    protected static void Frames(int n, float dt = 0.02f)
    {
        FrameDriver.Steps(n, dt);
    }

    public virtual void Dispose()
    {
        FrameDriver.Reset();
        try
        {
            Directory.Delete(_tmp, true);
        }
        catch (IOException)
        {
        }
    }
}
