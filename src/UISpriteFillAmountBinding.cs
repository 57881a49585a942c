/*
 * Exposes UISpriteFillAmount to Lua with one method, StartFillAmountAnim, plus the shared equality
 * and string metamethods.
 */
using System;
using UnityEngine;
using LuaInterface;

// Lua bindings for UISpriteFillAmount.
public class UISpriteFillAmountBinding
{
	static LuaCSFunction startFillAmountAnimFunc;
	static LuaCSFunction opEqualsFunc;
	static LuaCSFunction toStringFunc;

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UISpriteFillAmount), typeof(MonoBehaviour));
		L.RegFunction("StartFillAmountAnim", startFillAmountAnimFunc ?? (startFillAmountAnimFunc = new LuaCSFunction(StartFillAmountAnim)));
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartFillAmountAnim(IntPtr L) {
		try {
			// Three stack values are required: the component as self and two numbers. Lua
			// therefore writes sprite:StartFillAmountAnim(a, b), and each number is narrowed from
			// double to float before the call.
			ToLua.CheckArgsCount(L, 3);
			UISpriteFillAmount obj = (UISpriteFillAmount)ToLua.CheckObject<UISpriteFillAmount>(L, 1);
			obj.StartFillAmountAnim((float)LuaDLL.luaL_checknumber(L, 2), (float)LuaDLL.luaL_checknumber(L, 3));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

}
