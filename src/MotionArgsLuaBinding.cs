/*
 * Exposes MotionArgs to Lua as a class with a no-argument constructor, a string conversion and
 * four read-write fields. Register opens the class table, binds each Lua name to a static callback
 * and then closes the table, so it has to run before scripts use MotionArgs. Each callback takes
 * the instance from stack slot 1, reads or writes one property, and turns any exception into a Lua
 * error. The Lua names differ from the C# properties: target maps to Offset, duration to
 * MoveSpeed, delay to Acceleration and ease to RepeatCount.
 */
using System;
using LuaInterface;

public class MotionArgsLuaBinding {
    /// <summary>
    /// Each delegate is created on the first Register call and kept in a static field, so later
    /// registrations reuse it rather than allocating a new one, and the field keeps it referenced
    /// while native code may call it.
    /// </summary>
    private static LuaCSFunction newFunction;
    private static LuaCSFunction toStringFunction;
    private static LuaCSFunction getTargetFunction;
    private static LuaCSFunction setTargetFunction;
    private static LuaCSFunction getDurationFunction;
    private static LuaCSFunction setDurationFunction;
    private static LuaCSFunction getDelayFunction;
    private static LuaCSFunction setDelayFunction;
    private static LuaCSFunction getEaseFunction;
    private static LuaCSFunction setEaseFunction;
    public static void Register(LuaState L) {
        // Every RegFunction and RegVar call must sit between BeginClass and EndClass to land in
        // the MotionArgs table, whose base type is given as object.
        L.BeginClass(typeof(MotionArgs), typeof(object), null);
        L.RegFunction("New", newFunction == null ? (newFunction = new LuaCSFunction(_CreateMotionArgs)) : newFunction);
        L.RegFunction("__tostring", toStringFunction == null ? (toStringFunction = new LuaCSFunction(ToLua.op_ToString)) : toStringFunction);
        // RegVar takes a getter and then a setter, and passing both makes the field writable from
        // Lua.
        L.RegVar("target", getTargetFunction == null ? (getTargetFunction = new LuaCSFunction(get_target)) : getTargetFunction, setTargetFunction == null ? (setTargetFunction = new LuaCSFunction(set_target)) : setTargetFunction);
        L.RegVar("duration", getDurationFunction == null ? (getDurationFunction = new LuaCSFunction(get_duration)) : getDurationFunction, setDurationFunction == null ? (setDurationFunction = new LuaCSFunction(set_duration)) : setDurationFunction);
        L.RegVar("delay", getDelayFunction == null ? (getDelayFunction = new LuaCSFunction(get_delay)) : getDelayFunction, setDelayFunction == null ? (setDelayFunction = new LuaCSFunction(set_delay)) : setDelayFunction);
        L.RegVar("ease", getEaseFunction == null ? (getEaseFunction = new LuaCSFunction(get_ease)) : getEaseFunction, setEaseFunction == null ? (setEaseFunction = new LuaCSFunction(set_ease)) : setEaseFunction);
        L.EndClass();
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _CreateMotionArgs(IntPtr L) {
        try {
            // Only an empty argument list is accepted: MotionArgs.New() pushes one new instance,
            // while MotionArgs.New(1) raises the error below.
            int count = LuaDLL.lua_gettop(L);
            if (count == 0) {
                var ret = new MotionArgs();
                ToLua.PushObject(L, ret);
                return 1;
            } else {
                return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: MotionArgs.New");
            }
        } catch(Exception e) {
            // The C# exception becomes a Lua error, so a failure surfaces in the calling script
            // instead of escaping the native callback.
            return LuaDLL.toluaL_exception(L, e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_target(IntPtr L) {
        object o = null;
        try {
            // Slot 1 holds the object the field is read on, and if it is not a MotionArgs the cast
            // throws and the catch reports it together with o.
            o = ToLua.ToObject(L, 1);
            MotionArgs obj = (MotionArgs)o;
            var ret = obj.Offset;
            ToLua.Push(L, ret);
            return 1;
        } catch(Exception e) {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index target on a nil value");
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_duration(IntPtr L) {
        object o = null;
        try {
            o = ToLua.ToObject(L, 1);
            MotionArgs obj = (MotionArgs)o;
            var ret = obj.MoveSpeed;
            // MoveSpeed goes to Lua as a number, so a float 0.5 arrives as 0.5.
            LuaDLL.lua_pushnumber(L, ret);
            return 1;
        } catch(Exception e) {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index duration on a nil value");
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_delay(IntPtr L) {
        object o = null;
        try {
            o = ToLua.ToObject(L, 1);
            MotionArgs obj = (MotionArgs)o;
            var ret = obj.Acceleration;
            LuaDLL.lua_pushnumber(L, ret);
            return 1;
        } catch(Exception e) {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index delay on a nil value");
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_ease(IntPtr L) {
        object o = null;
        try {
            o = ToLua.ToObject(L, 1);
            MotionArgs obj = (MotionArgs)o;
            var ret = obj.RepeatCount;
            // RepeatCount is pushed as a Lua integer, unlike the two float fields, which use
            // pushnumber.
            LuaDLL.lua_pushinteger(L, ret);
            return 1;
        } catch(Exception e) {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index ease on a nil value");
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_target(IntPtr L) {
        object o = null;
        try {
            o = ToLua.ToObject(L, 1);
            MotionArgs obj = (MotionArgs)o;
            // Slot 2 carries the new value, which ToVector3 reads as a Vector3.
            UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
            obj.Offset = arg0;
            // Setters push nothing, so they report zero results.
            return 0;
        } catch(Exception e) {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index target on a nil value");
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_duration(IntPtr L) {
        object o = null;
        try {
            o = ToLua.ToObject(L, 1);
            MotionArgs obj = (MotionArgs)o;
            // luaL_checknumber raises a Lua error if slot 2 is not a number, and the double it
            // returns is narrowed to float.
            float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
            obj.MoveSpeed = arg0;
            return 0;
        } catch(Exception e) {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index duration on a nil value");
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_delay(IntPtr L) {
        object o = null;
        try {
            o = ToLua.ToObject(L, 1);
            MotionArgs obj = (MotionArgs)o;
            float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
            obj.Acceleration = arg0;
            return 0;
        } catch(Exception e) {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index delay on a nil value");
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_ease(IntPtr L) {
        object o = null;
        try {
            o = ToLua.ToObject(L, 1);
            MotionArgs obj = (MotionArgs)o;
            // The int cast truncates toward zero, so setting ease to 2.9 stores 2 and -1.5 stores
            // -1.
            int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
            obj.RepeatCount = arg0;
            return 0;
        } catch(Exception e) {
            return LuaDLL.toluaL_exception(L, e, o, "attempt to index ease on a nil value");
        }
    }
}
