/*
 * Exposes LoadManager's IsAssetUpToDate and LoadAsset to Lua, along with the equality and string
 * metamethods. RegisterLoadManager must run on a LuaState before Lua can call them. Each wrapper
 * checks the stack, takes the LoadManager from slot 1, calls the C# method and turns any thrown
 * exception into a Lua error.
 */
using System;
using Framework;
using LuaInterface;

// Lua bindings for Framework.LoadManager.
public class LoadManagerBinding
{
	/// <summary>
	/// Each delegate is built once and kept in a static field, so repeated registration reuses one
	/// instance.
	/// </summary>
	static LuaCSFunction isAssetUpToDateFunc;
	static LuaCSFunction loadAssetFunc;
	static LuaCSFunction opEqualsFunc;
	static LuaCSFunction toStringFunc;

	public static void RegisterLoadManager(LuaState L)
	{
		L.BeginClass(typeof(LoadManager), typeof(ManagerComponent));
		L.RegFunction("IsAssetUpToDate", isAssetUpToDateFunc ?? (isAssetUpToDateFunc = new LuaCSFunction(IsAssetUpToDate)));
		L.RegFunction("LoadAsset", loadAssetFunc ?? (loadAssetFunc = new LuaCSFunction(LoadAsset)));
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsAssetUpToDate(IntPtr L) {
		try {
			// Three slots: the LoadManager, called with colon syntax, then two strings.
			ToLua.CheckArgsCount(L, 3);
			LoadManager obj = (LoadManager)ToLua.CheckObject<LoadManager>(L, 1);
			LuaDLL.lua_pushboolean(L, obj.IsAssetUpToDate(ToLua.CheckString(L, 2), ToLua.CheckString(L, 3)));
			// Returning 1 tells Lua that one value, the pushed bool, is the result.
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadAsset(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 5);
			LoadManager obj = (LoadManager)ToLua.CheckObject<LoadManager>(L, 1);
			obj.LoadAsset(ToLua.CheckString(L, 2), ToLua.CheckString(L, 3), ToLua.CheckString(L, 4), ToLua.CheckLuaFunction(L, 5));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

}
