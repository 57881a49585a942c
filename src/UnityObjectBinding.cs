/*
 * Binds UnityEngine.Object, the root of the Unity chain in Lua, with plain object as its base. It
 * adds the instance ID, the static Destroy, DestroyImmediate, DontDestroyOnLoad and Instantiate, a
 * name property, and the __eq and __tostring metamethods. OpEquals is internal because the other
 * binding classes register it as their own __eq, so every Unity type compares the same way.
 * Destroy and Instantiate choose their overload from the number of stack values, while the other
 * functions require an exact count.
 */
using System;
using LuaInterface;

public class UnityObjectBinding
{
	/// <summary>
	/// Each delegate is created once and held here, so repeated Register calls reuse it and native
	/// Lua never holds a collected delegate.
	/// </summary>
	private static LuaCSFunction getInstanceIDFunc;
	private static LuaCSFunction destroyFunc;
	private static LuaCSFunction destroyImmediateFunc;
	private static LuaCSFunction dontDestroyOnLoadFunc;
	private static LuaCSFunction instantiateFunc;
	private static LuaCSFunction opEqualsFunc;
	private static LuaCSFunction toStringFunc;
	private static LuaCSFunction nameGetter;
	private static LuaCSFunction nameSetter;

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Object), typeof(object));
		L.RegFunction("GetInstanceID", getInstanceIDFunc ?? (getInstanceIDFunc = new LuaCSFunction(GetInstanceID)));
		L.RegFunction("Destroy", destroyFunc ?? (destroyFunc = new LuaCSFunction(Destroy)));
		L.RegFunction("DestroyImmediate", destroyImmediateFunc ?? (destroyImmediateFunc = new LuaCSFunction(DestroyImmediate)));
		L.RegFunction("DontDestroyOnLoad", dontDestroyOnLoadFunc ?? (dontDestroyOnLoadFunc = new LuaCSFunction(DontDestroyOnLoad)));
		L.RegFunction("Instantiate", instantiateFunc ?? (instantiateFunc = new LuaCSFunction(Instantiate)));
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.RegVar("name", nameGetter ?? (nameGetter = new LuaCSFunction(get_name)), nameSetter ?? (nameSetter = new LuaCSFunction(set_name)));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetInstanceID(IntPtr L)
	{
		try
		{
			// The object is called as obj:GetInstanceID(), so the only stack value is the object
			// itself. The ID goes back as a Lua integer.
			ToLua.CheckArgsCount(L, 1);
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.CheckObject<UnityEngine.Object>(L, 1);
			int r = obj.GetInstanceID();
			LuaDLL.lua_pushinteger(L, r);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Destroy(IntPtr L)
	{
		try
		{
			// The argument count picks the Unity overload. Destroy(go) destroys go at the end of
			// the frame, and Destroy(go, 2.5) waits 2.5 seconds first. Any other count, including
			// zero, falls through to the error below.
			int count = LuaDLL.lua_gettop(L);

			if (count == 1)
			{
				UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.CheckObject(L, 1, typeof(UnityEngine.Object));
				UnityEngine.Object.Destroy(arg0);
				return 0;
			}
			else if (count == 2)
			{
				UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.CheckObject(L, 1, typeof(UnityEngine.Object));
				float arg1 = (float)LuaDLL.luaL_checknumber(L, 2);
				UnityEngine.Object.Destroy(arg0, arg1);
				return 0;
			}

			return LuaDLL.luaL_throw(L, "invalid arguments to method: UnityEngine.Object.Destroy");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DestroyImmediate(IntPtr L)
	{
		try
		{
			// Exactly one argument is allowed, and the object is removed at once rather than at
			// the end of the frame as Destroy does.
			ToLua.CheckArgsCount(L, 1);
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.CheckObject(L, 1, typeof(UnityEngine.Object));
			UnityEngine.Object.DestroyImmediate(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DontDestroyOnLoad(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.CheckObject(L, 1, typeof(UnityEngine.Object));
			UnityEngine.Object.DontDestroyOnLoad(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Instantiate(IntPtr L)
	{
		try
		{
			// With one argument the original is cloned as it is. With two, the clone is placed
			// under the given Transform. The result is pushed with its runtime type, so cloning a
			// GameObject hands Lua a GameObject.
			int count = LuaDLL.lua_gettop(L);

			if (count == 1)
			{
				UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.CheckObject(L, 1, typeof(UnityEngine.Object));
				UnityEngine.Object r = UnityEngine.Object.Instantiate(arg0);
				ToLua.Push(L, r);
				return 1;
			}
			else if (count == 2)
			{
				UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.CheckObject(L, 1, typeof(UnityEngine.Object));
				UnityEngine.Transform arg1 = (UnityEngine.Transform)ToLua.CheckObject(L, 2, typeof(UnityEngine.Transform));
				UnityEngine.Object r = UnityEngine.Object.Instantiate(arg0, arg1);
				ToLua.Push(L, r);
				return 1;
			}

			return LuaDLL.luaL_throw(L, "invalid arguments to method: UnityEngine.Object.Instantiate");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_name(IntPtr L)
	{
		// o stays outside the try so the catch can pass it on. If the Lua value is nil, obj is
		// null, reading name throws, and the error names a nil index.
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Object obj = (UnityEngine.Object)o;
			LuaDLL.lua_pushstring(L, obj.name);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index name on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_name(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Object obj = (UnityEngine.Object)o;
			obj.name = ToLua.CheckString(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index name on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	internal static int OpEquals(IntPtr L)
	{
		try
		{
			// Lua calls __eq with exactly two operands. ToObject does no type check, so a
			// non-Unity operand makes the cast throw, which turns into a Lua error.
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// The comparison uses Unity's overloaded ==, not plain reference identity, so a
			// destroyed object also counts as equal to null.
			LuaDLL.lua_pushboolean(L, obj == arg0);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
