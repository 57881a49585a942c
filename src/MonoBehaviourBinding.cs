/*
 * Gives Lua access to MonoBehaviour's name-based Invoke and CancelInvoke, plus equality and string
 * conversion, with Behaviour named as the base class. Register must run before Lua uses them. Both
 * wrappers take the component from slot 1 and the method name from slot 2, and push no result.
 */
using System;
using LuaInterface;

public class MonoBehaviourBinding
{
	private static LuaCSFunction invokeFunc;
	private static LuaCSFunction cancelInvokeFunc;
	private static LuaCSFunction opEqualsFunc;
	private static LuaCSFunction toStringFunc;

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.MonoBehaviour), typeof(UnityEngine.Behaviour));
		L.RegFunction("Invoke", invokeFunc ?? (invokeFunc = new LuaCSFunction(Invoke)));
		L.RegFunction("CancelInvoke", cancelInvokeFunc ?? (cancelInvokeFunc = new LuaCSFunction(CancelInvoke)));
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Invoke(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			UnityEngine.MonoBehaviour obj = (UnityEngine.MonoBehaviour)ToLua.CheckObject<UnityEngine.MonoBehaviour>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			// The Lua number arrives as a double and is narrowed to float for the delay in
			// seconds, so 0.5 stays 0.5 but very precise values are rounded.
			float arg1 = (float)LuaDLL.luaL_checknumber(L, 3);
			obj.Invoke(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CancelInvoke(IntPtr L)
	{
		try
		{
			// Exactly two slots, the component and a method name; passing only the component fails
			// this check.
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.MonoBehaviour obj = (UnityEngine.MonoBehaviour)ToLua.CheckObject<UnityEngine.MonoBehaviour>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			obj.CancelInvoke(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
