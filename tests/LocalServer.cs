using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// A small HTTP server on 127.0.0.1 for the tests: path -> body, with status codes and Range requests.
    /// </summary>
    public class LocalServer : IDisposable
    {
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly string Url;
        private readonly HttpListener listener = new HttpListener();

        public LocalServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch { return; }
                byte[] body;
                if (!Files.TryGetValue(ctx.Request.Url.AbsolutePath, out body))
                {
                    ctx.Response.StatusCode = 404;
                    ctx.Response.Close();
                    continue;
                }
                int from = 0;
                string range = ctx.Request.Headers["Range"];
                if (range != null)
                {
                    from = int.Parse(range.Substring(6).TrimEnd('-'));
                    ctx.Response.StatusCode = 206;
                }
                ctx.Response.ContentLength64 = body.Length - from;
                ctx.Response.OutputStream.Write(body, from, body.Length - from);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
