using System;
using Framework;
using LuaInterface;

// Lua binding for Framework.ManagerAccessBehaviour, the base of the managers and views.
public class ManagerBaseBinding
{
	static LuaCSFunction opEqualsFunc;
	static LuaCSFunction toStringFunc;

	public static void RegisterManagerBase(LuaState L)
	{
		L.BeginClass(typeof(ManagerAccessBehaviour), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpEquals(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object o1 = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object o2 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			LuaDLL.lua_pushboolean(L, o1 == o2);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
