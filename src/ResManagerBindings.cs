using System;
using LuaInterface;

/// <summary>
/// Exposes Framework.ResManager to Lua scripts. Each wrapper takes the manager as argument 1, so
/// Lua calls must use colon syntax (res:LoadPrefab(path)).
/// </summary>
public class ResManagerBindings
{
	/// <summary>
	/// Each delegate is created once and then cached here. The cached delegate stays referenced
	/// from a static field, so it is not collected while native Lua still holds its pointer.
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

	public static void RegisterResManager(LuaState L)
	{
		// Registering the base class lets Lua reach inherited Framework.ManagerComponent members
		// through this type.
		L.BeginClass(typeof(Framework.ResManager), typeof(Framework.ManagerComponent));
		L.RegFunction("Initialize", _m0_hotfix ?? (_m0_hotfix = Initialize));
		L.RegFunction("HasBundle", _m1_hotfix ?? (_m1_hotfix = HasBundle));
		L.RegFunction("LoadLanguage", _m2_hotfix ?? (_m2_hotfix = LoadLanguage));
		L.RegFunction("GetText", _m3_hotfix ?? (_m3_hotfix = GetText));
		L.RegFunction("LoadAudioClip", _m4_hotfix ?? (_m4_hotfix = LoadAudioClip));
		L.RegFunction("LoadChatVulgarChars", _m5_hotfix ?? (_m5_hotfix = LoadChatVulgarChars));
		L.RegFunction("LoadPrefab", _m6_hotfix ?? (_m6_hotfix = LoadPrefab));
		L.RegFunction("UnloadAsset", _m7_hotfix ?? (_m7_hotfix = UnloadAsset));
		L.RegFunction("PreloadRes", _m8_hotfix ?? (_m8_hotfix = PreloadRes));
		// __eq compares as UnityEngine.Object, so a destroyed object compares equal to nil-backed
		// null on the C# side.
		L.RegFunction("__eq", _m9_hotfix ?? (_m9_hotfix = op_Equality));
		L.RegFunction("__tostring", _m10_hotfix ?? (_m10_hotfix = ToLua.op_ToString));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Initialize(IntPtr L)
	{
		try
		{
			// A wrong argument count raises a Lua error here, before the manager is touched.
			ToLua.CheckArgsCount(L, 1);
			Framework.ResManager resManager = (Framework.ResManager)ToLua.CheckObject<Framework.ResManager>(L, 1);
			resManager.Initialize();
			return 0;
		}
		catch (Exception e)
		{
			// Converts any C# exception into a Lua error, so a failure never unwinds through
			// native Lua frames.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HasBundle(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			Framework.ResManager resManager = (Framework.ResManager)ToLua.CheckObject<Framework.ResManager>(L, 1);
			string assetName = ToLua.CheckString(L, 2);
			bool o = resManager.BundleExists(assetName);
			LuaDLL.lua_pushboolean(L, o);
			// The return value is the count of results pushed onto the Lua stack: 1 here, 0 for
			// void wrappers.
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadLanguage(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			Framework.ResManager resManager = (Framework.ResManager)ToLua.CheckObject<Framework.ResManager>(L, 1);
			string language = ToLua.CheckString(L, 2);
			resManager.LoadLocalization(language);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetText(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			Framework.ResManager resManager = (Framework.ResManager)ToLua.CheckObject<Framework.ResManager>(L, 1);
			string key = ToLua.CheckString(L, 2);
			string s = resManager.Translate(key);
			// The string returned by GetText is pushed as is; a null result becomes nil on the Lua
			// side.
			LuaDLL.lua_pushstring(L, s);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadAudioClip(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			Framework.ResManager resManager = (Framework.ResManager)ToLua.CheckObject<Framework.ResManager>(L, 1);
			string resPath = ToLua.CheckString(L, 2);
			UnityEngine.AudioClip o = resManager.LoadAudioClip(resPath);
			// The clip is pushed as a sealed type, so Lua can reach only AudioClip members and no
			// subclass.
			ToLua.PushSealed(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadChatVulgarChars(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			Framework.ResManager resManager = (Framework.ResManager)ToLua.CheckObject<Framework.ResManager>(L, 1);
			string languageType = ToLua.CheckString(L, 2);
			string[] o = resManager.LoadTextLines(languageType);
			// The string array goes to Lua as a C# array object, so scripts read its elements
			// through the array wrapper.
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadPrefab(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			Framework.ResManager resManager = (Framework.ResManager)ToLua.CheckObject<Framework.ResManager>(L, 1);
			string resPath = ToLua.CheckString(L, 2);
			UnityEngine.GameObject o = resManager.LoadPrefab(resPath);
			ToLua.PushSealed(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnloadAsset(IntPtr L)
	{
		try
		{
			// The overload is chosen by argument count alone: 2 arguments unload only the asset, 3
			// arguments also pass the flag.
			int count = LuaDLL.lua_gettop(L);
			if (count == 2)
			{
				Framework.ResManager resManager = (Framework.ResManager)ToLua.CheckObject<Framework.ResManager>(L, 1);
				string resPath = ToLua.CheckString(L, 2);
				resManager.UnloadAsset(resPath, false);
				return 0;
			}
			else if (count == 3)
			{
				Framework.ResManager resManager = (Framework.ResManager)ToLua.CheckObject<Framework.ResManager>(L, 1);
				string resPath = ToLua.CheckString(L, 2);
				// Argument 3 must be a real boolean; a nil or a number raises an error.
				bool unloadReferAssets = LuaDLL.luaL_checkboolean(L, 3);
				resManager.UnloadAsset(resPath, unloadReferAssets);
				return 0;
			}
			else
			{
				// Any other argument count, including 1 or 4, is rejected with this message.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: Framework.ResManager.UnloadAsset");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PreloadRes(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			Framework.ResManager resManager = (Framework.ResManager)ToLua.CheckObject<Framework.ResManager>(L, 1);
			// The Lua function is handed to the manager. Whatever calls it later, it must still be
			// valid in this Lua state.
			LuaFunction func = ToLua.CheckLuaFunction(L, 2);
			resManager.LoadPrefabsWithCallback(func);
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
			// Both operands are cast without a type check, so comparing against a non-Unity value
			// throws and becomes a Lua error.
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
}
