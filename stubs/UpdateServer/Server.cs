// Stand-in for the game's update server (not rebuilt): an HttpListener on loopback serving a folder as it lies —
// the server text, each version's folder with its verData.bytes and files. A missing file answers 404.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace UpdateServer
{
    public class Server : IDisposable
    {
        readonly HttpListener _l = new HttpListener();
        readonly string _dir;

        // prefix: e.g. http://127.0.0.1:8765/
        public Server(string dir, string prefix)
        {
            _dir = dir;
            _l.Prefixes.Add(prefix);
            _l.Start();
            Task.Run(Serve);
        }
        async Task Serve()
        {
            while (_l.IsListening)
            {
                HttpListenerContext c;
                try
                {
                    c = await _l.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                string p = Path.Combine(_dir, Uri.UnescapeDataString(c.Request.Url.AbsolutePath).TrimStart('/'));
                if (File.Exists(p))
                {
                    byte[] b = File.ReadAllBytes(p);
                    c.Response.ContentLength64 = b.Length;
                    c.Response.OutputStream.Write(b, 0, b.Length);
                }
                else
                {
                    c.Response.StatusCode = 404;
                }
                c.Response.Close();
            }
        }
        public void Dispose()
        {
            _l.Close();
        }
    }
}
