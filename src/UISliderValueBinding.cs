/*
 * Exposes the UISliderValue component to Lua in the same way as the range slider binding. It
 * registers range and value methods, attaching and clearing a Lua callback, equality, string
 * conversion, and three object fields. Each method callback checks the argument count, fetches the
 * component at stack index 1 and forwards the call. Field accessors skip the type check and
 * instead report a nil receiver through the exception handler. Errors always become Lua errors
 * through the shared exception helper.
 */
using System;
using LuaInterface;

public class UISliderValueBinding
{
	/// <summary>
	/// These fields hold delegates that are built once, so registration never makes duplicates and
	/// the pointers handed to Lua stay alive.
	/// </summary>
	private static LuaCSFunction setLuaFunCallFunc;
	private static LuaCSFunction clearLuaFunFunc;
	private static LuaCSFunction setRangeFunc;
	private static LuaCSFunction setValueFunc;
	private static LuaCSFunction getValueFunc;
	private static LuaCSFunction onValueChangedFunc;
	private static LuaCSFunction opEqualsFunc;
	private static LuaCSFunction toStringFunc;
	private static LuaCSFunction lbValueGetter;
	private static LuaCSFunction lbValueSetter;
	private static LuaCSFunction goValueGetter;
	private static LuaCSFunction goValueSetter;
	private static LuaCSFunction goMaxGetter;
	private static LuaCSFunction goMaxSetter;

	/// <summary>
	/// Calls must stay between BeginClass and EndClass. Every name given to RegFunction or RegVar
	/// becomes the member name that Lua scripts use.
	/// </summary>
	public static void RegisterSliderValue(LuaState L)
	{
		L.BeginClass(typeof(UISliderValue), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("SetLuaFunCall", setLuaFunCallFunc ?? (setLuaFunCallFunc = new LuaCSFunction(SetLuaFunCall)));
		L.RegFunction("ClearLuaFun", clearLuaFunFunc ?? (clearLuaFunFunc = new LuaCSFunction(ClearLuaFun)));
		L.RegFunction("SetRange", setRangeFunc ?? (setRangeFunc = new LuaCSFunction(SetRange)));
		L.RegFunction("SetValue", setValueFunc ?? (setValueFunc = new LuaCSFunction(SetValue)));
		L.RegFunction("GetValue", getValueFunc ?? (getValueFunc = new LuaCSFunction(GetValue)));
		L.RegFunction("OnValueChanged", onValueChangedFunc ?? (onValueChangedFunc = new LuaCSFunction(OnValueChanged)));
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.RegVar("lbValue", lbValueGetter ?? (lbValueGetter = new LuaCSFunction(GetLbValue)), lbValueSetter ?? (lbValueSetter = new LuaCSFunction(SetLbValue)));
		L.RegVar("goValue", goValueGetter ?? (goValueGetter = new LuaCSFunction(GetGoValue)), goValueSetter ?? (goValueSetter = new LuaCSFunction(SetGoValue)));
		L.RegVar("goMax", goMaxGetter ?? (goMaxGetter = new LuaCSFunction(GetGoMax)), goMaxSetter ?? (goMaxSetter = new LuaCSFunction(SetGoMax)));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetLuaFunCall(IntPtr L)
	{
		try
		{
			// Two arguments means the component plus the callback, so Lua calls it as
			// slider:SetLuaFunCall(f).
			ToLua.CheckArgsCount(L, 2);
			UISliderValue uISliderValue = (UISliderValue)ToLua.CheckObject<UISliderValue>(L, 1);
			// CheckLuaFunction raises a Lua error if argument 2 is not a function.
			LuaFunction function = ToLua.CheckLuaFunction(L, 2);
			uISliderValue.SetLuaFunCall(function);
			return 0;
		}
		catch (Exception e)
		{
			// Turns the exception into a Lua error.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearLuaFun(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UISliderValue uISliderValue = (UISliderValue)ToLua.CheckObject<UISliderValue>(L, 1);
			uISliderValue.ClearLuaFun();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetRange(IntPtr L)
	{
		try
		{
			// Five arguments: the component, then min, max and current as 64-bit integers, then a
			// numeric base.
			ToLua.CheckArgsCount(L, 5);
			UISliderValue uISliderValue = (UISliderValue)ToLua.CheckObject<UISliderValue>(L, 1);
			long iMin = LuaDLL.tolua_checkint64(L, 2);
			long iMax = LuaDLL.tolua_checkint64(L, 3);
			long iCur = LuaDLL.tolua_checkint64(L, 4);
			// luaL_checknumber yields a double, and the cast truncates toward zero, so a base of
			// 2.9 from Lua arrives as 2 and -1.5 arrives as -1.
			int iBase = (int)LuaDLL.luaL_checknumber(L, 5);
			uISliderValue.SetRange(iMin, iMax, iCur, iBase);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetValue(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UISliderValue uISliderValue = (UISliderValue)ToLua.CheckObject<UISliderValue>(L, 1);
			long iCur = LuaDLL.tolua_checkint64(L, 2);
			// Only the current value changes here, and it is passed on as a 64-bit integer.
			uISliderValue.SetValue(iCur);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetValue(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UISliderValue uISliderValue = (UISliderValue)ToLua.CheckObject<UISliderValue>(L, 1);
			// The result is pushed as an int64 so large values are not rounded the way a double
			// would round them.
			long value = uISliderValue.GetValue();
			LuaDLL.tolua_pushint64(L, value);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnValueChanged(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UISliderValue uISliderValue = (UISliderValue)ToLua.CheckObject<UISliderValue>(L, 1);
			uISliderValue.OnValueChanged();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OpEquals(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// Both operands are read without a type check, and the comparison uses Unity's object
			// equality, under which a destroyed component equals nil.
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			bool value = obj == arg0;
			LuaDLL.lua_pushboolean(L, value);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetLbValue(IntPtr L)
	{
		// Kept outside the try so the catch can include the receiver when it builds the nil-index
		// error message.
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UISliderValue uISliderValue = (UISliderValue)obj;
			UILabel lbValue = uISliderValue.lbValue;
			ToLua.Push(L, lbValue);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index lbValue on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetGoValue(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UISliderValue uISliderValue = (UISliderValue)obj;
			UnityEngine.GameObject o = uISliderValue.goValue;
			// PushSealed uses the static GameObject type directly, which is possible because
			// GameObject is sealed.
			ToLua.PushSealed(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index goValue on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetGoMax(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UISliderValue uISliderValue = (UISliderValue)obj;
			UnityEngine.GameObject o = uISliderValue.goMax;
			ToLua.PushSealed(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index goMax on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetLbValue(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UISliderValue uISliderValue = (UISliderValue)obj;
			// Argument 2 must be a UILabel, or a Lua argument error is raised.
			UILabel lbValue = (UILabel)ToLua.CheckObject<UILabel>(L, 2);
			uISliderValue.lbValue = lbValue;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index lbValue on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetGoValue(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UISliderValue uISliderValue = (UISliderValue)obj;
			// Checks argument 2 against GameObject before assigning it.
			UnityEngine.GameObject goValue = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			uISliderValue.goValue = goValue;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index goValue on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetGoMax(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UISliderValue uISliderValue = (UISliderValue)obj;
			// Same check as SetGoValue, but the result is stored in the goMax field.
			UnityEngine.GameObject goMax = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			uISliderValue.goMax = goMax;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index goMax on a nil value");
		}
	}
}
