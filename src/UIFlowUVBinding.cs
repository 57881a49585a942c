/*
 * Lets Lua drive a UIFlowUV component. Play and Stop are exposed as methods, and twelve fields get
 * read-write access. Register binds each name to a cached delegate between BeginClass and
 * EndClass. Method callbacks check the argument count and the receiver type. Field accessors take
 * the receiver from slot 1 with ToObject and a cast, and setters read slot 2 with a converter that
 * matches the field type: number, boolean, Color, delegate or Unity object. Every failure is
 * reported through LuaDLL.toluaL_exception, which names the field when one is involved.
 */
using System;
using UnityEngine;
using LuaInterface;

// Lua bindings for UIFlowUV.
public class UIFlowUVBinding
{
	/// <summary>
	/// Delegate cache for Register. Each entry is filled on the first registration through ?? and
	/// reused afterwards. Each getter/setter pair is passed to a single RegVar call.
	/// </summary>
	static LuaCSFunction playFunc;
	static LuaCSFunction stopFunc;
	static LuaCSFunction opEqualsFunc;
	static LuaCSFunction toStringFunc;
	static LuaCSFunction flowUVMaterialGetter;
	static LuaCSFunction flowUVMaterialSetter;
	static LuaCSFunction flowUVTextureGetter;
	static LuaCSFunction flowUVTextureSetter;
	static LuaCSFunction flowUVCallbackGetter;
	static LuaCSFunction flowUVCallbackSetter;
	static LuaCSFunction flowUVProportionGetter;
	static LuaCSFunction flowUVProportionSetter;
	static LuaCSFunction playIntevalGetter;
	static LuaCSFunction playIntevalSetter;
	static LuaCSFunction angleGetter;
	static LuaCSFunction angleSetter;
	static LuaCSFunction uvPowerGetter;
	static LuaCSFunction uvPowerSetter;
	static LuaCSFunction uvColorGetter;
	static LuaCSFunction uvColorSetter;
	static LuaCSFunction isLoopGetter;
	static LuaCSFunction isLoopSetter;
	static LuaCSFunction isAdditiveGetter;
	static LuaCSFunction isAdditiveSetter;
	static LuaCSFunction uvDurationGetter;
	static LuaCSFunction uvDurationSetter;
	static LuaCSFunction animationCurveGetter;
	static LuaCSFunction animationCurveSetter;

