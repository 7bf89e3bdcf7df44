// Stand-in for UnityEngine's WWW and UnityEngine.Networking.UnityWebRequest (the Unity engine is not on this machine):
// a real request on a worker thread, HttpClient for http/https and the file system for file://; isDone turns true when it ends.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient _http = new HttpClient();
        public string url;
        public int timeout;
        public DownloadHandler downloadHandler;
        internal Task<(byte[] data, string error)> _task;

        public static UnityWebRequest Get(string url)
        {
            UnityWebRequest r = new UnityWebRequest { url = url };
            r.downloadHandler = new DownloadHandler { _r = r };
            return r;
        }
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            _task = Fetch(url, timeout);
            return new UnityWebRequestAsyncOperation { _r = this };
        }
        public bool isDone { get { return _task != null && _task.IsCompleted; } }
        public string error { get { return isDone ? _task.Result.error : null; } }
        public void Dispose() { }

        // 结果: 数据或错误 (超时为秒, 0 不限)
        internal static Task<(byte[] data, string error)> Fetch(string url, int timeout)
        {
            return Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://"))
                    {
                        return (File.ReadAllBytes(new Uri(url).LocalPath), (string)null);
                    }
                    using CancellationTokenSource cts = new CancellationTokenSource(timeout > 0 ? timeout * 1000 : Timeout.Infinite);
                    using HttpResponseMessage m = await _http.GetAsync(url, cts.Token);
                    if (!m.IsSuccessStatusCode)
                    {
                        return (null, "HTTP/1.1 " + (int)m.StatusCode + " " + m.ReasonPhrase);
                    }
                    return (await m.Content.ReadAsByteArrayAsync(), null);
                }
                catch (Exception e)
                {
                    return (null, e.Message);
                }
            });
        }
    }

    public class DownloadHandler
    {
        internal UnityWebRequest _r;
        public byte[] data { get { return _r.isDone ? _r._task.Result.data : null; } }
        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest _r;
        public override bool isDone { get { return _r.isDone; } }
    }
}

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task<(byte[] data, string error)> _task;

        public WWW(string url)
        {
            _task = Networking.UnityWebRequest.Fetch(url, 0);
        }
        public override bool keepWaiting { get { return !isDone; } }
        public bool isDone { get { return _task.IsCompleted; } }
        public string error { get { return isDone ? _task.Result.error : null; } }
        public byte[] bytes { get { return isDone ? _task.Result.data : null; } }
        public string text { get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }
        public void Dispose() { }
    }
}
