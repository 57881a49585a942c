/*
 * Exposes ByteBuffer to Lua as a class with a constructor that has two forms and with paired Write
 * and Read methods for bytes, integers, floats, strings and byte arrays. Scripts create a buffer
 * with New and then call methods on it with colon syntax. The buffer itself is therefore at stack
 * index 1, and every argument count checked below includes it. Lua numbers arrive as doubles and
 * are narrowed as each method needs. 64-bit values go through the int64 helpers so that all their
 * bits survive.
 */
using System;
using Framework;
using LuaInterface;

// Lua bindings for Framework.ByteBuffer; New makes one, empty or over a byte[].
public class ByteBufferBinding
{
	/// <summary>
	/// Cached delegates, one per exported member, kept in static fields so Lua's native pointers to
	/// them stay valid.
	/// </summary>
	static LuaCSFunction newFunc;
	static LuaCSFunction close2Func;
	static LuaCSFunction writeByteFunc;
	static LuaCSFunction writeIntFunc;
	static LuaCSFunction writeUShortFunc;
	static LuaCSFunction writeLongFunc;
	static LuaCSFunction writeFloatFunc;
	static LuaCSFunction writeDoubleFunc;
	static LuaCSFunction writeStringFunc;
	static LuaCSFunction writeBytesFunc;
	static LuaCSFunction writeLuaBufferFunc;
	static LuaCSFunction readByteFunc;
	static LuaCSFunction readIntFunc;
	static LuaCSFunction readUShortFunc;
	static LuaCSFunction readLongFunc;
	static LuaCSFunction readFloatFunc;
	static LuaCSFunction readDoubleFunc;
	static LuaCSFunction readStringFunc;
	static LuaCSFunction readBytesFunc;
	static LuaCSFunction readLuaBufferFunc;
	static LuaCSFunction toArrayFunc;
	static LuaCSFunction flushFunc;
	static LuaCSFunction isEndFunc;
	static LuaCSFunction setPositionFunc;
	static LuaCSFunction getLengthFunc;
	static LuaCSFunction toStringFunc;

