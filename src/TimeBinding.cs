/*
 * Exposes four UnityEngine.Time values to Lua as getter-only properties. Each getter pushes a
 * single float as a Lua number and returns 1, and exceptions are raised as Lua errors.
 */
using System;
using LuaInterface;

public class TimeBinding
{
	/// <summary>
	/// Getter delegates are cached statically so that native Lua keeps valid callback pointers
	/// across repeated registration.
	/// </summary>
	private static LuaCSFunction deltaTimeGetter;
	private static LuaCSFunction fixedDeltaTimeGetter;
	private static LuaCSFunction timeGetter;
	private static LuaCSFunction realtimeSinceStartupGetter;

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Time), typeof(object));
		L.RegVar("deltaTime", deltaTimeGetter ?? (deltaTimeGetter = new LuaCSFunction(get_deltaTime)), null);
		L.RegVar("fixedDeltaTime", fixedDeltaTimeGetter ?? (fixedDeltaTimeGetter = new LuaCSFunction(get_fixedDeltaTime)), null);
		L.RegVar("time", timeGetter ?? (timeGetter = new LuaCSFunction(get_time)), null);
		L.RegVar("realtimeSinceStartup", realtimeSinceStartupGetter ?? (realtimeSinceStartupGetter = new LuaCSFunction(get_realtimeSinceStartup)), null);
		L.EndClass();
	}

	/// <summary>
	/// The attribute lets ahead-of-time builds generate a native entry point that Lua can call.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_deltaTime(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushnumber(L, UnityEngine.Time.deltaTime);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_fixedDeltaTime(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushnumber(L, UnityEngine.Time.fixedDeltaTime);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_time(IntPtr L)
	{
		try
		{
			// Each read queries Unity again, and time stays fixed within a frame and follows
			// timeScale.
			LuaDLL.lua_pushnumber(L, UnityEngine.Time.time);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_realtimeSinceStartup(IntPtr L)
	{
		try
		{
			// realtimeSinceStartup ignores timeScale and advances even within a frame, so two
			// reads in the same frame can differ.
			LuaDLL.lua_pushnumber(L, UnityEngine.Time.realtimeSinceStartup);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
