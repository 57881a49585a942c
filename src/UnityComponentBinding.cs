/*
 * Gives Lua read-only transform and gameObject properties on every UnityEngine.Component. The
 * class is registered under UnityEngine.Object, so name, Destroy and the other members bound for
 * Object are reachable through any component.
 */
using System;
using LuaInterface;

public class UnityComponentBinding
{
	private static LuaCSFunction opEqualsFunc;
	private static LuaCSFunction toStringFunc;
	private static LuaCSFunction transformGetter;
	private static LuaCSFunction gameObjectGetter;

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Component), typeof(UnityEngine.Object));
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		// Null is passed as the setter, so Lua can read these two properties but has no way to
		// assign them.
		L.RegVar("transform", transformGetter ?? (transformGetter = new LuaCSFunction(get_transform)), null);
		L.RegVar("gameObject", gameObjectGetter ?? (gameObjectGetter = new LuaCSFunction(get_gameObject)), null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_transform(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Component obj = (UnityEngine.Component)o;
			// Push picks the metatable from the object's runtime type, so a RectTransform reaches
			// Lua with its own members.
			ToLua.Push(L, obj.transform);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index transform on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_gameObject(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Component obj = (UnityEngine.Component)o;
			// GameObject is a sealed type, so PushSealed can skip looking up the runtime type.
			ToLua.PushSealed(L, obj.gameObject);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index gameObject on a nil value");
		}
	}
}
