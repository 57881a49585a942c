/*
 * Wraps a MemoryStream so that it works either as a writer or as a reader for binary packets.
 * Integers are stored big-endian through IPAddress byte-order conversion, and strings and byte
 * arrays can carry a 4-byte length prefix. Reads clamp each length to the bytes still unread. A
 * buffer built from data can only be read, and one built empty can only be written. After Close2
 * every call fails.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using LuaInterface;
namespace Framework{
    public class ByteBuffer{
		
		MemoryStream stream=null;
		BinaryWriter writer=null;
		BinaryReader reader=null;

		public ByteBuffer(){
			stream =new MemoryStream();
			writer=new BinaryWriter(stream);
		}
		/// <summary>
		/// A non-null array gives a read-only buffer positioned at its start. Null falls back to an
		/// empty writable buffer, the same as the parameterless constructor.
		/// </summary>
		public ByteBuffer(byte[] data){
			if (data != null) {
				stream = new System.IO.MemoryStream(data);
				reader = new BinaryReader(stream);
			} else {
				stream =new MemoryStream();
				writer=new BinaryWriter(stream);
			}
			
		}

		public void Close2(){
			if(writer!=null)
			writer.Close();
			
			if(reader!=null)
			reader.Close();
			
			stream.Close();
			writer=null;
			reader=null;
			stream=null;
		}
		
       	
		public void WriteByte(byte v){
			writer.Write(v);
		}
		public void WriteInt(int v){
			writer.Write(IPAddress.HostToNetworkOrder(v));
		}
		public void WriteUShort(ushort v){
			// Casting to short before swapping keeps the value at 2 bytes, so 0x0102 is written as
			// bytes 01 02.
			writer.Write((ushort)IPAddress.HostToNetworkOrder((short)v));
		}
		public void WriteLong(long v){
			writer.Write(IPAddress.HostToNetworkOrder(v));
		}
		public void WriteFloat(float v){
			writer.Write(v);
		}
		
		public void WriteDouble(double v){
			writer.Write(v);
		}
		
		/// <summary>
		/// Writes a big-endian 4-byte count of UTF-8 bytes before the bytes themselves, so "é" is
		/// prefixed with 2, not 1.
		/// </summary>
		public void WriteString(string v){	
			byte[] bytes = Encoding.UTF8.GetBytes(v);
			WriteInt(bytes.Length);
			writer.Write(bytes);
		}

		public void WriteBytes(byte[] v,bool isWriteLength){
			if(isWriteLength){
				WriteInt(v.Length);
			}
				writer.Write(v);
		}
		public void WriteLuaBuffer(LuaByteBuffer strBuffer,bool isWriteLength){
			WriteBytes(strBuffer.buffer,isWriteLength);
		}
		public byte ReadByte(){
			return reader.ReadByte();
		}
		public int ReadInt(){
			return IPAddress.NetworkToHostOrder(reader.ReadInt32());
		}
		public ushort ReadUShort(){
			return (ushort)IPAddress.NetworkToHostOrder(reader.ReadInt16());
		}
		public long ReadLong(){
			return IPAddress.NetworkToHostOrder(reader.ReadInt64());
		}
		public float ReadFloat(){
			byte[] bytes = BitConverter.GetBytes(reader.ReadSingle());
			return BitConverter.ToSingle(bytes,0);
		}	
	    public double ReadDouble(){
			byte[] bytes =BitConverter.GetBytes(reader.ReadDouble());
			return  BitConverter.ToDouble(bytes,0);
        }
		public string ReadString(){
			
            int len = CheckLength(ReadInt()); 
            byte[] buffer = reader.ReadBytes(len);
            return Encoding.UTF8.GetString(buffer);   
		}
		public byte[] ReadBytes(){
			int len=CheckLength(ReadInt());
			return  reader.ReadBytes(len);
		}
		public byte[] ReadBytes(int len){
			return  reader.ReadBytes(CheckLength(len));
		}
		/// <summary>
		/// Negative lengths throw. Larger lengths are capped to the unread byte count, so with 10
		/// bytes left a request for 25 returns 10 and never throws at end of data.
		/// </summary>
		private int CheckLength(int len){
			if(len<0){
				throw new IOException("Invalid length: "+len);
			}
			long remaining=stream.Length-stream.Position;
			return len>remaining?(int)remaining:len;
		}
		public LuaByteBuffer ReadLuaBuffer(){
			if(!IsEnd()){
				return new LuaByteBuffer(ReadBytes());
			}
			return  new LuaByteBuffer(new byte[]{});
		}
		public LuaByteBuffer ReadLuaBuffer(int len){
			if(!IsEnd()){
				return new LuaByteBuffer(ReadBytes(len));
			}
			return  new LuaByteBuffer(new byte[]{});
		}
		/// <summary>
		/// Flushing first makes sure bytes still held by the writer are in the returned copy. This
		/// only works on a writable buffer.
		/// </summary>
		public byte[] ToArray() {
			writer.Flush();
			return stream.ToArray();
		}

		public void Flush(){
			writer.Flush();
		}	
		public bool IsEnd(){
			return stream.Position>=stream.Length;
		}
		public void SetPosition(int position){
			stream.Position=position;
		}

		public int GetLength(){
			return (int)stream.Length;
		}
    }
}
