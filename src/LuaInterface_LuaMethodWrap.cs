/*
 * Registers the tolua binding for LuaMethod with Destroy, Call and tostring. Call forwards the Lua
 * stack to the object's Call and returns its result count. Destroy takes exactly one argument,
 * destroys the object and returns nothing. Exceptions in either wrapper are converted to Lua
 * errors so they do not cross into native code.
 */
using LuaInterface;
using System;

public class LuaInterface_LuaMethodWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(LuaMethod), typeof(object), null);
        L.RegFunction("Destroy", new LuaCSFunction(LuaInterface_LuaMethodWrap.Destroy));
        L.RegFunction("Call", new LuaCSFunction(LuaInterface_LuaMethodWrap.Call));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Destroy(IntPtr L)
    {
        try
        {
            // A call with any argument count other than one raises a Lua error before the object
            // is touched.
            ToLua.CheckArgsCount(L, 1);
            LuaMethod obj = (LuaMethod)ToLua.CheckObject(L, 1, typeof(LuaMethod));
            obj.Destroy();
            ToLua.Destroy(L);
            return 0;
        }
        catch (Exception exception)
        {
            return LuaDLL.toluaL_exception(L, exception, null, null);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Call(IntPtr L)
    {
        try
        {
            // The first argument must be a LuaMethod; anything else throws, and the exception is
            // reported as a Lua error.
            return ((LuaMethod)ToLua.CheckObject(L, 1, typeof(LuaMethod))).Call(L);
        }
        catch (Exception exception)
        {
            return LuaDLL.toluaL_exception(L, exception, null, null);
        }
    }
}
