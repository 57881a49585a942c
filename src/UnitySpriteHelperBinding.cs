/*
 * Publishes three static helpers from Extension.UnitySpriteHelper as a plain Lua table named
 * UnitySpriteHelper rather than a class. They are called with a dot and take no self, so their
 * arguments start at stack slot 1. Each function checks its exact argument count, converts the
 * values and forwards them.
 */
using System;
using UnityEngine;
using Extension;
using LuaInterface;

// Lua bindings for Extension.UnitySpriteHelper (a static library).
public class UnitySpriteHelperBinding
{
	static LuaCSFunction playAnimFunc;
	static LuaCSFunction setSpriteVisibleFunc;
	static LuaCSFunction animFunc;

	public static void Register(LuaState L)
	{
		L.BeginStaticLibs("UnitySpriteHelper");
		L.RegFunction("PlayAnim", playAnimFunc ?? (playAnimFunc = new LuaCSFunction(PlayAnim)));
		L.RegFunction("SetSpriteVisible", setSpriteVisibleFunc ?? (setSpriteVisibleFunc = new LuaCSFunction(SetSpriteVisible)));
		L.RegFunction("Anim", animFunc ?? (animFunc = new LuaCSFunction(Anim)));
		L.EndStaticLibs();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayAnim(IntPtr L) {
		try {
			// The count check runs first, so calling UnitySpriteHelper.PlayAnim(go) without the
			// string raises a Lua error instead of ever reaching the helper.
			ToLua.CheckArgsCount(L, 2);
			UnitySpriteHelper.PlayAnim((GameObject)ToLua.CheckObject(L, 1, typeof(GameObject)), ToLua.CheckString(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSpriteVisible(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			UnitySpriteHelper.SetSpriteVisible((GameObject)ToLua.CheckObject(L, 1, typeof(GameObject)), LuaDLL.luaL_checkboolean(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Anim(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			UnitySpriteHelper.Anim((GameObject)ToLua.CheckObject(L, 1, typeof(GameObject)));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
