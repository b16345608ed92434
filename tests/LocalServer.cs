/*
 * Serves the Files map over HttpListener on a free loopback port, from one background thread that
 * answers one request at a time. A path missing from Files gets 404. An open Range request gets
 * 206 and the rest of the body. A path listed in Lengths instead gets the whole body, the listed
 * Content-Length and a closed connection.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// A small HTTP server on 127.0.0.1 for the tests: path -> body, with status codes and Range requests (or a set length, Range ignored).
    /// </summary>
    public class LocalServer : IDisposable
    {
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        // Paths sent whole whatever the Range, with this Content-Length (-1: none), as a plain server might.
        public readonly Dictionary<string, long> Lengths = new Dictionary<string, long>();
        public readonly string Url;
        private readonly HttpListener listener = new HttpListener();

        public LocalServer()
        {
            // Binding port 0 lets the system pick a free port; the probe is stopped so
            // HttpListener can take that port.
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
                // Dispose closes the listener, which makes GetContext throw and ends this thread.
                try { ctx = listener.GetContext(); } catch { return; }
                byte[] body;
                if (!Files.TryGetValue(ctx.Request.Url.AbsolutePath, out body))
                {
                    ctx.Response.StatusCode = 404;
                    ctx.Response.Close();
                    continue;
                }
                int from = 0;
                long length;
                string range = ctx.Request.Headers["Range"];
                if (range != null && !Lengths.ContainsKey(ctx.Request.Url.AbsolutePath))
                {
                    // Only the "bytes=N-" form is read: "bytes=1200-" gives 1200, so a 5000-byte
                    // body is sent from byte 1200 with Content-Length 3800.
                    from = int.Parse(range.Substring(6).TrimEnd('-'));
                    ctx.Response.StatusCode = 206;
                }
                if (!Lengths.TryGetValue(ctx.Request.Url.AbsolutePath, out length)) length = body.Length - from;
                else ctx.Response.KeepAlive = false;
                // A listed -1 sets no Content-Length; a listed 100000 for a shorter body makes the
                // connection end short of the promised length.
                if (length >= 0) ctx.Response.ContentLength64 = length;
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
