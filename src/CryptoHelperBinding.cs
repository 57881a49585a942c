/*
 * Places CryptoHelper inside a Framework module table, so scripts reach it as
 * Framework.CryptoHelper. Every callback is static, takes its arguments from stack index 1 upward
 * and returns one result. AesDecrypt is the only function with two overloads, and it picks one at
 * call time from the runtime type of its first argument.
 */
using System;
using Framework;
using LuaInterface;

// Lua bindings for Framework.CryptoHelper, in the Framework table.
public class CryptoHelperBinding
{
	static LuaCSFunction aesEncryptFunc;
	static LuaCSFunction aesDecryptFunc;
	static LuaCSFunction rsaEncryptFunc;
	static LuaCSFunction buildRsaParametersFunc;
	static LuaCSFunction toStringFunc;

	public static void Register(LuaState L)
	{
		// BeginModule and EndModule must enclose BeginClass and EndClass in this nesting order for
		// the class to be placed under Framework.
		L.BeginModule("Framework");
		L.BeginClass(typeof(CryptoHelper), typeof(object));
		L.RegFunction("AesEncrypt", aesEncryptFunc ?? (aesEncryptFunc = new LuaCSFunction(AesEncrypt)));
		L.RegFunction("AesDecrypt", aesDecryptFunc ?? (aesDecryptFunc = new LuaCSFunction(AesDecrypt)));
		L.RegFunction("RsaEncrypt", rsaEncryptFunc ?? (rsaEncryptFunc = new LuaCSFunction(RsaEncrypt)));
		L.RegFunction("BuildRsaParameters", buildRsaParametersFunc ?? (buildRsaParametersFunc = new LuaCSFunction(BuildRsaParameters)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.EndClass();
		L.EndModule();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AesEncrypt(IntPtr L) {
		try {
			// Three string arguments give one string result.
			ToLua.CheckArgsCount(L, 3);
			LuaDLL.lua_pushstring(L, CryptoHelper.AesEncrypt(ToLua.CheckString(L, 1), ToLua.CheckString(L, 2), ToLua.CheckString(L, 3)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AesDecrypt(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);
			// Only the first argument's type decides the overload. If it is a byte[], all three
			// arguments must be byte[]. A string in position 2 then raises an error instead of
			// falling back to the string overload.
			if (count == 3 && ToLua.ToObject(L, 1) is byte[]) {
				LuaDLL.lua_pushstring(L, CryptoHelper.AesDecrypt((byte[])ToLua.CheckObject(L, 1, typeof(byte[])), (byte[])ToLua.CheckObject(L, 2, typeof(byte[])), (byte[])ToLua.CheckObject(L, 3, typeof(byte[]))));
				return 1;
			} else if (count == 3) {
				LuaDLL.lua_pushstring(L, CryptoHelper.AesDecrypt(ToLua.CheckString(L, 1), ToLua.CheckString(L, 2), ToLua.CheckString(L, 3)));
				return 1;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Framework.CryptoHelper.AesDecrypt");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RsaEncrypt(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// Two string arguments give one string result.
			LuaDLL.lua_pushstring(L, CryptoHelper.RsaEncrypt(ToLua.CheckString(L, 1), ToLua.CheckString(L, 2)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BuildRsaParameters(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The result is pushed with PushObject, the generic object path, rather than a
			// type-specific push.
			ToLua.PushObject(L, CryptoHelper.BuildRsaParameters(ToLua.CheckString(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
