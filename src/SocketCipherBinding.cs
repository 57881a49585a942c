/*
 * Registers SocketCipher inside a Framework module, so Lua reaches it as Framework.SocketCipher,
 * and BeginModule and EndModule must bracket the class registration. SetTables takes two strings.
 * The encode and decode calls each take a Lua byte string plus a Lua function that receives the
 * result, so neither returns a value directly.
 */
using System;
using Framework;
using LuaInterface;

// Lua bindings for Framework.SocketCipher, in the Framework table.
public class SocketCipherBinding
{
	static LuaCSFunction setTablesFunc;
	static LuaCSFunction encodePacketFunc;
	static LuaCSFunction decodePacketFunc;
	static LuaCSFunction toStringFunc;

	public static void Register(LuaState L)
	{
		L.BeginModule("Framework");
		L.BeginClass(typeof(SocketCipher), typeof(object));
		L.RegFunction("SetTables", setTablesFunc ?? (setTablesFunc = new LuaCSFunction(SetTables)));
		L.RegFunction("EncodePacket", encodePacketFunc ?? (encodePacketFunc = new LuaCSFunction(EncodePacket)));
		L.RegFunction("DecodePacket", decodePacketFunc ?? (decodePacketFunc = new LuaCSFunction(DecodePacket)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.EndClass();
		L.EndModule();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTables(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			SocketCipher.SetTables(ToLua.CheckString(L, 1), ToLua.CheckString(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EncodePacket(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The raw bytes at index 1 are wrapped in a LuaByteBuffer before being handed over
			// together with the callback.
			SocketCipher.EncodePacket(new LuaByteBuffer(ToLua.CheckByteBuffer(L, 1)), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DecodePacket(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			// The middle argument is truncated to a byte, so 7.8 becomes 7.
			SocketCipher.DecodePacket(new LuaByteBuffer(ToLua.CheckByteBuffer(L, 1)), (byte)LuaDLL.luaL_checknumber(L, 2), ToLua.CheckLuaFunction(L, 3));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
