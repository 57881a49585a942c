// The tests' HTTP server on 127.0.0.1, and a URL nothing listens on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>Answers Files[path] with 200 and any other path with the status and body given. It writes half of
/// each body, then waits (up to 5 s) until Hold(path) before the rest. Got holds each "request line\nbody".</summary>
public sealed class TestHttpServer : IDisposable
{
    /// <summary>
    /// Port 0 lets the system pick a free port; Url reads back the one chosen.
    /// </summary>
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    /// <summary>
    /// Also the lock for Got; holds each request's path and, once its answer is done, "sent " +
    /// path.
    /// </summary>
    readonly List<string> paths = new List<string>();
    readonly int status;
    readonly byte[] body;
    /// <summary>
    /// Set by Dispose so held answers finish at once instead of waiting out the 5 s.
    /// </summary>
    volatile bool stopped;
    public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
    public readonly List<string> Got = new List<string>();
    public Func<string, bool> Hold = path => true;
    public readonly string Url;

    public TestHttpServer(int status = 404, string body = "")
    {
        this.status = status;
        this.body = Encoding.UTF8.GetBytes(body);
        listener.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
        // Each connection is served on the thread pool; the loop ends when Stop makes
        // AcceptTcpClient throw.
        new Thread(() => { try { for (;;) { var c = listener.AcceptTcpClient(); ThreadPool.QueueUserWorkItem(_ => Serve(c)); } } catch (Exception) { } }) { IsBackground = true }.Start();
    }

    void Serve(TcpClient c)
    {
        try
        {
            string path;
            using (c)
            {
                var s = c.GetStream();
                var r = new StreamReader(s, Encoding.ASCII);
                string first = r.ReadLine(), line;
                // A request line "GET /4.png HTTP/1.1" gives the path 4.png.
                path = first.Split(' ')[1].Substring(1);
                int len = 0;
                while (!string.IsNullOrEmpty(line = r.ReadLine()))
                {
                    // 15 is the length of "Content-Length:"; int.Parse accepts the space that
                    // follows it.
                    if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) len = int.Parse(line.Substring(15));
                    // A client that sends Expect waits for 100 Continue before sending its body.
                    if (line.StartsWith("Expect:", StringComparison.OrdinalIgnoreCase)) Write(s, Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                }
                var buf = new char[len];
                // ASCII decoding gives one char per byte, so Content-Length counts chars here.
                for (int n = 0; n < len;) n += r.Read(buf, n, len - n);
                lock (paths) { Got.Add(first + "\n" + new string(buf)); paths.Add(path); }
                var b = Files.TryGetValue(path, out var f) ? f : body;
                // f is null when the path is not in Files, so the fallback status is used; a
                // 9-byte body sends 4 bytes now and 5 after Hold.
                Write(s, Encoding.ASCII.GetBytes("HTTP/1.1 " + (f != null ? 200 : status) + " X\r\nContent-Length: " + b.Length + "\r\nConnection: close\r\n\r\n").Concat(b.Take(b.Length / 2)).ToArray());
                SpinWait.SpinUntil(() => stopped || Hold(path), 5000);
                Write(s, b.Skip(b.Length / 2).ToArray());
            }
            // Recorded after the client is disposed, so a counted answer has been fully written.
            lock (paths) paths.Add("sent " + path);
        }
        catch (Exception) { }
    }

    static void Write(NetworkStream s, byte[] b) { s.Write(b, 0, b.Length); s.Flush(); }

    /// <summary>How many requests came for path; "sent " + path counts the answers to it that were finished.</summary>
    public int Count(string path) { lock (paths) return paths.Count(p => p == path); }

    public void Dispose() { stopped = true; listener.Stop(); }

    /// <summary>
    /// Binds a free port and stops listening at once, so a request to the returned url finds no
    /// listener.
    /// </summary>
    public static string Refused()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        var url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
        l.Stop();
        return url;
    }
}
