/*
 * Frames outgoing packets with a big-endian 4-byte length prefix and maps every byte through a
 * send table. Incoming bytes are mapped through a receive table. Both tables are decoded from
 * base64 by SetTables, which must be called before either packet method.
 */
using System;
using System.Net;
using LuaInterface;
namespace Framework{
    public sealed class SocketCipher{
		static byte[] m_recvMap=null;
		static byte[] m_sendMap=null;
		
		static byte getRecv (byte c){
			//服务器到客户端
			return m_recvMap[c];
		}
		static byte getSend (byte c){
			//客户端到服务器
			return m_sendMap[c];
		}



		public static void SetTables(string sendMap,string recvMap){
			m_sendMap=Convert.FromBase64String(sendMap);
			m_recvMap=Convert.FromBase64String(recvMap);
		}
		

		/// <summary>
		/// 对数据包进行签名
		/// </summary>
		/// <param name="buffer">Buffer.</param>
		public static void EncodePacket(LuaByteBuffer buffer,LuaFunction func){

			//先添加4字节长度

			int len = buffer.buffer.Length + 4;
			
			byte[] temp = new byte[len];
			
			int n = IPAddress.HostToNetworkOrder(buffer.buffer.Length);
			
			Array.Copy(BitConverter.GetBytes(n), temp, 4);
			
			Array.Copy(buffer.buffer, 0, temp, 4,buffer.buffer.Length);
			
			byte verifyCode=0;
			
			for (int i=0;i<len;i++){
				
				// The checksum is summed over the plain bytes, prefix included, wrapping at 256.
				// The value ~sum+1 is its two's complement, so a sum of 0x30 gives 0xD0.
				verifyCode+=temp[i];
				temp[i]=getSend(temp[i]);
			}
		
			buffer.buffer=temp;

			byte code =(byte)(~verifyCode+1);

			func.Call(code,buffer);

			func.Dispose();
		}


		/// <summary>
		/// 验证签名是否一致
		/// </summary>
		/// <param name="buffer">Buffer.</param>
		public static void DecodePacket(LuaByteBuffer buffer,byte verifyCode,LuaFunction func){
			
			//去掉4个字节的包长度参数
			int len=buffer.buffer.Length;

			byte[] packageBytes=buffer.buffer;
			
			for (int i=0;i<len;i++){
				packageBytes[i]=getRecv(packageBytes[i]);
				// Adding the decoded bytes to the received code yields 0 when the packet matches
				// the sender's checksum. The Lua callback receives this result.
				verifyCode+=packageBytes[i];
			}			

			// Strips the 4-byte length prefix. Packets of 4 bytes or fewer are passed on with no
			// bytes removed.
			if(len>4){
				buffer.buffer=new byte[len-4];
				Array.Copy(packageBytes, 4, buffer.buffer, 0,len-4);				
			}
						
			func.Call(verifyCode,buffer);

			func.Dispose();


		}	
    }
}