	/// <summary>
	/// Every field here has both a getter and a setter, so all of them can be written from Lua.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIFlowUV), typeof(MonoBehaviour));
		L.RegFunction("Play", playFunc ?? (playFunc = new LuaCSFunction(Play)));
		L.RegFunction("Stop", stopFunc ?? (stopFunc = new LuaCSFunction(Stop)));
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.RegVar("flowUVMaterial", flowUVMaterialGetter ?? (flowUVMaterialGetter = new LuaCSFunction(get_flowUVMaterial)), flowUVMaterialSetter ?? (flowUVMaterialSetter = new LuaCSFunction(set_flowUVMaterial)));
		L.RegVar("flowUVTexture", flowUVTextureGetter ?? (flowUVTextureGetter = new LuaCSFunction(get_flowUVTexture)), flowUVTextureSetter ?? (flowUVTextureSetter = new LuaCSFunction(set_flowUVTexture)));
		L.RegVar("flowUVCallback", flowUVCallbackGetter ?? (flowUVCallbackGetter = new LuaCSFunction(get_flowUVCallback)), flowUVCallbackSetter ?? (flowUVCallbackSetter = new LuaCSFunction(set_flowUVCallback)));
		L.RegVar("flowUVProportion", flowUVProportionGetter ?? (flowUVProportionGetter = new LuaCSFunction(get_flowUVProportion)), flowUVProportionSetter ?? (flowUVProportionSetter = new LuaCSFunction(set_flowUVProportion)));
		L.RegVar("playInteval", playIntevalGetter ?? (playIntevalGetter = new LuaCSFunction(get_playInteval)), playIntevalSetter ?? (playIntevalSetter = new LuaCSFunction(set_playInteval)));
		L.RegVar("angle", angleGetter ?? (angleGetter = new LuaCSFunction(get_angle)), angleSetter ?? (angleSetter = new LuaCSFunction(set_angle)));
		L.RegVar("uvPower", uvPowerGetter ?? (uvPowerGetter = new LuaCSFunction(get_uvPower)), uvPowerSetter ?? (uvPowerSetter = new LuaCSFunction(set_uvPower)));
		L.RegVar("uvColor", uvColorGetter ?? (uvColorGetter = new LuaCSFunction(get_uvColor)), uvColorSetter ?? (uvColorSetter = new LuaCSFunction(set_uvColor)));
		L.RegVar("isLoop", isLoopGetter ?? (isLoopGetter = new LuaCSFunction(get_isLoop)), isLoopSetter ?? (isLoopSetter = new LuaCSFunction(set_isLoop)));
		L.RegVar("isAdditive", isAdditiveGetter ?? (isAdditiveGetter = new LuaCSFunction(get_isAdditive)), isAdditiveSetter ?? (isAdditiveSetter = new LuaCSFunction(set_isAdditive)));
		L.RegVar("uvDuration", uvDurationGetter ?? (uvDurationGetter = new LuaCSFunction(get_uvDuration)), uvDurationSetter ?? (uvDurationSetter = new LuaCSFunction(set_uvDuration)));
		L.RegVar("animationCurve", animationCurveGetter ?? (animationCurveGetter = new LuaCSFunction(get_animationCurve)), animationCurveSetter ?? (animationCurveSetter = new LuaCSFunction(set_animationCurve)));
		L.EndClass();
	}

	/// <summary>
	/// Play accepts only the receiver, and any extra argument fails CheckArgsCount.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Play(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			UIFlowUV obj = (UIFlowUV)ToLua.CheckObject<UIFlowUV>(L, 1);
			obj.Play();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Stop(IntPtr L) {
		try {
			// Stop has the same single-argument rule as Play.
			ToLua.CheckArgsCount(L, 1);
			UIFlowUV obj = (UIFlowUV)ToLua.CheckObject<UIFlowUV>(L, 1);
			obj.Stop();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}


	/// <summary>
	/// Getter pattern for this class: o stays null until ToObject succeeds, so the catch passes
	/// either the receiver or null to toluaL_exception, together with a message that names the
	/// field.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_flowUVMaterial(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			ToLua.Push(L, obj.flowUVMaterial);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index flowUVMaterial on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_flowUVMaterial(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			// CheckObject validates slot 2 against Material before the cast, so a value of the
			// wrong type fails in the check rather than in the assignment.
			obj.flowUVMaterial = (Material)ToLua.CheckObject(L, 2, typeof(Material));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index flowUVMaterial on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_flowUVTexture(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			ToLua.Push(L, obj.flowUVTexture);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index flowUVTexture on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_flowUVTexture(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			// The check is made against Texture, so any object that CheckObject accepts as a
			// Texture can be stored.
			obj.flowUVTexture = (Texture)ToLua.CheckObject(L, 2, typeof(Texture));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index flowUVTexture on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_flowUVCallback(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			// Pushes the FlowUVCallback delegate currently stored, which is null if none has been
			// set.
			ToLua.Push(L, obj.flowUVCallback);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index flowUVCallback on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_flowUVCallback(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			// ToLua.CheckDelegate supplies a UIFlowUV.FlowUVCallback from slot 2. Because this is
			// a plain assignment rather than +=, it replaces any earlier callback instead of
			// adding to it.
			obj.flowUVCallback = (UIFlowUV.FlowUVCallback)ToLua.CheckDelegate(typeof(UIFlowUV.FlowUVCallback), L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index flowUVCallback on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_flowUVProportion(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			// The number fields are floats pushed as Lua doubles, and their setters narrow them
			// back with (float).
			LuaDLL.lua_pushnumber(L, obj.flowUVProportion);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index flowUVProportion on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_flowUVProportion(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			// The narrowing cast can overflow: a Lua value of 1e40 is outside float range and
			// becomes infinity.
			obj.flowUVProportion = (float)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index flowUVProportion on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_playInteval(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			LuaDLL.lua_pushnumber(L, obj.playInteval);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index playInteval on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_playInteval(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			// playInteval is set the same way, with no range check, so negative values are stored
			// as given.
			obj.playInteval = (float)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index playInteval on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_angle(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			LuaDLL.lua_pushnumber(L, obj.angle);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index angle on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_angle(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			// angle receives the same unchecked double-to-float conversion.
			obj.angle = (float)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index angle on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_uvPower(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			LuaDLL.lua_pushnumber(L, obj.uvPower);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index uvPower on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_uvPower(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			// uvPower is converted the same way, with no limit applied here.
			obj.uvPower = (float)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index uvPower on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_uvColor(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			// PushObject receives a boxed copy of the Color struct, so the field itself changes
			// only through the setter.
			ToLua.PushObject(L, obj.uvColor);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index uvColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_uvColor(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			// CheckObject returns an object, and the (Color) cast unboxes it, so all four channels
			// are replaced at once.
			obj.uvColor = (Color)ToLua.CheckObject(L, 2, typeof(Color));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index uvColor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isLoop(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			// Booleans are exchanged as Lua booleans in both directions.
			LuaDLL.lua_pushboolean(L, obj.isLoop);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isLoop on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isLoop(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			// luaL_checkboolean reads slot 2, and its result becomes isLoop.
			obj.isLoop = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isLoop on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isAdditive(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			LuaDLL.lua_pushboolean(L, obj.isAdditive);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isAdditive on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isAdditive(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			// isAdditive is converted the same way as isLoop.
			obj.isAdditive = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index isAdditive on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_uvDuration(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			LuaDLL.lua_pushnumber(L, obj.uvDuration);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index uvDuration on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_uvDuration(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			// uvDuration uses the same float conversion. Zero and negative values are stored
			// unchanged, and what they mean is left to UIFlowUV.
			obj.uvDuration = (float)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index uvDuration on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_animationCurve(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			// Pushed with PushObject, unlike the Material and Texture fields, which use Push.
			ToLua.PushObject(L, obj.animationCurve);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index animationCurve on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_animationCurve(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIFlowUV obj = (UIFlowUV)o;
			// The new curve replaces the stored reference once it has passed CheckObject for
			// AnimationCurve.
			obj.animationCurve = (AnimationCurve)ToLua.CheckObject(L, 2, typeof(AnimationCurve));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index animationCurve on a nil value");
		}
	}
}
