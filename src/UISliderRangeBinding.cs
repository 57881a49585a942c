/*
 * Exposes the UISliderRange component to Lua through the ToLua binding layer. RegisterSliderRange
 * builds a Lua class table for the type, with MonoBehaviour as its base. It maps three instance
 * methods, equality and string conversion, plus five fields that each get a getter and a setter.
 * Every callback reads its arguments from the Lua stack and forwards them to the component. It
 * returns how many values it pushed back, and turns any C# exception into a Lua error rather than
 * letting it cross into native code.
 */
using System;
using LuaInterface;

public class UISliderRangeBinding
{
	/// <summary>
	/// Each delegate is created once and kept in a static field, so it stays reachable for as long
	/// as native Lua holds its function pointer, and calling the registration again reuses the same
	/// instance.
	/// </summary>
	private static LuaCSFunction setRangeFunc;
	private static LuaCSFunction onValueChangedFunc;
	private static LuaCSFunction getValueFunc;
	private static LuaCSFunction opEqualsFunc;
	private static LuaCSFunction toStringFunc;
	private static LuaCSFunction lbValueGetter;
	private static LuaCSFunction lbValueSetter;
	private static LuaCSFunction goMaxGetter;
	private static LuaCSFunction goMaxSetter;
	private static LuaCSFunction transChipsGetter;
	private static LuaCSFunction transChipsSetter;
	private static LuaCSFunction frameNameGetter;
	private static LuaCSFunction frameNameSetter;
	private static LuaCSFunction bPlayingMaxAnimaGetter;
	private static LuaCSFunction bPlayingMaxAnimaSetter;

