/*
 * Queues socket callbacks under a lock and delivers them to Lua from Update. OnSocket wraps each
 * state and payload in a readable ByteBuffer, and Update dequeues each entry and passes it to the
 * Lua function Network.OnSocket. The host's scheme decides whether a WebSocket or a TCP socket is
 * used.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Framework{
    public class NetManager : ManagerComponent{	
		private static readonly object m_locker = new object ();
		private static Queue<KeyValuePair<int, ByteBuffer>> m_events = new Queue<KeyValuePair<int, ByteBuffer>>();
		
		private ISocket m_socket = null;
		
		private string host = "";
		private int port = 0;
		private void SetSocket(string host, int port){
			// A new socket is considered only when the host string changes. A change of port alone
			// keeps the current socket.
			if(this.host != host){
				this.host = host;
				this.port = port;
				if(this.host.StartsWith("ws://") || this.host.StartsWith("wss://")){
					if(!(m_socket is WebSocketClient)){
						Close ();
						m_socket = new WebSocketClient (OnSocket);
					}
				}else{
					if(!(m_socket is TcpSocket)){
						Close ();
						m_socket = new TcpSocket (OnSocket);
					}
				}
			}
		}
		
		private void OnSocket (int state, byte[] bytes){
			lock (m_locker) {
				ByteBuffer buffer=new ByteBuffer(bytes);
				m_events.Enqueue(new KeyValuePair<int, ByteBuffer>(state, buffer));
			}
		}
		
		void Update (){
			if (m_events.Count > 0) {
				while (m_events.Count > 0) {
					KeyValuePair<int, ByteBuffer> _event;
					lock (m_locker) {
						_event = m_events.Dequeue ();
					}
					ManagerAccessBehaviour.LuaManager.CallLuaFunction<int, ByteBuffer>("Network.OnSocket", _event.Key, _event.Value);
				}
			}
		}
		
		void OnApplicationPause (bool pause){
			if(!pause){
				lock (m_locker) {
					// Pending events are discarded when the app resumes, so messages queued while
					// it was paused never reach Lua.
					m_events.Clear();
				}
			}
		}
		
		void OnDestroy (){
			Close ();
			m_socket = null;
		}
		
		public void Connect(string host, int port){
			SetSocket (host, port);
			m_socket.Connect (host, port);
		}
		
		public void Send(ByteBuffer buffer){
			if (m_socket != null){
				m_socket.Send (buffer.ToArray());
				// The buffer is closed once its bytes are sent, so the caller must not write to it
				// again.
				buffer.Close2();
			}
		}

		public void Close (){
			if (m_socket != null) {
				m_socket.Close();
			}
		}
    }
}
