/*
 * Binds the UIBalloonMove behaviour to Lua. Register maps two methods and five fields onto private
 * static callbacks, and each callback reads the receiver from Lua stack slot 1 and any value from
 * slot 2. Method callbacks get a type-checked receiver through CheckObject. Field accessors take
 * the receiver with ToObject and a cast. Both kinds pass exceptions to LuaDLL.toluaL_exception.
 * Register must run on the LuaState before Lua code uses these members.
 */
using System;
using UnityEngine;
using LuaInterface;

// Lua bindings for UIBalloonMove.
public class UIBalloonMoveBinding
{
	/// <summary>
	/// Cached delegates, filled once by the ?? in Register, so repeated registration reuses the
	/// same instances and they stay referenced from static storage.
	/// </summary>
	static LuaCSFunction playUpdateFunc;
	static LuaCSFunction stopUpdateFunc;
	static LuaCSFunction opEqualsFunc;
	static LuaCSFunction toStringFunc;
	static LuaCSFunction initPosGetter;
	static LuaCSFunction initPosSetter;
	static LuaCSFunction secondGetter;
	static LuaCSFunction secondSetter;
	static LuaCSFunction distanceGetter;
	static LuaCSFunction distanceSetter;
	static LuaCSFunction curveCountGetter;
	static LuaCSFunction curveCountSetter;
	static LuaCSFunction curveHeightGetter;
	static LuaCSFunction curveHeightSetter;

	public static void Register(LuaState L)
	{
		// MonoBehaviour is passed as the base type, and every entry registered before EndClass
		// becomes a member of the UIBalloonMove class.
		L.BeginClass(typeof(UIBalloonMove), typeof(MonoBehaviour));
		L.RegFunction("PlayUpdate", playUpdateFunc ?? (playUpdateFunc = new LuaCSFunction(PlayUpdate)));
		L.RegFunction("StopUpdate", stopUpdateFunc ?? (stopUpdateFunc = new LuaCSFunction(StopUpdate)));
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.RegVar("initPos", initPosGetter ?? (initPosGetter = new LuaCSFunction(get_initPos)), initPosSetter ?? (initPosSetter = new LuaCSFunction(set_initPos)));
		L.RegVar("second", secondGetter ?? (secondGetter = new LuaCSFunction(get_second)), secondSetter ?? (secondSetter = new LuaCSFunction(set_second)));
		L.RegVar("distance", distanceGetter ?? (distanceGetter = new LuaCSFunction(get_distance)), distanceSetter ?? (distanceSetter = new LuaCSFunction(set_distance)));
		L.RegVar("curveCount", curveCountGetter ?? (curveCountGetter = new LuaCSFunction(get_curveCount)), curveCountSetter ?? (curveCountSetter = new LuaCSFunction(set_curveCount)));
		L.RegVar("curveHeight", curveHeightGetter ?? (curveHeightGetter = new LuaCSFunction(get_curveHeight)), curveHeightSetter ?? (curveHeightSetter = new LuaCSFunction(set_curveHeight)));
		L.EndClass();
	}

	/// <summary>
	/// Dispatches on the argument count, with the receiver included: 1 calls PlayUpdate() with no
	/// arguments, and 2 passes the value in slot 2 to the PlayUpdate overload that takes a Lua
	/// function.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayUpdate(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);
			// The receiver is checked before the count, so a call with no arguments at all fails
			// here rather than at the throw below.
			UIBalloonMove obj = (UIBalloonMove)ToLua.CheckObject<UIBalloonMove>(L, 1);
			if (count == 1) {
				obj.PlayUpdate();
				return 0;
			} else if (count == 2) {
				// Slot 2 goes through ToLua.CheckLuaFunction, and its result is what PlayUpdate
				// receives.
				obj.PlayUpdate(ToLua.CheckLuaFunction(L, 2));
				return 0;
			}
			// Three or more arguments reach this error.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: UIBalloonMove.PlayUpdate");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopUpdate(IntPtr L) {
		try {
			// Only the receiver is accepted, and any extra argument fails here.
			ToLua.CheckArgsCount(L, 1);
			UIBalloonMove obj = (UIBalloonMove)ToLua.CheckObject<UIBalloonMove>(L, 1);
			obj.StopUpdate();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}


	/// <summary>
	/// initPos is exchanged as a Vector2: the getter pushes it and the setter reads slot 2 with
	/// ToVector2. Lua therefore sees two components, not three.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_initPos(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIBalloonMove obj = (UIBalloonMove)o;
			ToLua.Push(L, obj.initPos);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index initPos on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_initPos(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIBalloonMove obj = (UIBalloonMove)o;
			// ToVector2 reads slot 2, and the whole struct replaces initPos.
			obj.initPos = ToLua.ToVector2(L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index initPos on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_second(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIBalloonMove obj = (UIBalloonMove)o;
			// second is a float pushed as a Lua number. Its setter narrows the double back with a
			// cast.
			LuaDLL.lua_pushnumber(L, obj.second);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index second on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_second(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIBalloonMove obj = (UIBalloonMove)o;
			// The (float) cast rounds the Lua double to single precision. For example, 0.1 is
			// stored as the nearest float, which is about 0.100000001.
			obj.second = (float)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index second on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_distance(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIBalloonMove obj = (UIBalloonMove)o;
			LuaDLL.lua_pushnumber(L, obj.distance);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index distance on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_distance(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIBalloonMove obj = (UIBalloonMove)o;
			// distance uses the same double-to-float narrowing as second.
			obj.distance = (float)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index distance on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_curveCount(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIBalloonMove obj = (UIBalloonMove)o;
			// curveCount is exchanged as a Lua integer.
			LuaDLL.lua_pushinteger(L, obj.curveCount);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index curveCount on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_curveCount(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIBalloonMove obj = (UIBalloonMove)o;
			// The cast truncates toward zero, so setting 3.8 stores 3 and setting -1.5 stores -1.
			obj.curveCount = (int)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index curveCount on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_curveHeight(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIBalloonMove obj = (UIBalloonMove)o;
			LuaDLL.lua_pushnumber(L, obj.curveHeight);
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index curveHeight on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_curveHeight(IntPtr L) {
		object o = null;
		try {
			o = ToLua.ToObject(L, 1);
			UIBalloonMove obj = (UIBalloonMove)o;
			// curveHeight uses the same float narrowing as second and distance.
			obj.curveHeight = (float)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index curveHeight on a nil value");
		}
	}
}
