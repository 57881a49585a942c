/*
 * TCP client that reports its state and each received package through one callback taking a
 * SocketStates code and an optional byte array. Connect parses the host string, creates a
 * TcpClient and connects asynchronously. OnConnected reports Connected and starts the receive
 * loop. Each OnReadCompleted appends bytes to a shared 64 KB buffer, hands them to ParsePackage
 * and schedules the next read. ParsePackage splits the byte stream into packages using a four-byte
 * header: a big-endian 16-bit length that counts the header itself, followed by two marker bytes.
 * The async callbacks run on thread-pool threads, so onRead is called off the caller's thread.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Framework
{
    public class TcpSocket : ISocket
    {

        /// <summary>
        /// The largest length the 16-bit header can express is 65535, so one complete package
        /// always fits in this buffer.
        /// </summary>
        const int BufferSize = 65536;

        /// 与服务端交互使用的网络流对象
        private NetworkStream stream;
        /// 用于连接服务端的 TcpClient 对象
        private TcpClient client;
        /// 缓冲容器
        private Byte[] buffer;
        /// 有效数据长度
        private Int32 dataLength;
        /// 解析字节流完成后回调对象
        private Action<int, Byte[]> onRead;


        public TcpSocket(Action<int, Byte[]> reader)
        {
            onRead = reader;

            buffer = new Byte[BufferSize];
            dataLength = 0;
        }

        private void ParseHost(string host, out string ip, out AddressFamily family)
        {
            // A host such as "host&&ipv6" selects IPv6; any other suffix, or none, keeps IPv4.
            string[] tmps = host.Split(new string[] { "&&" }, StringSplitOptions.None);
            ip = tmps[0];
            family = AddressFamily.InterNetwork;
            if (tmps.Length > 1 && tmps[1] == "ipv6")
            {
                family = AddressFamily.InterNetworkV6;
            }
        }

        /// <summary>
        /// 使用指定的 ip 和 端口号 连接远程设备
        /// </summary>
        /// <param name="host">IP</param>
        /// <param name="port">端口</param>
        public void Connect(string host, int port)
        {
            // Closing first drops any previous client, so that client's pending callbacks find a
            // different current client and return early.
            Close();
            string ip;
            AddressFamily family;
            ParseHost(host, out ip, out family);
            client = new TcpClient(family);
            // Timeouts are in milliseconds. NoDelay turns off Nagle batching, so small packets are
            // sent without waiting.
            client.SendTimeout = 10000;
            client.ReceiveTimeout = 10000;
            client.NoDelay = true;
            try
            {
                // The new client is passed as async state, so OnConnected and OnReadCompleted can
                // tell whether a callback belongs to the current client.
                client.BeginConnect(ip, port, OnConnected, client);
            }
            catch (Exception ex)
            {
                Extension.Logger.LogDebug(ex.Message);
                Close();
                // A failure to start connecting is reported as Error through the same callback
                // used for later failures.
                Read(SocketStates.Error);
            }
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="bytes">字节流</param>
        public void Send(Byte[] bytes)
        {
            // Sending before the connection completes, or after Close, does nothing and reports
            // nothing.
            if (client != null && client.Connected)
            {
                try
                {
                    stream.BeginWrite(bytes, 0, bytes.Length, OnWriteCompleted, null);
                }
                catch (Exception ex)
                {
                    Extension.Logger.LogDebug(ex.Message);
                    Read(SocketStates.Error);
                }
            }
        }

        /// <summary>
        /// 读取完成操作
        /// </summary>
        /// <param name="state">网络状态</param>
        /// <param name="bytes">数据流</param>
        public void Read(Int32 state, Byte[] bytes = null)
        {
            // The I/O callbacks also call this, so onRead must cope with being invoked on
            // thread-pool threads.
            onRead(state, bytes);
        }

        /// <summary>
        /// 关闭网络连接
        /// </summary>
        public void Close()
        {
            if (client != null)
            {
                client.Close();
                client = null;
            }
            // Resetting dataLength discards any partial package still held in the buffer.
            dataLength = 0;
        }

        /// <summary>
        /// 完成对远程设备的连接
        /// </summary>
        private void OnConnected(IAsyncResult asr)
        {
            try
            {
                // A client closed and replaced by a newer Connect is left alone.
                if (client != null && asr.AsyncState != client) return;
                client.EndConnect(asr);
                if (client.Connected)
                {
                    dataLength = 0;
                    //连接成功
                    Read(SocketStates.Connected);
                    //开启异步接收服务端数据流
                    stream = client.GetStream();
                    // Reading starts at offset dataLength, just after the bytes already buffered;
                    // here that offset is 0.
                    stream.BeginRead(buffer, dataLength, BufferSize - dataLength, OnReadCompleted, client);
                }
            }
            catch (Exception ex)
            {
                Extension.Logger.LogDebug(ex.Message);
                Read(SocketStates.Error);
            }
        }

        /// <summary>
        /// 完成异步 Read 操作
        /// </summary>
        /// <param name="asr">异步操作的状态</param>
        private void OnReadCompleted(IAsyncResult asr)
        {
            Int32 bytesRead = 0;
            try
            {
                if (client != null && asr.AsyncState != client) return;
                if (client != null)
                {
                    lock (client.GetStream())
                    {
                        // EndRead returns 0 when the remote side has closed the connection.
                        bytesRead = client.GetStream().EndRead(asr);
                    }
                }
                //错误，没有读到数据
                if (bytesRead < 1)
                {
                    Extension.Logger.LogDebug("read error:bytesRead < 1");
                    //出现错误，提示网络断开，重新加载或者退出游戏
                    Read(SocketStates.Closed);
                    return;
                }

                // The new bytes were read into buffer starting at dataLength, so the buffer holds
                // dataLength old bytes followed by bytesRead new ones. ParsePackage treats these
                // as one run.
                ParsePackage(buffer, bytesRead);

                //读取服务器数据
                lock (client.GetStream())
                {
                    // The next read is scheduled only after parsing, so dataLength already points
                    // past any incomplete package kept at the front of the buffer.
                    client.GetStream().BeginRead(buffer, dataLength, BufferSize - dataLength, OnReadCompleted, client);
                }
            }
            catch (Exception ex)
            {
                Extension.Logger.LogDebug(ex.Message);
                Read(SocketStates.Error);
            }
        }

        /// <summary>
        /// 完成异步 Write 操作
        /// </summary>
        /// <param name="asr">异步操作的状态</param>
        private void OnWriteCompleted(IAsyncResult asr)
        {
            try
            {
                stream.EndWrite(asr);
            }
            catch (Exception ex)
            {
                // Write errors are only logged; no state code is sent to onRead.
                Extension.Logger.LogDebug(ex.Message);
            }
        }

        /// <summary>
        /// Worked example with a header length of 10. If 6 bytes arrive, 0 + 6 is less than 10, so
        /// dataLength becomes 6 and the next read lands at offset 6. When 4 more arrive the total
        /// is 10, the package is delivered and dataLength returns to 0. If 14 bytes arrive at once,
        /// the first 10 are delivered, the other 4 move to the front, and parsing runs again with
        /// length 0.
        /// </summary>
        private void ParsePackage(Byte[] bytes, Int32 length)
        {
            // Fewer than four bytes cannot hold a header, so they are kept and counted until more
            // arrive.
            if (dataLength + length < 4)
            {
                //不足包头，等待下一次解析
                dataLength += length;
                return;
            }
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                BinaryReader reader = new BinaryReader(ms);
                Int32 packLength = ReadPackageLength(reader);
                Int32 totalLength = dataLength + length;
                if (packLength > 0)
                {
                    if (totalLength >= packLength)
                    {
                        // Rewinding to 0 makes the delivered package include its four header
                        // bytes.
                        reader.BaseStream.Position = 0;
                        //解析字节流成功，清空已解析内存
                        Byte[] rBytes = reader.ReadBytes(packLength);
                        Read(SocketStates.PackageReceived, rBytes);
                        reader.Close();

                        //修改缓存总长度
                        dataLength = totalLength - packLength;
                        if (dataLength > 0)
                        {
                            Byte[] tmp = new Byte[dataLength];
                            //把未读取字节重新写到缓存开头
                            Array.Copy(bytes, packLength, tmp, 0, dataLength);
                            // The leftover bytes are moved to index 0, so the next package's
                            // header starts at the beginning of the buffer where ReadPackageLength
                            // looks for it.
                            Array.Copy(tmp, bytes, dataLength);
                            //解析剩余字节
                            ParsePackage(bytes, 0);
                        }
                    }
                    else
                    {
                        //累加，等待下一次解析
                        dataLength = totalLength;
                    }
                }
                else if (packLength < 0)
                {
                    //数据出错
                    Extension.Logger.LogError("package error packLength:" + packLength);
                }
            }
        }

        /// <summary>
        /// 解析服务端发过来的数据流
        /// </summary>
        private Int32 ReadPackageLength(BinaryReader reader)
        {
            // The first two bytes are a big-endian length: 0x00 0x0A reads as 10. The cast to
            // UInt16 keeps values above 32767 positive, so 0xFF 0xFF gives 65535.
            UInt16 length = (UInt16)IPAddress.NetworkToHostOrder(reader.ReadInt16());
            byte b1 = reader.ReadByte();
            byte b2 = reader.ReadByte();
            // If either marker byte differs, 0 is returned and ParsePackage delivers nothing.
            if (b1 == 66 && b2 == 87)
            {
                return length;
            }
            return 0;
        }
    }
}