	/// <summary>
	/// BeginClass and EndClass must bracket every RegFunction and RegVar call. Naming MonoBehaviour
	/// as the base lets Lua look up inherited members through the base class table.
	/// </summary>
	public static void RegisterSliderRange(LuaState L)
	{
		L.BeginClass(typeof(UISliderRange), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("SetRange", setRangeFunc ?? (setRangeFunc = new LuaCSFunction(SetRange)));
		L.RegFunction("OnValueChanged", onValueChangedFunc ?? (onValueChangedFunc = new LuaCSFunction(OnValueChanged)));
		L.RegFunction("GetValue", getValueFunc ?? (getValueFunc = new LuaCSFunction(GetValue)));
		// Binds Lua's equality metamethod so that two Lua references to the same component compare
		// equal.
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		// RegVar turns the getter and setter pair into a Lua field, so reading slider.lbValue
		// calls GetLbValue and assigning it calls SetLbValue.
		L.RegVar("lbValue", lbValueGetter ?? (lbValueGetter = new LuaCSFunction(GetLbValue)), lbValueSetter ?? (lbValueSetter = new LuaCSFunction(SetLbValue)));
		L.RegVar("goMax", goMaxGetter ?? (goMaxGetter = new LuaCSFunction(GetGoMax)), goMaxSetter ?? (goMaxSetter = new LuaCSFunction(SetGoMax)));
		L.RegVar("transChips", transChipsGetter ?? (transChipsGetter = new LuaCSFunction(GetTransChips)), transChipsSetter ?? (transChipsSetter = new LuaCSFunction(SetTransChips)));
		L.RegVar("frameName", frameNameGetter ?? (frameNameGetter = new LuaCSFunction(GetFrameName)), frameNameSetter ?? (frameNameSetter = new LuaCSFunction(SetFrameName)));
		L.RegVar("bPlayingMaxAnima", bPlayingMaxAnimaGetter ?? (bPlayingMaxAnimaGetter = new LuaCSFunction(GetBPlayingMaxAnima)), bPlayingMaxAnimaSetter ?? (bPlayingMaxAnimaSetter = new LuaCSFunction(SetBPlayingMaxAnima)));
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback marks the static method as a native callback target, which ahead-of-time
	/// compiled Unity builds need in order to call it from the Lua runtime.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetRange(IntPtr L)
	{
		try
		{
			// The count includes the component itself at index 1, so Lua must pass it plus min,
			// max, current and a callback, which is what calling slider:SetRange(a, b, c, f) does.
			ToLua.CheckArgsCount(L, 5);
			UISliderRange uISliderRange = (UISliderRange)ToLua.CheckObject<UISliderRange>(L, 1);
			long iMin = LuaDLL.tolua_checkint64(L, 2);
			long iMax = LuaDLL.tolua_checkint64(L, 3);
			long iCur = LuaDLL.tolua_checkint64(L, 4);
			// The LuaFunction reference is handed to the component, and what happens to it
			// afterwards is decided there.
			LuaFunction function = ToLua.CheckLuaFunction(L, 5);
			uISliderRange.SetRange(iMin, iMax, iCur, function);
			// The return value is the number of results left on the Lua stack, and SetRange leaves
			// none.
			return 0;
		}
		catch (Exception e)
		{
			// Converts the exception into a Lua error and returns what that call returns.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnValueChanged(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UISliderRange uISliderRange = (UISliderRange)ToLua.CheckObject<UISliderRange>(L, 1);
			uISliderRange.OnValueChanged();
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
			UISliderRange uISliderRange = (UISliderRange)ToLua.CheckObject<UISliderRange>(L, 1);
			long value = uISliderRange.GetValue();
			// The long is pushed as a 64-bit integer so large values keep full precision in Lua.
			LuaDLL.tolua_pushint64(L, value);
			return 1;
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
			// ToObject does no type check, so a non-Unity argument fails the cast and is reported
			// as a Lua error. UnityEngine.Object's == operator also treats a destroyed object as
			// equal to null.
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
		// obj is declared outside the try so the catch can pass it to the error helper, which can
		// then tell a nil receiver apart from other failures.
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			// A nil receiver casts to null without error. The member access on the next line then
			// throws, and the catch reports it with the nil-index message.
			UISliderRange uISliderRange = (UISliderRange)obj;
			UILabel lbValue = uISliderRange.lbValue;
			ToLua.Push(L, lbValue);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index lbValue on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetGoMax(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UISliderRange uISliderRange = (UISliderRange)obj;
			UnityEngine.GameObject o = uISliderRange.goMax;
			// GameObject is sealed, so PushSealed can pick its Lua class from the static type
			// without looking up the runtime type.
			ToLua.PushSealed(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index goMax on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetTransChips(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UISliderRange uISliderRange = (UISliderRange)obj;
			UnityEngine.Transform[] transChips = uISliderRange.transChips;
			// The whole Transform array is pushed to Lua as one value.
			ToLua.Push(L, transChips);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index transChips on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetFrameName(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UISliderRange uISliderRange = (UISliderRange)obj;
			string frameName = uISliderRange.frameName;
			LuaDLL.lua_pushstring(L, frameName);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index frameName on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetBPlayingMaxAnima(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UISliderRange uISliderRange = (UISliderRange)obj;
			bool bPlayingMaxAnima = uISliderRange.bPlayingMaxAnima;
			LuaDLL.lua_pushboolean(L, bPlayingMaxAnima);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index bPlayingMaxAnima on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetLbValue(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UISliderRange uISliderRange = (UISliderRange)obj;
			// CheckObject raises a Lua argument error if argument 2 is not a UILabel.
			UILabel lbValue = (UILabel)ToLua.CheckObject<UILabel>(L, 2);
			uISliderRange.lbValue = lbValue;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index lbValue on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetGoMax(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UISliderRange uISliderRange = (UISliderRange)obj;
			// The non-generic CheckObject checks argument 2 against the given type before the
			// cast.
			UnityEngine.GameObject goMax = (UnityEngine.GameObject)ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			uISliderRange.goMax = goMax;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index goMax on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetTransChips(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UISliderRange uISliderRange = (UISliderRange)obj;
			// Argument 2 is converted into a Transform array by ToLua, which raises an error if it
			// cannot.
			UnityEngine.Transform[] transChips = ToLua.CheckObjectArray<UnityEngine.Transform>(L, 2);
			uISliderRange.transChips = transChips;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index transChips on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetFrameName(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UISliderRange uISliderRange = (UISliderRange)obj;
			// CheckString raises a Lua argument error if argument 2 is not a string.
			string frameName = ToLua.CheckString(L, 2);
			uISliderRange.frameName = frameName;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index frameName on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetBPlayingMaxAnima(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UISliderRange uISliderRange = (UISliderRange)obj;
			// luaL_checkboolean requires argument 2 to be a Lua boolean.
			bool bPlayingMaxAnima = LuaDLL.luaL_checkboolean(L, 2);
			uISliderRange.bPlayingMaxAnima = bPlayingMaxAnima;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index bPlayingMaxAnima on a nil value");
		}
	}
}
