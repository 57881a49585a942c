/*
 * Registers AudioClip as a Lua class under UnityEngine.Object, with equality and tostring
 * metamethods and one read-only loadState property.
 */
using System;
using LuaInterface;

public class AudioClipBinding
{
	private static LuaCSFunction opEqualsFunc;
	private static LuaCSFunction toStringFunc;
	private static LuaCSFunction loadStateGetter;

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.AudioClip), typeof(UnityEngine.Object));
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.RegVar("loadState", loadStateGetter ?? (loadStateGetter = new LuaCSFunction(get_loadState)), null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_loadState(IntPtr L)
	{
		// o is declared outside the try so the catch can pass the resolved target, or null, to
		// toluaL_exception along with the nil-index message.
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.AudioClip obj = (UnityEngine.AudioClip)o;
			// loadState is an enum and is pushed as its integer value.
			LuaDLL.lua_pushinteger(L, (int)obj.loadState);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index loadState on a nil value");
		}
	}
}
