/*
 * Exposes Framework.ResManager to Lua scripts through ToLua by registering one static callback per
 * Lua-visible method under the class's Lua metatable. Each callback reads self and arguments off
 * the Lua stack, calls the matching ResManager member and pushes any result back. It returns the
 * count of pushed values, 0 or 1. Any .NET exception is turned into a Lua error instead of
 * crossing the native boundary. UnloadAsset is the one overloaded entry: it picks an overload by
 * how many arguments Lua passed.
 */
using System;
using LuaInterface;

public class ResManagerBindings
{
	/// <summary>
	/// Static delegate caches that RegisterResManager fills lazily, so repeated registration reuses
	/// one delegate per callback; the static reference also keeps the delegate from being garbage
	/// collected while native Lua may still call through it.
	/// </summary>
	static LuaCSFunction initializeFunc = null;

	static LuaCSFunction hasBundleFunc = null;

	static LuaCSFunction loadLanguageFunc = null;

	static LuaCSFunction getTextFunc = null;

	static LuaCSFunction loadAudioClipFunc = null;

	static LuaCSFunction loadChatVulgarCharsFunc = null;

	static LuaCSFunction loadPrefabFunc = null;

	static LuaCSFunction unloadAssetFunc = null;

	static LuaCSFunction preloadResFunc = null;

	static LuaCSFunction opEqualityFunc = null;

	static LuaCSFunction toStringFunc = null;

	public static void RegisterResManager(LuaState L)
	{
		// Naming ManagerComponent as base lets Lua look up members not listed here through the
		// base class's bindings.
		L.BeginClass(typeof(Framework.ResManager), typeof(Framework.ManagerComponent));
		// The Lua-side name can differ from the C# member it calls (HasBundle calls BundleExists,
		// GetText calls Translate), so renaming either side means editing the matching callback.
		L.RegFunction("Initialize", initializeFunc ?? (initializeFunc = Initialize));
		L.RegFunction("HasBundle", hasBundleFunc ?? (hasBundleFunc = HasBundle));
		L.RegFunction("LoadLanguage", loadLanguageFunc ?? (loadLanguageFunc = LoadLanguage));
		L.RegFunction("GetText", getTextFunc ?? (getTextFunc = GetText));
		L.RegFunction("LoadAudioClip", loadAudioClipFunc ?? (loadAudioClipFunc = LoadAudioClip));
		L.RegFunction("LoadChatVulgarChars", loadChatVulgarCharsFunc ?? (loadChatVulgarCharsFunc = LoadChatVulgarChars));
		L.RegFunction("LoadPrefab", loadPrefabFunc ?? (loadPrefabFunc = LoadPrefab));
		L.RegFunction("UnloadAsset", unloadAssetFunc ?? (unloadAssetFunc = UnloadAsset));
		L.RegFunction("PreloadRes", preloadResFunc ?? (preloadResFunc = PreloadRes));
		// Metamethods: __eq makes == between two ResManager userdata compare by Unity object
		// equality, and __tostring uses ToLua's shared formatter.
		L.RegFunction("__eq", opEqualityFunc ?? (opEqualityFunc = op_Equality));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = ToLua.op_ToString));
		L.EndClass();
	}

	/// <summary>
	/// Marks the static method as a native-callable Lua C function, which ahead-of-time compiled
	/// platforms need to create the callback pointer.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Initialize(IntPtr L)
	{
		try
		{
			// Exactly one argument is required: the receiver, which a Lua colon call such as
			// mgr:Initialize() passes implicitly as index 1.
			ToLua.CheckArgsCount(L, 1);
			Framework.ResManager resManager = (Framework.ResManager)ToLua.CheckObject<Framework.ResManager>(L, 1);
			resManager.Initialize();
			// Returning 0 tells Lua the call produced no results.
			return 0;
		}
		catch (Exception e)
		{
			// Converts the exception into a Lua error so the script sees a normal error.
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
			// The translated string is pushed as the single return value, hence the return of 1.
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
			// PushSealed pushes the object under its declared sealed type instead of resolving a
			// runtime type.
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
			// The returned string array is pushed as one value, so Lua receives the whole list as
			// a single result.
			string[] o = resManager.LoadTextLines(languageType);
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
			// Overload choice rests on the raw stack size, self included: mgr:UnloadAsset("ui/x")
			// gives 2 and unloads without referenced assets, while mgr:UnloadAsset("ui/x", true)
			// gives 3.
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
				// luaL_checkboolean raises a Lua error when the third argument is not a boolean.
				bool unloadReferAssets = LuaDLL.luaL_checkboolean(L, 3);
				resManager.UnloadAsset(resPath, unloadReferAssets);
				return 0;
			}
			else
			{
				// Any other count, such as a bare call with only self, raises a Lua error naming
				// the C# method.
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
			// The Lua function is wrapped as a LuaFunction so ResManager can call back into Lua
			// once its prefab loading completes.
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
			// ToObject does no type check, so either side may be any object; the cast throws for
			// non-Unity objects, and Unity's == operator treats a destroyed object as equal to
			// null.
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
}
