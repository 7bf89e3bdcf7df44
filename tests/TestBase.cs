/*
 * Gives each test a fresh frame driver, its own temp persistentDataPath and a capture of log text,
 * and Dispose undoes all three after the test. Subclasses step frames through Frames and can
 * inspect _log and _errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// 每个测试: 新场景, 自己的临时持久化目录, 记下本测试的日志
public abstract class TestBase : IDisposable
{
    protected readonly string _tmp;
    protected readonly List<string> _log = new List<string>();
    protected readonly List<string> _errors = new List<string>();

    protected TestBase()
    {
        FrameDriver.Reset();
        _tmp = Path.Combine(Path.GetTempPath(), "rennotia-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(_tmp);
        Application.persistentDataPath = _tmp.Replace('\\', '/');
        Application.logMessageReceived += OnLog;
    }

    void OnLog(string text, string stack, LogType type)
    {
        _log.Add(text);
        // Only LogType.Error goes to _errors; every other log type lands in _log alone.
        if (type == LogType.Error) _errors.Add(text);
    }

    protected static void Frames(int n, float dt = 0.02f)
    {
        FrameDriver.Steps(n, dt);
    }

    public virtual void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        FrameDriver.Reset();
        try
        {
            // An IOException from the delete is swallowed, so a directory still in use is left
            // behind instead of failing the test.
            Directory.Delete(_tmp, true);
        }
        catch (IOException)
        {
        }
    }
}
