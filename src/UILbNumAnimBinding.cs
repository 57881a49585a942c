/*
 * Exposes UILbNumAnim to Lua as a class under MonoBehaviour. Register builds the class table once
 * for a Lua state, adding a Reset method, the shared equality and string metamethods, and readable
 * and writable targetNumber and duration properties. Each callback reads its arguments from the
 * Lua stack, forwards them to the component and returns how many values it pushed back. Any C#
 * exception is turned into a Lua error.
 */
using System;
using UnityEngine;
using LuaInterface;

// Lua bindings for UILbNumAnim.
public class UILbNumAnimBinding
{
	/// <summary>
	/// These static fields hold each delegate that Register creates, so a later registration reuses
	/// it and the garbage collector cannot reclaim a function that native Lua still points to.
	/// </summary>
	static LuaCSFunction resetFunc;
	static LuaCSFunction opEqualsFunc;
	static LuaCSFunction toStringFunc;
	static LuaCSFunction targetNumberGetter;
	static LuaCSFunction targetNumberSetter;
	static LuaCSFunction durationGetter;
	static LuaCSFunction durationSetter;

	public static void Register(LuaState L)
	{
		// Passing MonoBehaviour as the base lets Lua find members bound for MonoBehaviour and its
		// ancestors on this component.
		L.BeginClass(typeof(UILbNumAnim), typeof(MonoBehaviour));
		L.RegFunction("Reset", resetFunc ?? (resetFunc = new LuaCSFunction(Reset)));
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.RegVar("targetNumber", targetNumberGetter ?? (targetNumberGetter = new LuaCSFunction(get_targetNumber)), targetNumberSetter ?? (targetNumberSetter = new LuaCSFunction(set_targetNumber)));
		L.RegVar("duration", durationGetter ?? (durationGetter = new LuaCSFunction(get_duration)), durationSetter ?? (durationSetter = new LuaCSFunction(set_duration)));
		L.EndClass();
	}

	/// <summary>
	/// The attribute lets ahead-of-time compiled builds call this static method from native code.
	/// Exactly one stack value, the component, is allowed, so Lua must call it as anim:Reset().
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Reset(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			UILbNumAnim obj = (UILbNumAnim)ToLua.CheckObject<UILbNumAnim>(L, 1);
			obj.Reset();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The component is taken without a type check. If the Lua value is nil, obj is null and the
	/// access throws. o is declared outside the try so the catch can pass it along with the
	/// nil-index message.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_targetNumber(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UILbNumAnim obj = (UILbNumAnim)o;
			// targetNumber travels to Lua as a 64-bit integer, and set_targetNumber reads it back
			// the same way.
			LuaDLL.tolua_pushint64(L, obj.targetNumber);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index targetNumber on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_targetNumber(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UILbNumAnim obj = (UILbNumAnim)o;
			obj.targetNumber = LuaDLL.tolua_checkint64(L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index targetNumber on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_duration(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UILbNumAnim obj = (UILbNumAnim)o;
			LuaDLL.lua_pushnumber(L, obj.duration);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index duration on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_duration(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UILbNumAnim obj = (UILbNumAnim)o;
			// Lua numbers arrive as double and are narrowed to float, so a duration of 0.1 is
			// stored as about 0.100000001.
			obj.duration = (float)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index duration on a nil value");
		}
	}
}
