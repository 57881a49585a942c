/*
 * Exposes UICustomAnimator's Play and Reset methods and its effect GameObject field to Lua. The
 * method callbacks require a fixed argument count and check the receiver type with CheckObject.
 * The effect accessors read the receiver with ToObject and a cast, and they report failures with a
 * message that names the field.
 */
using System;
using UnityEngine;
using LuaInterface;

// Lua bindings for UICustomAnimator.
public class UICustomAnimatorBinding
{
	static LuaCSFunction playFunc;
	static LuaCSFunction resetFunc;
	static LuaCSFunction opEqualsFunc;
	static LuaCSFunction toStringFunc;
	static LuaCSFunction effectGetter;
	static LuaCSFunction effectSetter;

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UICustomAnimator), typeof(MonoBehaviour));
		L.RegFunction("Play", playFunc ?? (playFunc = new LuaCSFunction(Play)));
		L.RegFunction("Reset", resetFunc ?? (resetFunc = new LuaCSFunction(Reset)));
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.RegVar("effect", effectGetter ?? (effectGetter = new LuaCSFunction(get_effect)), effectSetter ?? (effectSetter = new LuaCSFunction(set_effect)));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Play(IntPtr L) {
		try {
			// Play takes exactly two values: the receiver and one string from slot 2, which
			// CheckString validates.
			ToLua.CheckArgsCount(L, 2);
			UICustomAnimator obj = (UICustomAnimator)ToLua.CheckObject<UICustomAnimator>(L, 1);
			obj.Play(ToLua.CheckString(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Reset(IntPtr L) {
		try {
			// Reset accepts only the receiver.
			ToLua.CheckArgsCount(L, 1);
			UICustomAnimator obj = (UICustomAnimator)ToLua.CheckObject<UICustomAnimator>(L, 1);
			obj.Reset();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}


	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_effect(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UICustomAnimator obj = (UICustomAnimator)o;
			// The GameObject is pushed with ToLua.PushSealed rather than Push.
			ToLua.PushSealed(L, obj.effect);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index effect on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_effect(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UICustomAnimator obj = (UICustomAnimator)o;
			// The value in slot 2 must pass CheckObject for GameObject before the field is
			// replaced.
			obj.effect = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index effect on a nil value");
		}
	}
}
