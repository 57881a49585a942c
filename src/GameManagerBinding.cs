/*
 * Exposes a GameManager instance to Lua. RegisterGameManager builds the Lua class table once, and
 * each static callback runs when Lua calls the matching method. Every callback reads the receiver
 * from stack slot 1 and the arguments from the following slots, calls the C# method, and returns
 * how many values it pushed back onto the stack. Any C# exception is caught and turned into a Lua
 * error, so no exception leaves a callback.
 */
using System;
using UnityEngine;
using Framework;
using LuaInterface;

// Lua bindings for Framework.GameManager.
public class GameManagerBinding
{
	/// <summary>
	/// Cached delegates, one per exported name. The ?? in RegisterGameManager reuses them on a
	/// later registration instead of allocating new ones, and the static fields keep them reachable
	/// for the life of the class.
	/// </summary>
	static LuaCSFunction enterGameFunc;
	static LuaCSFunction exitGameFunc;
	static LuaCSFunction openViewFunc;
	static LuaCSFunction hideOrDestroyFunc;
	static LuaCSFunction createPoolFunc;
	static LuaCSFunction spawnFromPoolFunc;
	static LuaCSFunction recycleToPoolFunc;
	static LuaCSFunction opEqualsFunc;
	static LuaCSFunction toStringFunc;

	public static void RegisterGameManager(LuaState L)
	{
		// Every RegFunction between BeginClass and EndClass lands in the GameManager table, with
		// ManagerComponent named as its base type.
		L.BeginClass(typeof(GameManager), typeof(ManagerComponent));
		L.RegFunction("EnterGame", enterGameFunc ?? (enterGameFunc = new LuaCSFunction(EnterGame)));
		L.RegFunction("ExitGame", exitGameFunc ?? (exitGameFunc = new LuaCSFunction(ExitGame)));
		L.RegFunction("OpenView", openViewFunc ?? (openViewFunc = new LuaCSFunction(OpenView)));
		L.RegFunction("HideOrDestroy", hideOrDestroyFunc ?? (hideOrDestroyFunc = new LuaCSFunction(HideOrDestroy)));
		L.RegFunction("CreatePool", createPoolFunc ?? (createPoolFunc = new LuaCSFunction(CreatePool)));
		L.RegFunction("SpawnFromPool", spawnFromPoolFunc ?? (spawnFromPoolFunc = new LuaCSFunction(SpawnFromPool)));
		L.RegFunction("RecycleToPool", recycleToPoolFunc ?? (recycleToPoolFunc = new LuaCSFunction(RecycleToPool)));
		// __eq backs Lua's == between two values of this class, and __tostring backs tostring().
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.EndClass();
	}

	/// <summary>
	/// Marks the static method as callable from native code, which AOT-compiled platforms need for
	/// delegates handed to unmanaged code.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EnterGame(IntPtr L) {
		try {
			// count includes the receiver, so 2 means EnterGame(name) and 3 adds a Lua function.
			// The receiver and the name are checked before the count is tested, so a call with
			// only the receiver fails in CheckString rather than at the throw below.
			int count = LuaDLL.lua_gettop(L);
			GameManager obj = (GameManager)ToLua.CheckObject<GameManager>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			if (count == 2) {
				obj.EnterGame(arg0);
				return 0;
			} else if (count == 3) {
				obj.EnterGame(arg0, ToLua.CheckLuaFunction(L, 3));
				return 0;
			}
			// Reached only with four or more arguments.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Framework.GameManager.EnterGame");
		} catch (Exception e) {
			// Converts the caught exception into a Lua error and hands its return value straight
			// back to Lua.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ExitGame(IntPtr L) {
		try {
			// ExitGame takes nothing beyond the receiver, so exactly one value must be on the
			// stack.
			ToLua.CheckArgsCount(L, 1);
			GameManager obj = (GameManager)ToLua.CheckObject<GameManager>(L, 1);
			obj.ExitGame();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenView(IntPtr L) {
		try {
			// Same two call shapes as EnterGame: the view name alone, or the name plus a Lua
			// function in slot 3.
			int count = LuaDLL.lua_gettop(L);
			GameManager obj = (GameManager)ToLua.CheckObject<GameManager>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			if (count == 2) {
				obj.OpenView(arg0);
				return 0;
			} else if (count == 3) {
				obj.OpenView(arg0, ToLua.CheckLuaFunction(L, 3));
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Framework.GameManager.OpenView");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HideOrDestroy(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			GameManager obj = (GameManager)ToLua.CheckObject<GameManager>(L, 1);
			// Slot 2 must hold a GameObject and slot 3 a Lua boolean, with exactly three values in
			// all.
			obj.HideOrDestroy((GameObject)ToLua.CheckObject(L, 2, typeof(GameObject)), LuaDLL.luaL_checkboolean(L, 3));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreatePool(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 5);
			GameManager obj = (GameManager)ToLua.CheckObject<GameManager>(L, 1);
			// Slots 3 and 4 are cast from Lua's double to int, which truncates toward zero: 2.9
			// becomes 2 and -1.5 becomes -1.
			obj.CreatePool(ToLua.CheckString(L, 2), (int)LuaDLL.luaL_checknumber(L, 3), (int)LuaDLL.luaL_checknumber(L, 4), ToLua.CheckString(L, 5));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SpawnFromPool(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			GameManager obj = (GameManager)ToLua.CheckObject<GameManager>(L, 1);
			// The GameObject returned by SpawnFromPool is pushed as the single result, hence
			// return 1.
			ToLua.PushSealed(L, obj.SpawnFromPool(ToLua.CheckString(L, 2), (GameObject)ToLua.CheckObject(L, 3, typeof(GameObject))));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RecycleToPool(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			GameManager obj = (GameManager)ToLua.CheckObject<GameManager>(L, 1);
			obj.RecycleToPool(ToLua.CheckString(L, 2), (GameObject)ToLua.CheckObject(L, 3, typeof(GameObject)));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

}
