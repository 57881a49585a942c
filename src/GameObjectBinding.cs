/*
 * Exposes UnityEngine.GameObject to Lua as a class deriving from UnityEngine.Object. Register
 * fills its table with a constructor, four methods, two metamethods and four properties, each
 * backed by a static callback. Method callbacks validate the argument count and types with the
 * Check helpers. Property callbacks instead fetch the receiver with ToObject and a cast, and
 * report failures with a nil-index message. Every callback returns the number of values it pushed
 * onto the Lua stack.
 */
using System;
using LuaInterface;

public class GameObjectBinding
{
	/// <summary>
	/// Delegates are cached, so repeated Register calls reuse one instance per callback, and the
	/// static fields keep them reachable.
	/// </summary>
	private static LuaCSFunction newFunc;
	private static LuaCSFunction setActiveFunc;
	private static LuaCSFunction getComponentFunc;
	private static LuaCSFunction findFunc;
	private static LuaCSFunction findWithTagFunc;
	private static LuaCSFunction opEqualsFunc;
	private static LuaCSFunction toStringFunc;
	private static LuaCSFunction transformGetter;
	private static LuaCSFunction layerGetter;
	private static LuaCSFunction layerSetter;
	private static LuaCSFunction activeSelfGetter;
	private static LuaCSFunction activeInHierarchyGetter;

	public static void Register(LuaState L)
	{
		// Everything registered up to EndClass goes into the GameObject table, with
		// UnityEngine.Object as its base.
		L.BeginClass(typeof(UnityEngine.GameObject), typeof(UnityEngine.Object));
		L.RegFunction("New", newFunc ?? (newFunc = new LuaCSFunction(New)));
		L.RegFunction("SetActive", setActiveFunc ?? (setActiveFunc = new LuaCSFunction(SetActive)));
		L.RegFunction("GetComponent", getComponentFunc ?? (getComponentFunc = new LuaCSFunction(GetComponent)));
		L.RegFunction("Find", findFunc ?? (findFunc = new LuaCSFunction(Find)));
		L.RegFunction("FindWithTag", findWithTagFunc ?? (findWithTagFunc = new LuaCSFunction(FindWithTag)));
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		// Passing null as the setter makes transform, activeSelf and activeInHierarchy
		// getter-only. Only layer is registered with both accessors.
		L.RegVar("transform", transformGetter ?? (transformGetter = new LuaCSFunction(get_transform)), null);
		L.RegVar("layer", layerGetter ?? (layerGetter = new LuaCSFunction(get_layer)), layerSetter ?? (layerSetter = new LuaCSFunction(set_layer)));
		L.RegVar("activeSelf", activeSelfGetter ?? (activeSelfGetter = new LuaCSFunction(get_activeSelf)), null);
		L.RegVar("activeInHierarchy", activeInHierarchyGetter ?? (activeInHierarchyGetter = new LuaCSFunction(get_activeInHierarchy)), null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int New(IntPtr L)
	{
		try
		{
			// Zero arguments creates an unnamed GameObject and one string argument gives it that
			// name. Any other count reaches the throw below.
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				// GameObject is a sealed type, so PushSealed is used for every GameObject pushed
				// in this class.
				ToLua.PushSealed(L, new UnityEngine.GameObject());
				return 1;
			}
			else if (count == 1)
			{
				ToLua.PushSealed(L, new UnityEngine.GameObject(ToLua.CheckString(L, 1)));
				return 1;
			}

			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: UnityEngine.GameObject.New");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetActive(IntPtr L)
	{
		try
		{
			// Exactly two values are required: the receiver in slot 1 and a Lua boolean flag in
			// slot 2.
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject obj = (UnityEngine.GameObject)ToLua.CheckObject<UnityEngine.GameObject>(L, 1);
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetActive(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetComponent(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject obj = (UnityEngine.GameObject)ToLua.CheckObject<UnityEngine.GameObject>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			// The component is looked up by its type name. The result is pushed with the general
			// Push rather than PushSealed, because Component is a base class and the value's own
			// subclass applies.
			UnityEngine.Component r = obj.GetComponent(arg0);
			ToLua.Push(L, r);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Find(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			// Unity returns null when no active object has this name, and that null is pushed as
			// the result.
			UnityEngine.GameObject r = UnityEngine.GameObject.Find(arg0);
			ToLua.PushSealed(L, r);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FindWithTag(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			// Unity throws for a tag that is not defined. The catch below turns that into a Lua
			// error.
			UnityEngine.GameObject r = UnityEngine.GameObject.FindWithTag(arg0);
			ToLua.PushSealed(L, r);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_transform(IntPtr L)
	{
		// o is declared before the try so the catch can pass the receiver to toluaL_exception
		// together with the nil-index message. The receiver is null when slot 1 held nil.
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			// A receiver of any other type fails this cast, and the exception is reported through
			// the catch.
			UnityEngine.GameObject obj = (UnityEngine.GameObject)o;
			ToLua.Push(L, obj.transform);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index transform on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_layer(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.GameObject obj = (UnityEngine.GameObject)o;
			LuaDLL.lua_pushinteger(L, obj.layer);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index layer on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_layer(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.GameObject obj = (UnityEngine.GameObject)o;
			// The Lua number is truncated to int, so assigning 3.7 sets layer 3.
			obj.layer = (int)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index layer on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_activeSelf(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.GameObject obj = (UnityEngine.GameObject)o;
			// activeSelf is the object's own flag. get_activeInHierarchy below reports whether it
			// is active once its parents are taken into account.
			LuaDLL.lua_pushboolean(L, obj.activeSelf);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index activeSelf on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_activeInHierarchy(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.GameObject obj = (UnityEngine.GameObject)o;
			LuaDLL.lua_pushboolean(L, obj.activeInHierarchy);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index activeInHierarchy on a nil value");
		}
	}
}
