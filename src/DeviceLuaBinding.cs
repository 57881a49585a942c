/*
 * Publishes a DeviceInfo table to Lua with one function, GetLanguageCode, which takes no arguments
 * and returns the string from DeviceInfo.GetLanguageCode.
 */
using System;
using Extension;
using LuaInterface;

// Lua bindings for Extension.DeviceInfo (a static library).
public class DeviceLuaBinding
{
	static LuaCSFunction getLanguageCodeFunc;

	public static void RegisterLibrary(LuaState L)
	{
		L.BeginStaticLibs("DeviceInfo");
		L.RegFunction("GetLanguageCode", getLanguageCodeFunc ?? (getLanguageCodeFunc = new LuaCSFunction(GetLanguageCode)));
		L.EndStaticLibs();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLanguageCode(IntPtr L) {
		try {
			// Any argument is rejected, including the table that colon syntax would pass.
			ToLua.CheckArgsCount(L, 0);
			LuaDLL.lua_pushstring(L, DeviceInfo.GetLanguageCode());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
