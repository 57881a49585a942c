namespace Framework
{
    /// <summary>
    /// Transport of NetManager: TcpSocket or WebSocketClient.
    /// </summary>
    public interface ISocket
    {
        void Connect(string host, int port);
        void Send(byte[] bytes);
        void Close();
    }
}
