// Stand-in for the Unity engine's player loop: the host and the tests call FrameDriver.Step to run one frame
// (the Unity engine is not on this machine).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Each Step runs one frame in the order Start, Update, coroutines, LateUpdate, OnGUI, then
    /// end-of-frame coroutines, but unlike Unity no FixedUpdate is ever sent.
    /// </summary>
    public static class FrameDriver
    {
        internal static readonly List<Behaviour> _behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        // UI 重建 (Graphic 等在此登记)
        public static event Action Rebuild;
        // 新场景时各处清空自身状态
        public static event Action Resetting;

        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaledTime += deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            // fixedTime simply equals time here, whereas in Unity it advances in steps of
            // fixedDeltaTime.
            Time.fixedTime = Time.time;
            foreach (Behaviour b in _behaviours.ToArray())
            {
                if (b.isActiveAndEnabled && !b._started)
                {
                    b._started = true;
                    b.Send("Start");
                }
            }
            Run("Update");
            RunCoroutines(false);
            Run("LateUpdate");
            Run("OnGUI");
            RunCoroutines(true);
            Rebuild?.Invoke();
        }
        public static void Steps(int count, float deltaTime)
        {
            for (int i = 0; i < count; i++) Step(deltaTime);
        }
        static void Run(string message)
        {
            foreach (Behaviour b in _behaviours.ToArray())
            {
                if (b.isActiveAndEnabled && b._started) b.Send(message);
            }
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c.Ready(endOfFrame)) c.Step();
            }
        }

        // 新场景: 销毁全部物体, 时间归零
        public static void Reset()
        {
            foreach (GameObject g in GameObject._live.ToArray())
            {
                if (!g._destroyed && g.transform.parent == null) g.DestroyTree();
            }
            GameObject._live.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            Time.time = Time.fixedTime = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            Resetting?.Invoke();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Raise(text, type);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception e) { Write(LogType.Exception, e); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string _dataPath;
        // 默认: 当前目录或程序目录向上找到的 Assets 文件夹
        public static string dataPath
        {
            get { return _dataPath ?? (_dataPath = FindAssets()); }
            set { _dataPath = value; }
        }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string persistentDataPath = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Assembly-CSharp").Replace('\\', '/');
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// Listeners always get an empty stack trace here, whereas Unity passes the stack trace of
        /// the message.
        /// </summary>
        internal static void Raise(string text, LogType type) { logMessageReceived?.Invoke(text, string.Empty, type); }

        static string FindAssets()
        {
            foreach (string start in new[] { Environment.CurrentDirectory, AppContext.BaseDirectory })
            {
                for (var d = new System.IO.DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (System.IO.Directory.Exists(System.IO.Path.Combine(d.FullName, "Assets", "Resources")))
                        return System.IO.Path.Combine(d.FullName, "Assets").Replace('\\', '/');
                }
            }
            return System.IO.Path.Combine(Environment.CurrentDirectory, "Assets").Replace('\\', '/');
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is a fixed 1280 by 720 unless set, while Unity reports the real display.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Input
    {
        public static int touchCount;
    }
}
