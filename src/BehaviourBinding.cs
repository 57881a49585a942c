/*
 * Registers Behaviour as a Lua class under Component, exposing enabled as a read-write property.
 * Both accessors take the target from stack index 1. If that target is missing or of the wrong
 * type, the exception is reported together with a nil-index message.
 */
using System;
using LuaInterface;

public class BehaviourBinding
{
	private static LuaCSFunction opEqualsFunc;
	private static LuaCSFunction toStringFunc;
	private static LuaCSFunction enabledGetter;
	private static LuaCSFunction enabledSetter;

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Behaviour), typeof(UnityEngine.Component));
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.RegVar("enabled", enabledGetter ?? (enabledGetter = new LuaCSFunction(get_enabled)), enabledSetter ?? (enabledSetter = new LuaCSFunction(set_enabled)));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_enabled(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			// ToObject does no type check, so a target that is not a Behaviour fails here as an
			// invalid cast, and the catch turns that into a Lua error.
			UnityEngine.Behaviour obj = (UnityEngine.Behaviour)o;
			LuaDLL.lua_pushboolean(L, obj.enabled);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index enabled on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_enabled(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Behaviour obj = (UnityEngine.Behaviour)o;
			// The new state is read from index 2 with luaL_checkboolean, which raises a Lua error
			// when that value is not a boolean.
			obj.enabled = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index enabled on a nil value");
		}
	}
}
