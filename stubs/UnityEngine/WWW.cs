// Stand-in for the Unity engine (UnityEngine.WWW, UnityEngine.WWWForm): a download on a worker
// thread over System.Net. file:// reads the file; http(s) is a GET, or a POST of the form's fields.
// Yielded from a coroutine, it waits until isDone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// WWWForm joins its fields into one URL-encoded body, and the WWW constructor sends that body
    /// as a POST; the transfer runs on a pool thread, which sets done last, so that progress, bytes
    /// and text give their full results only afterwards.
    /// </summary>
    public class WWWForm
    {
        readonly StringBuilder body = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (body.Length > 0) body.Append('&');
            body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
        }

        public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        volatile bool done, disposed;
        float progressValue;
        byte[] data;

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1f : progressValue; } }
        public string error { get; private set; }
        public byte[] bytes { get { return done ? data ?? new byte[0] : new byte[0]; } }
        public string text { get { return done && data != null ? Encoding.UTF8.GetString(data).TrimStart('\uFEFF') : ""; } }
        public override bool keepWaiting { get { return !done; } }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        WWW(string url, byte[] post, Dictionary<string, string> headers)
        {
            this.url = url;
            ThreadPool.QueueUserWorkItem(_ => Run(post, headers));
        }

        void Run(byte[] post, Dictionary<string, string> headers)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                {
                    if (!File.Exists(uri.LocalPath)) error = "Couldn't open file " + uri.LocalPath;
                    else using (var s = File.OpenRead(uri.LocalPath)) data = Read(s, s.Length);
                }
                else
                {
                    var req = (HttpWebRequest)WebRequest.Create(uri);
                    if (post != null)
                    {
                        req.Method = "POST";
                        req.ContentType = headers["Content-Type"];
                        using (var s = req.GetRequestStream()) s.Write(post, 0, post.Length);
                    }
                    HttpWebResponse resp;
                    try { resp = (HttpWebResponse)req.GetResponse(); }
                    catch (WebException e) when (e.Response != null) { resp = (HttpWebResponse)e.Response; }
                    using (resp)
                    {
                        using (var s = resp.GetResponseStream()) data = Read(s, resp.ContentLength);
                        if ((int)resp.StatusCode >= 400) error = (int)resp.StatusCode + " " + resp.StatusDescription;
                    }
                }
            }
            catch (Exception e) { error = e.Message; }
            done = true;
        }

        byte[] Read(Stream s, long length)
        {
            var ms = new MemoryStream();
            var buf = new byte[16384];
            int n;
            while (!disposed && (n = s.Read(buf, 0, buf.Length)) > 0)
            {
                ms.Write(buf, 0, n);
                if (length > 0) progressValue = Math.Min(1f, (float)ms.Length / length);
            }
            return ms.ToArray();
        }

        /// <summary>
        /// This only stops the read loop between chunks and leaves any request or file already
        /// opened to finish.
        /// </summary>
        public void Dispose() { disposed = true; }
    }
}
