// 宿主: 引擎的部分. 替身引擎上实例化 UIRoot, 挂上 NApp, 按真实时间逐帧运行并打印日志;
// 结束时 (参数给的秒数到了或 Ctrl-C) 打印屏幕上的窗口及其显示的文本.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using Origami;
using RENNOTIA;
using UnityEngine;
using UnityEngine.UI;

// The first argument is the run time in seconds, parsed culture-independently (for example "2.5");
// without it the run lasts 10 seconds.
double seconds = args.Length > 0 ? double.Parse(args[0], CultureInfo.InvariantCulture) : 10;
bool stop = false;
// Ctrl-C is cancelled so the loop ends normally and the screen still gets printed.
Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop = true; };

UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIRoot"));
// 第二个参数: 更新服务器替身的目录, 在设置里的服务器地址上开出
using var server = args.Length > 1 ? new UpdateServer.Server(args[1], new Uri(NConfig.ServerUrl).GetLeftPart(UriPartial.Authority) + "/") : null;
new GameObject("NApp").AddComponent<NApp>();

var clock = Stopwatch.StartNew();
double last = 0;
while (!stop && clock.Elapsed.TotalSeconds < seconds)
{
    double now = clock.Elapsed.TotalSeconds;
    // Each step receives the real time since the previous step, so a slow frame passes a larger
    // delta.
    FrameDriver.Step((float)(now - last));
    last = now;
    Thread.Sleep(16);
}

// 替身渲染器眼中的屏幕: 各层根节点下显示中的窗口与其显示中的文本
Console.WriteLine("== screen ==");
foreach (Transform layer in UIRoot.I.transform)
{
    foreach (Transform w in layer)
    {
        // Hidden windows and disabled texts are left out of the printout.
        if (!w.gameObject.activeInHierarchy) continue;
        Console.WriteLine(layer.name + "/" + w.name);
        foreach (Text t in w.GetComponentsInChildren<Text>())
        {
            if (t.enabled) Console.WriteLine("    " + t.name + ": " + t.text);
        }
    }
}
