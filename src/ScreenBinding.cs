/*
 * Exposes UnityEngine.Screen to Lua as properties. Width, height and orientation can only be read,
 * while sleepTimeout can also be assigned. Each getter pushes one integer and returns 1, the
 * setter pushes nothing and returns 0, and every callback converts exceptions into Lua errors.
 */
using System;
using LuaInterface;

public class ScreenBinding
{
	private static LuaCSFunction widthGetter;
	private static LuaCSFunction heightGetter;
	private static LuaCSFunction orientationGetter;
	private static LuaCSFunction sleepTimeoutGetter;
	private static LuaCSFunction sleepTimeoutSetter;

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Screen), typeof(object));
		// Passing null as the setter registers no setter, so only reads are wired to C#.
		L.RegVar("width", widthGetter ?? (widthGetter = new LuaCSFunction(get_width)), null);
		L.RegVar("height", heightGetter ?? (heightGetter = new LuaCSFunction(get_height)), null);
		L.RegVar("orientation", orientationGetter ?? (orientationGetter = new LuaCSFunction(get_orientation)), null);
		L.RegVar("sleepTimeout", sleepTimeoutGetter ?? (sleepTimeoutGetter = new LuaCSFunction(get_sleepTimeout)), sleepTimeoutSetter ?? (sleepTimeoutSetter = new LuaCSFunction(set_sleepTimeout)));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_width(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushinteger(L, UnityEngine.Screen.width);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_height(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushinteger(L, UnityEngine.Screen.height);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_orientation(IntPtr L)
	{
		try
		{
			// The enum crosses as its underlying integer, so Lua must compare it against numeric
			// values rather than names.
			LuaDLL.lua_pushinteger(L, (int)UnityEngine.Screen.orientation);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_sleepTimeout(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushinteger(L, UnityEngine.Screen.sleepTimeout);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_sleepTimeout(IntPtr L)
	{
		try
		{
			// Index 1 holds the Screen table being assigned to, so the value is at index 2, and it
			// is truncated to int, so 30.5 becomes 30.
			UnityEngine.Screen.sleepTimeout = (int)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
