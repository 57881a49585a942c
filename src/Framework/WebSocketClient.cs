/*
 * WebSocket client with the same callback contract as TcpSocket: a SocketStates code plus optional
 * bytes. Connect builds a BestHTTP WebSocket from the part of the host string before "&&", which
 * must be a full URI, and wires up its events. Binary messages are appended to a 64 KB buffer and
 * split by ParsePackage using the same four-byte header as TcpSocket. A package may therefore span
 * several messages, and one message may hold several packages. Each event handler ignores a socket
 * that is no longer the current one. Closed and error events clear the field so a later Connect
 * can open a new socket. Text messages are only logged.
 */
using System;
using System.IO;
using System.Net;
using System.Resources;
using BestHTTP.WebSocket;
using UnityEngine;

namespace Framework
{
    public class WebSocketClient : ISocket
    {
        const int BufferSize = 65536;

        /// 与服务端交互使用的网络流对象
        private WebSocket webSocket;
        /// 缓冲容器
        private byte[] buffer;
        /// 有效数据长度
        private Int32 dataLength;
        /// 解析字节流完成后回调对象
        private Action<int, Byte[]> onRead;


        public WebSocketClient(Action<int, Byte[]> reader)
        {
            onRead = reader;

            buffer = new byte[BufferSize];
            dataLength = 0;
        }

        private void ParseHost(string host, out string ip)
        {
            string[] tmps = host.Split(new string[] { "&&" }, StringSplitOptions.None);
            ip = tmps[0];
        }

        /// <summary>
        /// 使用指定的 ip 和 端口号 连接远程设备
        /// </summary>
        /// <param name="host">IP</param>
        /// <param name="port">端口</param>
        public void Connect(string host, int port)
        {
            // Unlike TcpSocket, a second Connect while a socket exists is ignored rather than
            // replacing that socket. Close, or a close or error event, must clear the field first.
            if (webSocket != null) return;

            dataLength = 0;
            string ip;
            ParseHost(host, out ip);
            Uri uri = new Uri(ip);
            webSocket = new WebSocket(uri);
            webSocket.OnOpen = WebSocket_OnOpen;
            webSocket.OnMessage = WebSocket_OnMessage;
            webSocket.OnBinary = WebSocket_OnBinary;
            webSocket.OnClosed = WebSocket_OnClosed;
            webSocket.OnError = WebSocket_OnError;
            webSocket.OnErrorDesc = WebSocket_OnErrorDesc;
            webSocket.InternalRequest.Timeout = TimeSpan.FromSeconds(10);
            webSocket.InternalRequest.ConnectTimeout = TimeSpan.FromSeconds(5);
            webSocket.Open();
        }

        private void WebSocket_OnOpen(WebSocket ws)
        {
            if (webSocket != null && ws != webSocket) return;
            // A fresh connection starts with an empty buffer.
            dataLength = 0;
            Read(SocketStates.Connected);
        }

        private void WebSocket_OnMessage(WebSocket ws, string message) => Extension.Logger.LogDebug(message);

        private void WebSocket_OnBinary(WebSocket ws, byte[] data)
        {
            if (data == null || webSocket != null && ws != webSocket)
            {
                return;
            }
            // Rejects data that cannot fit behind the buffered bytes. Example: with 65000 bytes
            // buffered, a 1000-byte message exceeds the 536 free bytes, so the buffer is discarded
            // and Error is reported.
            if (data.Length > BufferSize - dataLength)
            {
                Extension.Logger.LogError("package error length:" + data.Length + ", buffered:" + dataLength);
                dataLength = 0;
                Read(SocketStates.Error);
                return;
            }
            // The message is placed right after the buffered bytes and then parsed with its own
            // length as the count of new bytes.
            Array.Copy(data, 0, buffer, dataLength, data.Length);
            ParsePackage(buffer, data.Length);
        }

        private void WebSocket_OnClosed(WebSocket ws, ushort code, string message)
        {
            Extension.Logger.LogDebug("WebSocket OnClose:" + message);
            // A socket closed and replaced by a newer Connect is not reported, nor does it clear
            // the field; the same applies after errors.
            if (webSocket != null && ws != webSocket) return;
            // After Close the field is already null, so the guard lets that socket's own OnClosed
            // through and Closed is still reported.
            Read(SocketStates.Closed);
            webSocket = null;
        }

        private void WebSocket_OnError(WebSocket ws, Exception ex)
        {
            if (ex != null)
            {
                Extension.Logger.LogDebug("WebSocket OnError:" + ex.Message);
            }
            if (webSocket != null && ws != webSocket) return;
            Read(SocketStates.Error);
            // Clearing the field lets the next Connect go ahead.
            webSocket = null;
        }

        private void WebSocket_OnErrorDesc(WebSocket ws, string reason)
        {
            Extension.Logger.LogDebug("WebSocket OnErrorDesc:" + reason);
            if (webSocket != null && ws != webSocket) return;
            Read(SocketStates.Error);
            webSocket = null;
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="bytes">字节流</param>
        public void Send(Byte[] bytes)
        {
            // Unlike TcpSocket, sending with no open socket reports Error instead of doing
            // nothing.
            if (webSocket != null && webSocket.IsOpen)
            {
                webSocket.Send(bytes);
            }
            else
            {
                Extension.Logger.LogDebug("WebSocket Send Error!");
                Read(SocketStates.Error);
            }
        }

        /// <summary>
        /// 读取完成操作
        /// </summary>
        /// <param name="state">网络状态</param>
        /// <param name="bytes">数据流</param>
        public void Read(Int32 state, Byte[] bytes = null)
        {
            onRead(state, bytes);
        }

        /// <summary>
        /// 关闭网络连接
        /// </summary>
        public void Close()
        {
            if (webSocket != null)
            {
                webSocket.Close();
                // Clearing the field immediately lets Connect open a new socket before the old one
                // has finished closing.
                webSocket = null;
            }
        }


        /// <summary>
        /// dataLength counts bytes already held at the start of buffer, and length counts the new
        /// bytes just after them. The steps match TcpSocket.ParsePackage, including the recursive
        /// pass over leftover bytes.
        /// </summary>
        private void ParsePackage(Byte[] bytes, Int32 length)
        {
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
        private int ReadPackageLength(BinaryReader reader)
        {
            // As in TcpSocket, bytes 0 and 1 are a big-endian length that includes the header, and
            // bytes 2 and 3 must be 66 and 87 or 0 is returned.
            UInt16 length = (UInt16)IPAddress.NetworkToHostOrder(reader.ReadInt16());
            byte b1 = reader.ReadByte();
            byte b2 = reader.ReadByte();
            if (b1 == 66 && b2 == 87)
            {
                return length;
            }
            return 0;
        }
    }
}
