/*
 * Exposes Framework.SoundManager to Lua scripts through ToLua: playback methods become Lua
 * functions and two enable flags become Lua properties backed by getter and setter callbacks. Each
 * callback pulls the receiver and arguments from the Lua stack, forwards to the manager and pushes
 * a boolean result where there is one. Exceptions are converted into Lua errors. StopEffect picks
 * between two C# overloads by argument count.
 */
using System;
using LuaInterface;

public class SoundManagerBindings
{
	/// <summary>
	/// Cached delegates created on first registration and reused afterward; holding them statically
	/// keeps them alive for native Lua calls.
	/// </summary>
	static LuaCSFunction playMusicFunc = null;

	static LuaCSFunction stopMusicFunc = null;

	static LuaCSFunction playEffectFunc = null;

	static LuaCSFunction stopEffectFunc = null;

	static LuaCSFunction playOneShotFunc = null;

	static LuaCSFunction opEqualityFunc = null;

	static LuaCSFunction toStringFunc = null;

	static LuaCSFunction musicEnableGetter = null;

	static LuaCSFunction musicEnableSetter = null;

	static LuaCSFunction effectEnableGetter = null;

	static LuaCSFunction effectEnableSetter = null;

	public static void RegisterSoundManager(LuaState L)
	{
		// Registering ManagerComponent as base lets Lua resolve inherited members through that
		// class's bindings.
		L.BeginClass(typeof(Framework.SoundManager), typeof(Framework.ManagerComponent));
		L.RegFunction("PlayMusic", playMusicFunc ?? (playMusicFunc = PlayMusic));
		L.RegFunction("StopMusic", stopMusicFunc ?? (stopMusicFunc = StopMusic));
		L.RegFunction("PlayEffect", playEffectFunc ?? (playEffectFunc = PlayEffect));
		L.RegFunction("StopEffect", stopEffectFunc ?? (stopEffectFunc = StopEffect));
		L.RegFunction("PlayOneShot", playOneShotFunc ?? (playOneShotFunc = PlayOneShot));
		L.RegFunction("__eq", opEqualityFunc ?? (opEqualityFunc = op_Equality));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = ToLua.op_ToString));
		// RegVar binds a Lua field to a getter and setter pair, so mgr.musicEnable reads and
		// mgr.musicEnable = false writes through the callbacks below.
		L.RegVar("musicEnable", musicEnableGetter ?? (musicEnableGetter = get_musicEnable), musicEnableSetter ?? (musicEnableSetter = set_musicEnable));
		L.RegVar("effectEnable", effectEnableGetter ?? (effectEnableGetter = get_effectEnable), effectEnableSetter ?? (effectEnableSetter = set_effectEnable));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayMusic(IntPtr L)
	{
		try
		{
			// Two arguments: the receiver plus the sound name; any other count raises a Lua error.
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
			// Only the receiver is allowed, matching a parameterless mgr:StopMusic() call.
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
			// With only self (count 1) every effect is stopped through the parameterless overload;
			// with a name (count 2) only that effect is stopped.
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
				// Other argument counts match no overload and raise a Lua error.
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
			// Lua's PlayOneShot forwards to PlayEffectAtPoint, so the two names must be kept
			// matched by hand.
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
			// Arguments are fetched without type checking; a non-Unity object makes the cast
			// throw, which the catch reports as a Lua error.
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			bool o = obj == arg0;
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
		// Declared outside the try so the catch can hand the fetched receiver to the error report.
		object o = null;

		try
		{
			// A nil or wrong-typed receiver makes the cast or the property read throw, and the
			// catch then reports it with the index message.
			o = ToLua.ToObject(L, 1);
			Framework.SoundManager obj = (Framework.SoundManager)o;
			bool ret = obj.MusicEnabled;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			// Passing o with the message lets ToLua's error path report a nil-index error when the
			// receiver was nil.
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
			// A non-boolean value raises a Lua error before the property is changed.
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
			// Same check as musicEnable: the flag is only written when argument 2 is a real
			// boolean.
			bool v = LuaDLL.luaL_checkboolean(L, 2);
			obj.EffectEnabled = v;
			return 0;
		}
		catch (Exception e)
		{
			// Returning 0 on success means assignment yields nothing to Lua; failures report the
			// effectEnable nil-index message.
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index effectEnable on a nil value");
		}
	}
}
