/*
 * Exposes part of UnityEngine.PlayerPrefs to Lua as a class: integer and string get and set, plus
 * key deletion. Every callback checks the exact argument count before reading the stack, forwards
 * to PlayerPrefs and pushes at most one result. It returns how many values it pushed, and
 * exceptions become Lua errors instead of crossing the native boundary.
 */
using System;
using LuaInterface;

public class PlayerPrefsBinding
{
	/// <summary>
	/// Cached so each delegate stays referenced while Lua holds its native pointer.
	/// </summary>
	private static LuaCSFunction getIntFunc;
	private static LuaCSFunction setIntFunc;
	private static LuaCSFunction getStringFunc;
	private static LuaCSFunction setStringFunc;
	private static LuaCSFunction deleteKeyFunc;

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.PlayerPrefs), typeof(object));
		L.RegFunction("GetInt", getIntFunc ?? (getIntFunc = new LuaCSFunction(GetInt)));
		L.RegFunction("SetInt", setIntFunc ?? (setIntFunc = new LuaCSFunction(SetInt)));
		L.RegFunction("GetString", getStringFunc ?? (getStringFunc = new LuaCSFunction(GetString)));
		L.RegFunction("SetString", setStringFunc ?? (setStringFunc = new LuaCSFunction(SetString)));
		L.RegFunction("DeleteKey", deleteKeyFunc ?? (deleteKeyFunc = new LuaCSFunction(DeleteKey)));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetInt(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			string arg0 = ToLua.CheckString(L, 1);
			// The second argument is the value returned when the key is absent, and fractions are
			// truncated, so 2.9 becomes 2.
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
			int r = UnityEngine.PlayerPrefs.GetInt(arg0, arg1);
			LuaDLL.lua_pushinteger(L, r);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetInt(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			string arg0 = ToLua.CheckString(L, 1);
			// Truncation applies here too, so -1.5 is stored as -1.
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
			UnityEngine.PlayerPrefs.SetInt(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetString(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			// No default is passed, so PlayerPrefs returns an empty string for a missing key, and
			// Lua cannot tell a missing key from an empty one.
			string r = UnityEngine.PlayerPrefs.GetString(arg0);
			LuaDLL.lua_pushstring(L, r);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetString(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			string arg0 = ToLua.CheckString(L, 1);
			string arg1 = ToLua.CheckString(L, 2);
			UnityEngine.PlayerPrefs.SetString(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DeleteKey(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			UnityEngine.PlayerPrefs.DeleteKey(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
