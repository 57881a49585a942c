/*
 * Drives the game's NetManager from Lua against a loopback server and checks what arrives at each
 * end, over raw TCP or over WebSocket. Server accepts one client, answers the WebSocket upgrade
 * when ws is set, and wraps every read and write in WebSocket frames in that mode, so each test
 * body runs unchanged in both modes. Frame builds packets in the layout the client parses. The Lua
 * Network table logs every socket event, and Expect waits for those lines in Logs. Accept must run
 * before any Receive, Send, Close or Ended call, because it sets the stream they use.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Xunit;

public class NetworkTests : GameTest
{
    sealed class Server : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, which Port reads back once the constructor has
        /// started the listener.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly bool ws;
        TcpClient client;
        NetworkStream s;
        /// <summary>
        /// In WebSocket mode the client gets a URL carrying the port and path; in raw mode it gets
        /// only the address, and the port goes to Connect separately.
        /// </summary>
        public string Host => ws ? "ws://127.0.0.1:" + Port + "/game" : "127.0.0.1";
        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public Server(bool ws) { this.ws = ws; listener.Start(); }

        public void Accept()
        {
            var accept = listener.AcceptTcpClientAsync();
            // Fails the test instead of hanging if the client never connects within five seconds;
            // the read timeout below does the same for later reads.
            Assert.True(accept.Wait(5000));
            client = accept.Result;
            s = client.GetStream();
            s.ReadTimeout = 5000;
            if (!ws) return;
            var r = new StreamReader(s);
            string line, key = null;
            while ((line = r.ReadLine()) != "") if (line.StartsWith("Sec-WebSocket-Key:")) key = line.Substring(18).Trim();
            // This is the WebSocket handshake answer: the base64 of the SHA-1 of the client's key
            // joined with the protocol's fixed GUID.
            var accepted = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            Write(Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accepted + "\r\n\r\n"));
        }

        byte[] Read(int n)
        {
            var b = new byte[n];
            // Loops because a stream read may return fewer bytes than asked for; a zero read means
            // the client closed before n bytes came.
            for (int i = 0; i < n;) { int k = s.Read(b, i, n - i); if (k == 0) throw new EndOfStreamException(); i += k; }
            return b;
        }

        public byte[] Receive(int n)
        {
            if (!ws) return Read(n);
            var h = Read(2);
            var mask = Read(4);
            // Client frames are masked: the four mask bytes after the header are XORed over the
            // payload in turn. The length comes from the seven-bit field, which covers the
            // payloads under 126 bytes these tests receive.
            return Read(h[1] & 127).Select((b, i) => (byte)(b ^ mask[i % 4])).ToArray();
        }

        void Write(byte[] b) { s.Write(b, 0, b.Length); s.Flush(); }

        /// <summary>
        /// 0x82 is a final binary frame. A length under 126 fits in the second byte; longer
        /// payloads use the 126 marker and a 16-bit big-endian length, which covers the 20008-byte
        /// packet below.
        /// </summary>
        public void Send(byte[] b) => Write(ws ? (b.Length < 126 ? new byte[] { 0x82, (byte)b.Length } : new byte[] { 0x82, 126, (byte)(b.Length >> 8), (byte)b.Length }).Concat(b).ToArray() : b);

        public void Close()
        {
            // A close frame with no payload precedes the disconnect, so a WebSocket client sees an
            // orderly close rather than a dropped connection.
            if (ws) Write(new byte[] { 0x88, 0 });
            client.Close();
        }

        public bool Ended()
        {
            var b = new byte[2];
            // A raw connection has ended when the read returns zero bytes; a WebSocket connection
            // has ended when the client's next frame starts with the close opcode 0x88.
            return s.Read(b, 0, 2) == 0 ? !ws : ws && b[0] == 0x88;
        }

        public void Dispose() { client?.Close(); listener.Stop(); }
    }

    /// <summary>
    /// Layout: a big-endian ushort of the whole length, bytes 66 and 87, then the text behind a
    /// four-byte big-endian length whose upper two bytes are zero. For "zero", t has 4 bytes, so n
    /// is 12 and Lua logs "20 12 6687 zero".
    /// </summary>
    static byte[] Frame(string text)
    {
        var t = Encoding.UTF8.GetBytes(text);
        int n = t.Length + 8;
        return new byte[] { (byte)(n >> 8), (byte)n, 66, 87, 0, 0, (byte)(t.Length >> 8), (byte)t.Length }.Concat(t).ToArray();
    }

    /// <summary>
    /// Reads a state-20 packet back field by field, in the order Frame writes it; any other state
    /// is logged as "state N".
    /// </summary>
    const string Network = "Network = {} function Network.OnSocket(state, buf) if state == 20 then Extension.XDebug.Log('20 ' .. buf:ReadUShort() .. ' ' .. buf:ReadByte() .. buf:ReadByte() .. ' ' .. buf:ReadString()) else Extension.XDebug.Log('state ' .. state) end end";

    /// <summary>
    /// Logs is read under its lock because socket reports may land while the test is waiting.
    /// </summary>
    void Expect(params string[] lines) => Wait(() => { lock (Logs) return lines.All(Logs.Contains); });

    /// <summary>Waits for the report of the socket's end, Closed or, when the end comes as an error, Error: sockets report
    /// from their own threads into NetManager's static queue, so a report still pending would reach the next case.</summary>
    void ExpectEnd() => Wait(() => { lock (Logs) return Logs.Contains("state 19") || Logs.Contains("state 18"); });

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PacketsTravelBothWaysAndClosingIsReported(bool ws)
    {
        StartGame();
        Lua(Network);
        using (var server = new Server(ws))
        {
            Lua($"Extension.ExtensionUtil.GetNetManager():Connect('{server.Host}', {server.Port})");
            server.Accept();
            Expect("state 17");
            Lua("local b = Framework.ByteBuffer.New() b:WriteUShort(10) b:WriteByte(66) b:WriteByte(87) b:WriteString('hi') Extension.ExtensionUtil.GetNetManager():Send(b)");
            // The client writes the ushort 10, the two bytes, and 'hi' as a four-byte length of 2
            // followed by its bytes: ten bytes in all.
            Assert.Equal(new byte[] { 0, 10, 66, 87, 0, 0, 0, 2, 104, 105 }, server.Receive(10));
            var zero = Frame("zero");
            // The two length bytes go out alone, and the rest follows after a pause, so the client
            // must hold a packet that is split inside its header.
            server.Send(zero.Take(2).ToArray());
            Thread.Sleep(20);
            server.Send(zero.Skip(2).ToArray());
            var big = new string('x', 20000);
            // 20000 characters make a 20008-byte packet, much larger than a single read.
            server.Send(Frame(big));
            Expect("20 12 6687 zero", "20 20008 6687 " + big);
            var one = Frame("one");
            // This split falls after six bytes, inside the string's length field.
            server.Send(one.Take(6).ToArray());
            Thread.Sleep(20);
            server.Send(one.Skip(6).ToArray());
            // Two packets sent in one write must still come out as two log lines.
            server.Send(Frame("two").Concat(Frame("three")).ToArray());
            Expect("20 11 6687 one", "20 11 6687 two", "20 13 6687 three");
            server.Close();
            Expect("state 19");
        }
        // Clearing keeps the first connection's "state 17" from satisfying the second connection's
        // wait.
        Logs.Clear();
        using (var server = new Server(ws))
        {
            Lua($"Extension.ExtensionUtil.GetNetManager():Connect('{server.Host}', {server.Port})");
            server.Accept();
            Expect("state 17");
            Lua("Extension.ExtensionUtil.GetNetManager():Close()");
            // A Close from Lua must reach the server as a zero read or a close frame, depending on
            // the mode.
            Assert.True(server.Ended());
        }
        ExpectEnd();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ASocketClosedAndOpenedAgainIsNotClosedByTheOldOnesEnd(bool ws)
    {
        StartGame();
        Lua(Network);
        using (var old = new Server(ws))
        using (var server = new Server(ws))
        {
            Lua($"Extension.ExtensionUtil.GetNetManager():Connect('{old.Host}', {old.Port})");
            old.Accept();
            Expect("state 17");
            // Cleared so that only states reported after this point count for the final assertion.
            Logs.Clear();
            Lua($"local n = Extension.ExtensionUtil.GetNetManager() n:Close() n:Connect('{server.Host}', {server.Port})");
            server.Accept();
            Expect("state 17");
            // Closing from Lua ended the old connection before the new one is used.
            Assert.True(old.Ended());
            Logs.Clear();
            old.Close();
            // The pause gives the old socket time to see the server's close and queue any report;
            // the frames then let NetManager pass pending reports to Lua.
            Thread.Sleep(100);
            UnityEngine.Host.RunFrames(5);
            Lua("local b = Framework.ByteBuffer.New() b:WriteUShort(4) b:WriteByte(66) b:WriteByte(87) Extension.ExtensionUtil.GetNetManager():Send(b)");
            Assert.Equal(new byte[] { 0, 4, 66, 87 }, server.Receive(4));
            server.Send(Frame("on"));
            Expect("20 10 6687 on");
            // The old socket's end must not be reported as a state of the live connection.
            Assert.DoesNotContain(Logs, l => l.StartsWith("state"));
        }
        ExpectEnd();
    }

    [Fact]
    public void APortOutOfRangeReports18()
    {
        StartGame();
        Lua(Network);
        // 70000 is above 65535, the largest TCP port.
        Lua("Extension.ExtensionUtil.GetNetManager():Connect('127.0.0.1', 70000)");
        Expect("state 18");
    }

    [Theory]
    [InlineData("127.0.0.1")]
    [InlineData("ws://127.0.0.1:{0}/")]
    public void ARefusedConnectionReports18(string host)
    {
        StartGame();
        Lua(Network);
        // The WebSocket form gets this port through its {0} placeholder, and the same port is
        // passed to Connect.
        int port = new Uri(TestHttpServer.Refused()).Port;
        Lua($"Extension.ExtensionUtil.GetNetManager():Connect('{string.Format(host, port)}', {port})");
        Expect("state 18");
    }
}
