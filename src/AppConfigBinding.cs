/*
 * Exposes AppConfig's static settings to Lua as a table named AppConfig, with each field backed by
 * a getter callback and, for some fields, a setter callback. RegisterAppConfig must run on a
 * LuaState before scripts read these fields. After that, every read or write from Lua calls one of
 * the static callbacks below, which go straight to AppConfig, so Lua and C# see the same current
 * value. Three of the six fields accept writes and the other three are read-only.
 */
using System;
using Framework;
using LuaInterface;

// Lua bindings for Framework.AppConfig (a static library).
public class AppConfigBinding
{
	/// <summary>
	/// Each delegate is created once and kept in a static field. This keeps it reachable while
	/// native Lua holds its function pointer, and registration on another LuaState reuses it.
	/// </summary>
	static LuaCSFunction dataDirectoryNameGetter;
	static LuaCSFunction isEnabledByDefaultGetter;
	static LuaCSFunction apiUrlGetter;
	static LuaCSFunction apiUrlSetter;
	static LuaCSFunction reportUrlGetter;
	static LuaCSFunction reportUrlSetter;
	static LuaCSFunction hotfixUrlGetter;
	static LuaCSFunction hotfixUrlSetter;
	static LuaCSFunction debugModeGetter;

	/// <summary>
	/// BeginStaticLibs and EndStaticLibs must stay paired around the RegVar calls so the fields
	/// land in the AppConfig table; a null setter leaves DataDirectoryName, IsEnabledByDefault and
	/// DebugMode with no write path from Lua.
	/// </summary>
	public static void RegisterAppConfig(LuaState L)
	{
		L.BeginStaticLibs("AppConfig");
		L.RegVar("DataDirectoryName", dataDirectoryNameGetter ?? (dataDirectoryNameGetter = new LuaCSFunction(get_DataDirectoryName)), null);
		L.RegVar("IsEnabledByDefault", isEnabledByDefaultGetter ?? (isEnabledByDefaultGetter = new LuaCSFunction(get_IsEnabledByDefault)), null);
		L.RegVar("ApiUrl", apiUrlGetter ?? (apiUrlGetter = new LuaCSFunction(get_ApiUrl)), apiUrlSetter ?? (apiUrlSetter = new LuaCSFunction(set_ApiUrl)));
		L.RegVar("ReportUrl", reportUrlGetter ?? (reportUrlGetter = new LuaCSFunction(get_ReportUrl)), reportUrlSetter ?? (reportUrlSetter = new LuaCSFunction(set_ReportUrl)));
		L.RegVar("HotfixUrl", hotfixUrlGetter ?? (hotfixUrlGetter = new LuaCSFunction(get_HotfixUrl)), hotfixUrlSetter ?? (hotfixUrlSetter = new LuaCSFunction(set_HotfixUrl)));
		L.RegVar("DebugMode", debugModeGetter ?? (debugModeGetter = new LuaCSFunction(get_DebugMode)), null);
		L.EndStaticLibs();
	}

	/// <summary>
	/// Every callback here follows one contract: it pushes its results on the Lua stack and returns
	/// how many it pushed. Any C# exception is handed to toluaL_exception, which reports it to Lua
	/// as an error so it does not escape into the native caller.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DataDirectoryName(IntPtr L) {
		try {
			LuaDLL.lua_pushstring(L, AppConfig.DataDirectoryName);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsEnabledByDefault(IntPtr L) {
		try {
			LuaDLL.lua_pushboolean(L, AppConfig.IsEnabledByDefault);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ApiUrl(IntPtr L) {
		try {
			LuaDLL.lua_pushstring(L, AppConfig.ApiUrl);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// In a setter the assigned value sits at stack index 2, after the table being assigned to, and
	/// CheckString validates it before it reaches AppConfig.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ApiUrl(IntPtr L) {
		try {
			AppConfig.ApiUrl = ToLua.CheckString(L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ReportUrl(IntPtr L) {
		try {
			LuaDLL.lua_pushstring(L, AppConfig.ReportUrl);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same shape as the ApiUrl setter: the value at index 2 is written straight into
	/// AppConfig.ReportUrl.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ReportUrl(IntPtr L) {
		try {
			AppConfig.ReportUrl = ToLua.CheckString(L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HotfixUrl(IntPtr L) {
		try {
			LuaDLL.lua_pushstring(L, AppConfig.HotfixUrl);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same shape again; the value at index 2 replaces AppConfig.HotfixUrl immediately, so the next
	/// Lua read returns it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_HotfixUrl(IntPtr L) {
		try {
			AppConfig.HotfixUrl = ToLua.CheckString(L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DebugMode(IntPtr L) {
		try {
			LuaDLL.lua_pushboolean(L, AppConfig.DebugMode);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
