/*
 * Registers the tolua binding for LuaField with Get, Set and tostring. Each wrapper checks that
 * argument 1 is a LuaField and forwards the Lua stack to the matching method on that object. That
 * method's return value goes back to Lua as the result count, and exceptions become Lua errors.
 */
using LuaInterface;
using System;

public class LuaInterface_LuaFieldWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(LuaField), typeof(object), null);
        L.RegFunction("Get", new LuaCSFunction(LuaInterface_LuaFieldWrap.Get));
        L.RegFunction("Set", new LuaCSFunction(LuaInterface_LuaFieldWrap.Set));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Get(IntPtr L)
    {
        try
        {
            // The return value is the number of values left on the Lua stack for the caller.
            return ((LuaField)ToLua.CheckObject(L, 1, typeof(LuaField))).Get(L);
        }
        catch (Exception exception)
        {
            return LuaDLL.toluaL_exception(L, exception, null, null);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Set(IntPtr L)
    {
        try
        {
            // Set also receives the raw stack, so reading the new value and any other arguments is
            // left to LuaField.Set.
            return ((LuaField)ToLua.CheckObject(L, 1, typeof(LuaField))).Set(L);
        }
        catch (Exception exception)
        {
            return LuaDLL.toluaL_exception(L, exception, null, null);
        }
    }
}
