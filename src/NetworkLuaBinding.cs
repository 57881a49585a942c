/*
 * Publishes SecureChannel to Lua as a static table named SecureChannel, holding a GetWithCallback
 * function and an EventKey string that can be read and assigned. The callbacks follow the same
 * check, convert, call and count pattern, and map exceptions to Lua errors.
 */
using System;
using Extension;
using LuaInterface;

// Lua bindings for Extension.SecureChannel (a static library).
public class NetworkLuaBinding
{
	static LuaCSFunction getWithCallbackFunc;
	static LuaCSFunction eventKeyGetter;
	static LuaCSFunction eventKeySetter;

	public static void RegisterLib(LuaState L)
	{
		L.BeginStaticLibs("SecureChannel");
		L.RegFunction("GetWithCallback", getWithCallbackFunc ?? (getWithCallbackFunc = new LuaCSFunction(GetWithCallback)));
		L.RegVar("EventKey", eventKeyGetter ?? (eventKeyGetter = new LuaCSFunction(get_EventKey)), eventKeySetter ?? (eventKeySetter = new LuaCSFunction(set_EventKey)));
		L.EndStaticLibs();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetWithCallback(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			// The Lua function at index 2 is wrapped as an Action<bool, byte[]>, so results arrive
			// later through it and nothing is returned now.
			SecureChannel.GetWithCallback(ToLua.CheckString(L, 1), (Action<bool, byte[]>)ToLua.CheckDelegate(typeof(Action<bool, byte[]>), L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_EventKey(IntPtr L) {
		try {
			LuaDLL.lua_pushstring(L, SecureChannel.EventKey);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_EventKey(IntPtr L) {
		try {
			// Index 1 holds the target table, so the assigned value is at index 2.
			SecureChannel.EventKey = ToLua.CheckString(L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
