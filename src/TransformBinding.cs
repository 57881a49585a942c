/*
 * Exposes part of UnityEngine.Transform to Lua through the LuaInterface (tolua) runtime. Register
 * runs once per LuaState and, between BeginClass and EndClass, binds each Lua-visible method or
 * property name to a private static callback. Every callback works the same way: it reads the
 * receiver from Lua stack slot 1 and any arguments from slot 2 onward, calls the Transform member,
 * pushes any result and returns how many values it pushed. Exceptions never leave a callback,
 * because each catch passes them to LuaDLL.toluaL_exception and returns its result. The cached
 * delegate fields are the only shared state.
 */
using System;
using LuaInterface;

public class TransformBinding
{
	/// <summary>
	/// Each field caches the delegate for one callback. Register fills it on first use through ??,
	/// so a later Register call, for example on a second LuaState, reuses the same instance, and
	/// the static field keeps that delegate referenced after it is handed to native code.
	/// </summary>
	private static LuaCSFunction setParentFunc;
	private static LuaCSFunction findFunc;
	private static LuaCSFunction getChildFunc;
	private static LuaCSFunction getSiblingIndexFunc;
	private static LuaCSFunction setSiblingIndexFunc;
	private static LuaCSFunction transformPointFunc;
	private static LuaCSFunction inverseTransformPointFunc;
	private static LuaCSFunction opEqualsFunc;
	private static LuaCSFunction toStringFunc;
	private static LuaCSFunction localPositionGetter;
	private static LuaCSFunction localPositionSetter;
	private static LuaCSFunction positionGetter;
	private static LuaCSFunction positionSetter;
	private static LuaCSFunction localEulerAnglesGetter;
	private static LuaCSFunction localEulerAnglesSetter;
	private static LuaCSFunction eulerAnglesGetter;
	private static LuaCSFunction eulerAnglesSetter;
	private static LuaCSFunction localScaleGetter;
	private static LuaCSFunction localScaleSetter;
	private static LuaCSFunction lossyScaleGetter;
	private static LuaCSFunction parentGetter;
	private static LuaCSFunction parentSetter;
	private static LuaCSFunction childCountGetter;

