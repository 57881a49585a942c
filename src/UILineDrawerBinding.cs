/*
 * Exposes UILineDrawer to Lua. Register adds a static Draw function, the equality and string
 * metamethods shared with UnityObjectBinding, and readable and writable onFinished and lineMatList
 * properties. The property accessors take the component from stack slot 1 and the new value from
 * slot 2. Draw is static, so it takes all five of its arguments from the stack itself.
 */
using System;
using UnityEngine;
using LuaInterface;

// Lua bindings for UILineDrawer.
public class UILineDrawerBinding
{
	/// <summary>
	/// Each delegate is created on the first Register and kept referenced here, so native Lua never
	/// calls one that has been collected.
	/// </summary>
	static LuaCSFunction drawFunc;
	static LuaCSFunction opEqualsFunc;
	static LuaCSFunction toStringFunc;
	static LuaCSFunction onFinishedGetter;
	static LuaCSFunction onFinishedSetter;
	static LuaCSFunction lineMatListGetter;
	static LuaCSFunction lineMatListSetter;

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UILineDrawer), typeof(MonoBehaviour));
		L.RegFunction("Draw", drawFunc ?? (drawFunc = new LuaCSFunction(Draw)));
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.RegVar("onFinished", onFinishedGetter ?? (onFinishedGetter = new LuaCSFunction(get_onFinished)), onFinishedSetter ?? (onFinishedSetter = new LuaCSFunction(set_onFinished)));
		L.RegVar("lineMatList", lineMatListGetter ?? (lineMatListGetter = new LuaCSFunction(get_lineMatList)), lineMatListSetter ?? (lineMatListSetter = new LuaCSFunction(set_lineMatList)));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Draw(IntPtr L) {
		try {
			// Draw is static, so Lua calls it with a dot and five values: a GameObject, a Vector3
			// array, a number, a Color and an integer. Any other count raises a Lua error before
			// anything is drawn.
			ToLua.CheckArgsCount(L, 5);
			// The int cast truncates the last number toward zero, so 2.7 becomes 2. Whatever Draw
			// returns is pushed as the single result.
			ToLua.Push(L, UILineDrawer.Draw((GameObject)ToLua.CheckObject(L, 1, typeof(GameObject)), ToLua.CheckObjectArray<Vector3>(L, 2), (float)LuaDLL.luaL_checknumber(L, 3), (Color)ToLua.CheckObject(L, 4, typeof(Color)), (int)LuaDLL.luaL_checknumber(L, 5)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}


	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onFinished(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UILineDrawer obj = (UILineDrawer)o;
			ToLua.Push(L, obj.onFinished);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index onFinished on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onFinished(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UILineDrawer obj = (UILineDrawer)o;
			// The Lua function is wrapped as an OnFinished delegate and assigned, which replaces
			// any earlier handler instead of adding to it.
			obj.onFinished = (UILineDrawer.OnFinished)ToLua.CheckDelegate(typeof(UILineDrawer.OnFinished), L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index onFinished on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lineMatList(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UILineDrawer obj = (UILineDrawer)o;
			ToLua.Push(L, obj.lineMatList);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index lineMatList on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_lineMatList(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UILineDrawer obj = (UILineDrawer)o;
			// The Lua value is converted into a Material array and assigned in place of the
			// component's current list.
			obj.lineMatList = ToLua.CheckObjectArray<Material>(L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index lineMatList on a nil value");
		}
	}
}