	public static void RegisterLuaBindings(LuaState L)
	{
		// Every member except New is an instance method; __tostring lets print on a buffer go
		// through ToLua.op_ToString.
		L.BeginClass(typeof(ByteBuffer), typeof(object));
		L.RegFunction("New", newFunc ?? (newFunc = new LuaCSFunction(_CreateByteBuffer)));
		L.RegFunction("Close2", close2Func ?? (close2Func = new LuaCSFunction(Close2)));
		L.RegFunction("WriteByte", writeByteFunc ?? (writeByteFunc = new LuaCSFunction(WriteByte)));
		L.RegFunction("WriteInt", writeIntFunc ?? (writeIntFunc = new LuaCSFunction(WriteInt)));
		L.RegFunction("WriteUShort", writeUShortFunc ?? (writeUShortFunc = new LuaCSFunction(WriteUShort)));
		L.RegFunction("WriteLong", writeLongFunc ?? (writeLongFunc = new LuaCSFunction(WriteLong)));
		L.RegFunction("WriteFloat", writeFloatFunc ?? (writeFloatFunc = new LuaCSFunction(WriteFloat)));
		L.RegFunction("WriteDouble", writeDoubleFunc ?? (writeDoubleFunc = new LuaCSFunction(WriteDouble)));
		L.RegFunction("WriteString", writeStringFunc ?? (writeStringFunc = new LuaCSFunction(WriteString)));
		L.RegFunction("WriteBytes", writeBytesFunc ?? (writeBytesFunc = new LuaCSFunction(WriteBytes)));
		L.RegFunction("WriteLuaBuffer", writeLuaBufferFunc ?? (writeLuaBufferFunc = new LuaCSFunction(WriteLuaBuffer)));
		L.RegFunction("ReadByte", readByteFunc ?? (readByteFunc = new LuaCSFunction(ReadByte)));
		L.RegFunction("ReadInt", readIntFunc ?? (readIntFunc = new LuaCSFunction(ReadInt)));
		L.RegFunction("ReadUShort", readUShortFunc ?? (readUShortFunc = new LuaCSFunction(ReadUShort)));
		L.RegFunction("ReadLong", readLongFunc ?? (readLongFunc = new LuaCSFunction(ReadLong)));
		L.RegFunction("ReadFloat", readFloatFunc ?? (readFloatFunc = new LuaCSFunction(ReadFloat)));
		L.RegFunction("ReadDouble", readDoubleFunc ?? (readDoubleFunc = new LuaCSFunction(ReadDouble)));
		L.RegFunction("ReadString", readStringFunc ?? (readStringFunc = new LuaCSFunction(ReadString)));
		L.RegFunction("ReadBytes", readBytesFunc ?? (readBytesFunc = new LuaCSFunction(ReadBytes)));
		L.RegFunction("ReadLuaBuffer", readLuaBufferFunc ?? (readLuaBufferFunc = new LuaCSFunction(ReadLuaBuffer)));
		L.RegFunction("ToArray", toArrayFunc ?? (toArrayFunc = new LuaCSFunction(ToArray)));
		L.RegFunction("Flush", flushFunc ?? (flushFunc = new LuaCSFunction(Flush)));
		L.RegFunction("IsEnd", isEndFunc ?? (isEndFunc = new LuaCSFunction(IsEnd)));
		L.RegFunction("SetPosition", setPositionFunc ?? (setPositionFunc = new LuaCSFunction(SetPosition)));
		L.RegFunction("GetLength", getLengthFunc ?? (getLengthFunc = new LuaCSFunction(GetLength)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateByteBuffer(IntPtr L) {
		try {
			// The constructor form is chosen only by argument count. New() builds an empty buffer,
			// and New(bytes) wraps a byte[] that CheckObject has verified. Two or more arguments
			// raise the constructor error below.
			int count = LuaDLL.lua_gettop(L);
			if (count == 0) {
				ToLua.PushObject(L, new ByteBuffer());
				return 1;
			} else if (count == 1) {
				ToLua.PushObject(L, new ByteBuffer((byte[])ToLua.CheckObject(L, 1, typeof(byte[]))));
				return 1;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: Framework.ByteBuffer.New");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Close2(IntPtr L) {
		try {
			// A count of one means only self, so scripts call buf:Close2() with no arguments.
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			obj.Close2();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteByte(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			// The Lua number is truncated to a byte, so 7.9 writes 7; values outside 0 to 255 do
			// not keep their magnitude.
			obj.WriteByte((byte)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteInt(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			// Truncation is toward zero, so -2.7 writes -2.
			obj.WriteInt((int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteUShort(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			// Narrowed to ushort, so only values from 0 to 65535 pass through intact.
			obj.WriteUShort((ushort)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteLong(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			// tolua_checkint64 reads a full 64-bit integer, which avoids the precision limit a
			// double has above 2^53.
			obj.WriteLong(LuaDLL.tolua_checkint64(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteFloat(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			// Narrowed from double to float, so 0.1 is written as the nearest float.
			obj.WriteFloat((float)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteDouble(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			// The double from Lua is written without narrowing.
			obj.WriteDouble(LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteString(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			obj.WriteString(ToLua.CheckString(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteBytes(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			// Argument 2 must be a C# byte[] object, and argument 3 is a boolean that goes
			// straight to WriteBytes.
			obj.WriteBytes((byte[])ToLua.CheckObject(L, 2, typeof(byte[])), LuaDLL.luaL_checkboolean(L, 3));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteLuaBuffer(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			// Argument 2 is read as raw bytes by CheckByteBuffer and wrapped in a new
			// LuaByteBuffer; argument 3 is again a required boolean.
			obj.WriteLuaBuffer(new LuaByteBuffer(ToLua.CheckByteBuffer(L, 2)), LuaDLL.luaL_checkboolean(L, 3));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadByte(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			// The byte read is pushed as a Lua integer; ReadInt and ReadUShort below push the same
			// way.
			LuaDLL.lua_pushinteger(L, obj.ReadByte());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadInt(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			LuaDLL.lua_pushinteger(L, obj.ReadInt());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadUShort(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			LuaDLL.lua_pushinteger(L, obj.ReadUShort());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadLong(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			// tolua_pushint64 hands the full 64-bit value back to Lua instead of converting it to
			// a double.
			LuaDLL.tolua_pushint64(L, obj.ReadLong());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadFloat(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			// The float is widened to double, so a stored 0.1f comes back as 0.10000000149011612
			// rather than 0.1.
			LuaDLL.lua_pushnumber(L, obj.ReadFloat());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadDouble(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			LuaDLL.lua_pushnumber(L, obj.ReadDouble());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadString(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			LuaDLL.lua_pushstring(L, obj.ReadString());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadBytes(IntPtr L) {
		try {
			// The count is taken first, but self is verified before the count is tested, so a
			// wrong self fails with a type error whatever the count.
			int count = LuaDLL.lua_gettop(L);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			// One argument uses the parameterless overload. Two pass a length truncated to int, so
			// buf:ReadBytes(3.5) reads with 3. Any other count raises the error below.
			if (count == 1) {
				ToLua.Push(L, obj.ReadBytes());
				return 1;
			} else if (count == 2) {
				ToLua.Push(L, obj.ReadBytes((int)LuaDLL.luaL_checknumber(L, 2)));
				return 1;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Framework.ByteBuffer.ReadBytes");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadLuaBuffer(IntPtr L) {
		try {
			// Same dispatch as ReadBytes: a count of 1 uses the parameterless overload, and a
			// count of 2 adds a length truncated to int.
			int count = LuaDLL.lua_gettop(L);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			if (count == 1) {
				ToLua.Push(L, obj.ReadLuaBuffer());
				return 1;
			} else if (count == 2) {
				ToLua.Push(L, obj.ReadLuaBuffer((int)LuaDLL.luaL_checknumber(L, 2)));
				return 1;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Framework.ByteBuffer.ReadLuaBuffer");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ToArray(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			// Whatever ToArray returns is pushed with ToLua.Push as a single result.
			ToLua.Push(L, obj.ToArray());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Flush(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			obj.Flush();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsEnd(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			// Pushed as a Lua boolean.
			LuaDLL.lua_pushboolean(L, obj.IsEnd());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetPosition(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			// The position is truncated to int, so 4.9 sets 4.
			obj.SetPosition((int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLength(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = (ByteBuffer)ToLua.CheckObject<ByteBuffer>(L, 1);
			// The length is pushed as a Lua integer.
			LuaDLL.lua_pushinteger(L, obj.GetLength());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
