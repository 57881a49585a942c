/*
 * Mirrors part of UnityEngine.Application into Lua as a class table with two functions and seven
 * properties. Register installs the callbacks. Each later read or write from a script goes to
 * Application at that moment, so values such as targetFrameRate are never cached on the Lua side.
 * Enums cross as plain integers. The logMessageReceived property relays subscribe and unsubscribe
 * requests onto the C# event.
 */
using System;
using LuaInterface;

public class ApplicationBinding
{
	/// <summary>
	/// One cached delegate per exported member; holding them in static fields keeps them alive
	/// while Lua holds their native pointers.
	/// </summary>
	private static LuaCSFunction quitFunc;
	private static LuaCSFunction openURLFunc;
	private static LuaCSFunction platformGetter;
	private static LuaCSFunction isMobilePlatformGetter;
	private static LuaCSFunction persistentDataPathGetter;
	private static LuaCSFunction streamingAssetsPathGetter;
	private static LuaCSFunction dataPathGetter;
	private static LuaCSFunction targetFrameRateGetter;
	private static LuaCSFunction targetFrameRateSetter;
	private static LuaCSFunction logMessageReceivedGetter;
	private static LuaCSFunction logMessageReceivedSetter;

	public static void Register(LuaState L)
	{
		// The base type is object, so this Lua class inherits no UnityEngine.Object members and
		// has no __eq or __tostring registered here.
		L.BeginClass(typeof(UnityEngine.Application), typeof(object));
		L.RegFunction("Quit", quitFunc ?? (quitFunc = new LuaCSFunction(Quit)));
		L.RegFunction("OpenURL", openURLFunc ?? (openURLFunc = new LuaCSFunction(OpenURL)));
		L.RegVar("platform", platformGetter ?? (platformGetter = new LuaCSFunction(get_platform)), null);
		L.RegVar("isMobilePlatform", isMobilePlatformGetter ?? (isMobilePlatformGetter = new LuaCSFunction(get_isMobilePlatform)), null);
		L.RegVar("persistentDataPath", persistentDataPathGetter ?? (persistentDataPathGetter = new LuaCSFunction(get_persistentDataPath)), null);
		L.RegVar("streamingAssetsPath", streamingAssetsPathGetter ?? (streamingAssetsPathGetter = new LuaCSFunction(get_streamingAssetsPath)), null);
		L.RegVar("dataPath", dataPathGetter ?? (dataPathGetter = new LuaCSFunction(get_dataPath)), null);
		L.RegVar("targetFrameRate", targetFrameRateGetter ?? (targetFrameRateGetter = new LuaCSFunction(get_targetFrameRate)), targetFrameRateSetter ?? (targetFrameRateSetter = new LuaCSFunction(set_targetFrameRate)));
		L.RegVar("logMessageReceived", logMessageReceivedGetter ?? (logMessageReceivedGetter = new LuaCSFunction(get_logMessageReceived)), logMessageReceivedSetter ?? (logMessageReceivedSetter = new LuaCSFunction(set_logMessageReceived)));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Quit(IntPtr L)
	{
		try
		{
			// No arguments are accepted, so scripts must use Application.Quit();
			// Application:Quit() would pass the table as an argument and fail this check.
			ToLua.CheckArgsCount(L, 0);
			UnityEngine.Application.Quit();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OpenURL(IntPtr L)
	{
		try
		{
			// Exactly one argument, checked as a string, which is handed to Application.OpenURL
			// unchanged.
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			UnityEngine.Application.OpenURL(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_platform(IntPtr L)
	{
		try
		{
			// RuntimePlatform is pushed as its integer value, so scripts compare platform against
			// numbers rather than enum names.
			LuaDLL.lua_pushinteger(L, (int)UnityEngine.Application.platform);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_isMobilePlatform(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushboolean(L, UnityEngine.Application.isMobilePlatform);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_persistentDataPath(IntPtr L)
	{
		try
		{
			// Read from Application on every access; registering with a null setter makes the path
			// properties read-only from Lua.
			LuaDLL.lua_pushstring(L, UnityEngine.Application.persistentDataPath);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_streamingAssetsPath(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushstring(L, UnityEngine.Application.streamingAssetsPath);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_dataPath(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushstring(L, UnityEngine.Application.dataPath);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_targetFrameRate(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushinteger(L, UnityEngine.Application.targetFrameRate);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_targetFrameRate(IntPtr L)
	{
		try
		{
			// The new rate comes from index 2 and is truncated toward zero, so 59.9 sets 59 and
			// -1.5 sets -1.
			UnityEngine.Application.targetFrameRate = (int)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_logMessageReceived(IntPtr L)
	{
		try
		{
			// The getter returns a new EventObject that carries only the LogCallback type. It
			// never carries the handlers already attached, so reading the property reveals nothing
			// about current subscribers.
			ToLua.Push(L, new EventObject(typeof(UnityEngine.Application.LogCallback)));
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_logMessageReceived(IntPtr L)
	{
		try
		{
			// The assigned value must be an EventObject: its op selects subscribe or unsubscribe,
			// and its func holds the handler.
			EventObject ev = (EventObject)ToLua.CheckObject(L, 2, typeof(EventObject));
			// The cast runs before op is inspected, so a func that is not a LogCallback raises an
			// error even when op would change nothing.
			UnityEngine.Application.LogCallback func = (UnityEngine.Application.LogCallback)ev.func;

			// Ops other than Add and Sub fall through and leave the event untouched. Removing a
			// handler that was never added leaves the event unchanged, as with any C# event.
			if (ev.op == EventOp.Add)
			{
				UnityEngine.Application.logMessageReceived += func;
			}
			else if (ev.op == EventOp.Sub)
			{
				UnityEngine.Application.logMessageReceived -= func;
			}

			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