	/// <summary>
	/// Must run on a live LuaState before Lua code uses Transform members. Only entries made
	/// between BeginClass and EndClass belong to the class, so new bindings go in that span.
	/// RegFunction entries are called as methods with the receiver in slot 1 (obj:Find(name)).
	/// RegVar pairs a getter with a setter for property syntax.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnityEngine.Transform), typeof(UnityEngine.Component));
		L.RegFunction("SetParent", setParentFunc ?? (setParentFunc = new LuaCSFunction(SetParent)));
		L.RegFunction("Find", findFunc ?? (findFunc = new LuaCSFunction(Find)));
		L.RegFunction("GetChild", getChildFunc ?? (getChildFunc = new LuaCSFunction(GetChild)));
		L.RegFunction("GetSiblingIndex", getSiblingIndexFunc ?? (getSiblingIndexFunc = new LuaCSFunction(GetSiblingIndex)));
		L.RegFunction("SetSiblingIndex", setSiblingIndexFunc ?? (setSiblingIndexFunc = new LuaCSFunction(SetSiblingIndex)));
		L.RegFunction("TransformPoint", transformPointFunc ?? (transformPointFunc = new LuaCSFunction(TransformPoint)));
		L.RegFunction("InverseTransformPoint", inverseTransformPointFunc ?? (inverseTransformPointFunc = new LuaCSFunction(InverseTransformPoint)));
		// The two metamethods reuse shared implementations: Lua == between two Transforms goes to
		// UnityObjectBinding.OpEquals, and tostring() goes to ToLua.op_ToString.
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.RegVar("localPosition", localPositionGetter ?? (localPositionGetter = new LuaCSFunction(get_localPosition)), localPositionSetter ?? (localPositionSetter = new LuaCSFunction(set_localPosition)));
		L.RegVar("position", positionGetter ?? (positionGetter = new LuaCSFunction(get_position)), positionSetter ?? (positionSetter = new LuaCSFunction(set_position)));
		L.RegVar("localEulerAngles", localEulerAnglesGetter ?? (localEulerAnglesGetter = new LuaCSFunction(get_localEulerAngles)), localEulerAnglesSetter ?? (localEulerAnglesSetter = new LuaCSFunction(set_localEulerAngles)));
		L.RegVar("eulerAngles", eulerAnglesGetter ?? (eulerAnglesGetter = new LuaCSFunction(get_eulerAngles)), eulerAnglesSetter ?? (eulerAnglesSetter = new LuaCSFunction(set_eulerAngles)));
		L.RegVar("localScale", localScaleGetter ?? (localScaleGetter = new LuaCSFunction(get_localScale)), localScaleSetter ?? (localScaleSetter = new LuaCSFunction(set_localScale)));
		// lossyScale and childCount get a null setter, so Lua can read them but they have no
		// assignment callback.
		L.RegVar("lossyScale", lossyScaleGetter ?? (lossyScaleGetter = new LuaCSFunction(get_lossyScale)), null);
		L.RegVar("parent", parentGetter ?? (parentGetter = new LuaCSFunction(get_parent)), parentSetter ?? (parentSetter = new LuaCSFunction(set_parent)));
		L.RegVar("childCount", childCountGetter ?? (childCountGetter = new LuaCSFunction(get_childCount)), null);
		L.EndClass();
	}

	/// <summary>
	/// Serves both SetParent overloads by counting the Lua arguments, with the receiver included: 2
	/// means obj:SetParent(p) and 3 means obj:SetParent(p, flag). MonoPInvokeCallback marks the
	/// method as a native callback target, which ahead-of-time compiled runtimes need before they
	/// can call a static C# method from native code.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetParent(IntPtr L)
	{
		try
		{
			// lua_gettop returns the number of values on the stack, which here is the argument
			// count including self.
			int count = LuaDLL.lua_gettop(L);

			if (count == 2)
			{
				UnityEngine.Transform obj = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 1);
				UnityEngine.Transform arg0 = (UnityEngine.Transform)ToLua.CheckObject(L, 2, typeof(UnityEngine.Transform));
				obj.SetParent(arg0);
				return 0;
			}
			else if (count == 3)
			{
				UnityEngine.Transform obj = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 1);
				UnityEngine.Transform arg0 = (UnityEngine.Transform)ToLua.CheckObject(L, 2, typeof(UnityEngine.Transform));
				// The boolean is passed on as Unity's worldPositionStays flag. The two-argument
				// branch leaves Unity's default in place.
				bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
				obj.SetParent(arg0, arg1);
				return 0;
			}

			// Any other count falls through to this Lua error, which names the method. Examples
			// are 1 (no parent given) and 4.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: UnityEngine.Transform.SetParent");
		}
		catch (Exception e)
		{
			// Failures from the argument checks or from Unity itself end up here and are reported
			// to Lua instead of being propagated.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Find(IntPtr L)
	{
		try
		{
			// CheckArgsCount demands exactly two values: the receiver and the path string.
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Transform obj = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			// Unity returns null when no descendant matches the path, so Lua gets whatever
			// ToLua.Push makes of null rather than an error.
			UnityEngine.Transform r = obj.Find(arg0);
			ToLua.Push(L, r);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetChild(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Transform obj = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 1);
			// Lua numbers are doubles, and the cast truncates toward zero. GetChild(1.9) therefore
			// asks for child 1, and -0.5 becomes 0.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			// An index outside 0..childCount-1 makes Unity throw, and the catch turns that into a
			// Lua error.
			UnityEngine.Transform r = obj.GetChild(arg0);
			ToLua.Push(L, r);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetSiblingIndex(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UnityEngine.Transform obj = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 1);
			int r = obj.GetSiblingIndex();
			// The sibling index is pushed as a Lua integer, while the vector results go through
			// ToLua.Push.
			LuaDLL.lua_pushinteger(L, r);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetSiblingIndex(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Transform obj = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 1);
			// Uses the same truncating conversion as GetChild: 2.7 becomes sibling index 2.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.SetSiblingIndex(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int TransformPoint(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Transform obj = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 1);
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			// TransformPoint maps a point from this Transform's local space to world space, and
			// the resulting Vector3 is pushed back as the single result.
			UnityEngine.Vector3 r = obj.TransformPoint(arg0);
			ToLua.Push(L, r);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InverseTransformPoint(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Transform obj = (UnityEngine.Transform)ToLua.CheckObject<UnityEngine.Transform>(L, 1);
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			// This is the reverse mapping, from world space into this Transform's local space.
			UnityEngine.Vector3 r = obj.InverseTransformPoint(arg0);
			ToLua.Push(L, r);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Property getters share this shape. o is declared outside the try so the catch can pass the
	/// receiver, or null if reading it failed, to toluaL_exception along with a message naming the
	/// property. Slot 1 holds the receiver, and no argument count is checked.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_localPosition(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			// A receiver of the wrong type fails this cast with InvalidCastException, and a null o
			// throws on the member access below. Both cases land in the catch.
			UnityEngine.Transform obj = (UnityEngine.Transform)o;
			// Vector3 is a struct, so the getter hands Lua a copy of the current value. Changing
			// that copy in Lua does not move the Transform until it is assigned back through the
			// setter.
			ToLua.Push(L, obj.localPosition);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index localPosition on a nil value");
		}
	}

	/// <summary>
	/// Setters read the new value from slot 2 and assign it whole. To change one component from
	/// Lua, read the vector, change it and assign it back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_localPosition(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Transform obj = (UnityEngine.Transform)o;
			obj.localPosition = ToLua.ToVector3(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index localPosition on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_position(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Transform obj = (UnityEngine.Transform)o;
			// position is in world space, while localPosition above is relative to the parent.
			ToLua.Push(L, obj.position);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index position on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_position(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Transform obj = (UnityEngine.Transform)o;
			obj.position = ToLua.ToVector3(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index position on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_localEulerAngles(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Transform obj = (UnityEngine.Transform)o;
			ToLua.Push(L, obj.localEulerAngles);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index localEulerAngles on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_localEulerAngles(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Transform obj = (UnityEngine.Transform)o;
			// Euler angles are in degrees, and Unity stores them as a rotation. Reading them back
			// can give a different but equivalent triple, for example 270 after setting -90.
			obj.localEulerAngles = ToLua.ToVector3(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index localEulerAngles on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_eulerAngles(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Transform obj = (UnityEngine.Transform)o;
			ToLua.Push(L, obj.eulerAngles);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eulerAngles on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_eulerAngles(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Transform obj = (UnityEngine.Transform)o;
			obj.eulerAngles = ToLua.ToVector3(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index eulerAngles on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_localScale(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Transform obj = (UnityEngine.Transform)o;
			// localScale is relative to the parent. lossyScale below is the world-space scale
			// Unity derives, and it is exposed read-only.
			ToLua.Push(L, obj.localScale);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index localScale on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_localScale(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Transform obj = (UnityEngine.Transform)o;
			obj.localScale = ToLua.ToVector3(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index localScale on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_lossyScale(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Transform obj = (UnityEngine.Transform)o;
			// lossyScale is only read here, because its RegVar entry has no setter.
			ToLua.Push(L, obj.lossyScale);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index lossyScale on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_parent(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Transform obj = (UnityEngine.Transform)o;
			// A root Transform has a null parent, and that null is pushed unchanged.
			ToLua.Push(L, obj.parent);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index parent on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_parent(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Transform obj = (UnityEngine.Transform)o;
			// Assigning parent goes through Unity's parent setter, which takes no
			// worldPositionStays choice. The three-argument SetParent above is the way to pass
			// that flag.
			obj.parent = (UnityEngine.Transform)ToLua.CheckObject(L, 2, typeof(UnityEngine.Transform));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index parent on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_childCount(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UnityEngine.Transform obj = (UnityEngine.Transform)o;
			// childCount is pushed as a Lua integer. Valid GetChild indices run from 0 to this
			// value minus 1, so with a count of 0 every GetChild call fails.
			LuaDLL.lua_pushinteger(L, obj.childCount);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index childCount on a nil value");
		}
	}
}
