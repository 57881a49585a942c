using System;
using LuaInterface;

public class LoggerBinding
{
	/// <summary>
	/// Each delegate is created once on the first Register call and then reused; holding it in a
	/// static field keeps it reachable while Lua can still call it.
	/// </summary>
	static LuaCSFunction logFunction;
	static LuaCSFunction logErrorFunction;
	static LuaCSFunction breakFunction;

	public static void Register(LuaState L)
	{
		// Functions registered between BeginStaticLibs and EndStaticLibs are grouped under the Lua
		// name XDebug.
		L.BeginStaticLibs("XDebug");
		L.RegFunction("Log", logFunction ?? (logFunction = new LuaCSFunction(Log)));
		L.RegFunction("LogError", logErrorFunction ?? (logErrorFunction = new LuaCSFunction(LogError)));
		L.RegFunction("Break", breakFunction ?? (breakFunction = new LuaCSFunction(Break)));
		L.EndStaticLibs();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Log(IntPtr L)
	{
		try
		{
			// A wrong argument count or a non-string argument throws, and the catch turns that
			// into a Lua error.
			ToLua.CheckArgsCount(L, 1);
			string message = ToLua.CheckString(L, 1);
			Extension.Logger.LogDebug(message);
			// Returning 0 tells Lua that no results were pushed.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LogError(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string message = ToLua.CheckString(L, 1);
			Extension.Logger.LogError(message);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Break(IntPtr L)
	{
		try
		{
			// Break takes no arguments, so passing any raises a Lua error.
			ToLua.CheckArgsCount(L, 0);
			Extension.Logger.DebugBreak();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
