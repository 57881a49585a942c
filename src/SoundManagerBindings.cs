using System;
using LuaInterface;

/// <summary>
/// Exposes Framework.SoundManager to Lua. Each method expects the manager as argument 1, and the
/// two enable flags are exposed as Lua fields.
/// </summary>
public class SoundManagerBindings
{
	/// <summary>
	/// Each delegate is cached in a static field so it stays alive while native Lua holds it.
	/// </summary>
	static LuaCSFunction _m0_hotfix = null;

	static LuaCSFunction _m1_hotfix = null;

	static LuaCSFunction _m2_hotfix = null;

	static LuaCSFunction _m3_hotfix = null;

	static LuaCSFunction _m4_hotfix = null;

	static LuaCSFunction _m5_hotfix = null;

	static LuaCSFunction _m6_hotfix = null;

	static LuaCSFunction _m7_hotfix = null;

	static LuaCSFunction _m8_hotfix = null;

	static LuaCSFunction _m9_hotfix = null;

	static LuaCSFunction _m10_hotfix = null;

	public static void RegisterSoundManager(LuaState L)
	{
		L.BeginClass(typeof(Framework.SoundManager), typeof(Framework.ManagerComponent));
		L.RegFunction("PlayMusic", _m0_hotfix ?? (_m0_hotfix = PlayMusic));
		L.RegFunction("StopMusic", _m1_hotfix ?? (_m1_hotfix = StopMusic));
		L.RegFunction("PlayEffect", _m2_hotfix ?? (_m2_hotfix = PlayEffect));
		L.RegFunction("StopEffect", _m3_hotfix ?? (_m3_hotfix = StopEffect));
		L.RegFunction("PlayOneShot", _m4_hotfix ?? (_m4_hotfix = PlayOneShot));
		L.RegFunction("__eq", _m5_hotfix ?? (_m5_hotfix = op_Equality));
		L.RegFunction("__tostring", _m6_hotfix ?? (_m6_hotfix = ToLua.op_ToString));
		// RegVar pairs a getter with a setter, so scripts can read and assign musicEnable like a
		// field.
		L.RegVar("musicEnable", _m7_hotfix ?? (_m7_hotfix = get_musicEnable), _m8_hotfix ?? (_m8_hotfix = set_musicEnable));
		L.RegVar("effectEnable", _m9_hotfix ?? (_m9_hotfix = get_effectEnable), _m10_hotfix ?? (_m10_hotfix = set_effectEnable));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayMusic(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			Framework.SoundManager soundManager = (Framework.SoundManager)ToLua.CheckObject<Framework.SoundManager>(L, 1);
			string name = ToLua.CheckString(L, 2);
			soundManager.PlayMusic(name);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopMusic(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			Framework.SoundManager soundManager = (Framework.SoundManager)ToLua.CheckObject<Framework.SoundManager>(L, 1);
			soundManager.StopMusic();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayEffect(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			Framework.SoundManager soundManager = (Framework.SoundManager)ToLua.CheckObject<Framework.SoundManager>(L, 1);
			string name = ToLua.CheckString(L, 2);
			soundManager.PlayEffect(name);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopEffect(IntPtr L)
	{
		try
		{
			// With 1 argument all effects stop; with 2 arguments only the named effect stops.
			int count = LuaDLL.lua_gettop(L);
			if (count == 1)
			{
				Framework.SoundManager soundManager = (Framework.SoundManager)ToLua.CheckObject<Framework.SoundManager>(L, 1);
				soundManager.StopEffect();
				return 0;
			}
			else if (count == 2)
			{
				Framework.SoundManager soundManager = (Framework.SoundManager)ToLua.CheckObject<Framework.SoundManager>(L, 1);
				string name = ToLua.CheckString(L, 2);
				soundManager.StopEffect(name);
				return 0;
			}
			else
			{
				// Any other argument count is rejected here rather than silently ignored.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: Framework.SoundManager.StopEffect");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayOneShot(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			Framework.SoundManager soundManager = (Framework.SoundManager)ToLua.CheckObject<Framework.SoundManager>(L, 1);
			string name = ToLua.CheckString(L, 2);
			soundManager.PlayEffectAtPoint(name);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// Both operands must be Unity objects; any other value fails the cast and becomes a
			// Lua error.
			UnityEngine.Object o1 = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object o2 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			bool o = o1 == o2;
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_musicEnable(IntPtr L)
	{
		// o is declared outside the try block so the catch can report whether indexing hit nil
		// instead of a real object.
		object o = null;

		try
		{
			// This getter does no type check. A wrong object fails the cast, and a nil one fails
			// on member access; both land in the catch.
			o = ToLua.ToObject(L, 1);
			Framework.SoundManager obj = (Framework.SoundManager)o;
			bool ret = obj.MusicEnabled;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index musicEnable on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_effectEnable(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			Framework.SoundManager obj = (Framework.SoundManager)o;
			bool ret = obj.EffectEnabled;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index effectEnable on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_musicEnable(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			Framework.SoundManager obj = (Framework.SoundManager)o;
			// The setter requires a strict boolean. Assigning nil or 0 from Lua raises an error,
			// and the flag keeps its old value.
			bool v = LuaDLL.luaL_checkboolean(L, 2);
			obj.MusicEnabled = v;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index musicEnable on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_effectEnable(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			Framework.SoundManager obj = (Framework.SoundManager)o;
			// The same strict boolean check as musicEnable applies to effectEnable.
			bool v = LuaDLL.luaL_checkboolean(L, 2);
			obj.EffectEnabled = v;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index effectEnable on a nil value");
		}
	}
}
