// Stand-in for BestHTTP's WebSocket (BestHTTP.WebSocket.WebSocket): hands on to
// System.Net.WebSockets.ClientWebSocket; callbacks are posted to the main thread with
// UnityEngine.Host.Post. It is a stand-in, not the library.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public class HTTPRequest
    {
        // Timeout bounds the opening handshake; ClientWebSocket cannot time the TCP connect apart,
        // so ConnectTimeout is kept only.
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);
        public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);
    }
}

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);
    public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);
    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, ushort code, string message);
    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);
    public delegate void OnWebSocketErrorDescriptionDelegate(WebSocket webSocket, string reason);

    public class WebSocket
    {
        public OnWebSocketOpenDelegate OnOpen;
        public OnWebSocketMessageDelegate OnMessage;
        public OnWebSocketBinaryDelegate OnBinary;
        public OnWebSocketClosedDelegate OnClosed;
        public OnWebSocketErrorDelegate OnError;
        /// <summary>
        /// This stub never invokes OnErrorDesc, so failures reach only OnError. BestHTTP also
        /// reports a text reason through OnErrorDesc.
        /// </summary>
        public OnWebSocketErrorDescriptionDelegate OnErrorDesc;
        public HTTPRequest InternalRequest { get; } = new HTTPRequest();

        static readonly List<WebSocket> live = new List<WebSocket>();
        static WebSocket()
        {
            // Sockets of an earlier run are dropped without callbacks.
            Host.OnReset += () => { lock (live) { foreach (var s in live) s.Drop(); live.Clear(); } };
        }

        readonly Uri uri;
        readonly ClientWebSocket ws = new ClientWebSocket();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        Task sending = Task.FromResult(0);
        volatile bool open, closing, finished, dropped;

        public WebSocket(Uri uri) { this.uri = uri; }

        public bool IsOpen => open && !closing;

        public void Open()
        {
            lock (live) live.Add(this);
            Task.Run(Run);
        }

        async Task Run()
        {
            try
            {
                var connect = ws.ConnectAsync(uri, cancel.Token);
                using (cancel.Token.Register(ws.Abort))
                    if (await Task.WhenAny(connect, Task.Delay(InternalRequest.Timeout)) != connect)
                    {
                        ws.Abort();
                        throw new TimeoutException("WebSocket open timed out");
                    }
                await connect;
                open = true;
                Post(() => OnOpen?.Invoke(this));
                var chunk = new byte[16384];
                var message = new MemoryStream();
                while (true)
                {
                    var r = await ws.ReceiveAsync(new ArraySegment<byte>(chunk), cancel.Token);
                    if (r.MessageType == WebSocketMessageType.Close)
                    {
                        if (ws.State == WebSocketState.CloseReceived)
                            await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                        ushort code = (ushort)(r.CloseStatus ?? WebSocketCloseStatus.Empty);
                        string desc = r.CloseStatusDescription ?? "";
                        Finish(() => OnClosed?.Invoke(this, code, desc));
                        return;
                    }
                    message.Write(chunk, 0, r.Count);
                    if (!r.EndOfMessage) continue;
                    var data = message.ToArray();
                    message.SetLength(0);
                    if (r.MessageType == WebSocketMessageType.Binary) Post(() => OnBinary?.Invoke(this, data));
                    else { var text = Encoding.UTF8.GetString(data); Post(() => OnMessage?.Invoke(this, text)); }
                }
            }
            catch (Exception ex)
            {
                if (closing) Finish(() => OnClosed?.Invoke(this, (ushort)WebSocketCloseStatus.NormalClosure, "Bye!"));
                else Finish(() => OnError?.Invoke(this, ex));
            }
        }

        /// <summary>
        /// Only the byte-array overload exists in this stub. BestHTTP's WebSocket also has
        /// Send(string) for text frames.
        /// </summary>
        public void Send(byte[] buffer)
        {
            if (!IsOpen) return;
            lock (ws)
                sending = sending.ContinueWith(_ =>
                {
                    try { ws.SendAsync(new ArraySegment<byte>(buffer), WebSocketMessageType.Binary, true, cancel.Token).Wait(); }
                    catch (Exception ex) { if (!closing) Finish(() => OnError?.Invoke(this, ex)); }
                });
        }

        // Starts the closing handshake; OnClosed follows once it ends.
        public void Close()
        {
            if (closing || finished) return;
            closing = true;
            if (!open) { cancel.Cancel(); return; }
            lock (ws)
                sending = sending.ContinueWith(_ =>
                {
                    try { ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Bye!", CancellationToken.None).Wait(5000); }
                    catch (Exception) { }
                    cancel.CancelAfter(5000); // no answer from the server: stop waiting
                });
        }

        void Finish(Action callback)
        {
            lock (live)
            {
                if (finished) return;
                finished = true;
                open = false;
                live.Remove(this);
            }
            Post(callback);
            ws.Dispose();
        }

        void Post(Action a)
        {
            if (!dropped) Host.Post(() => { if (!dropped) a(); });
        }

        void Drop()
        {
            dropped = finished = true;
            cancel.Cancel();
            ws.Abort();
        }
    }
}
