/*
 * Registers the tolua binding for LuaConstructor, exposing Call, Destroy and tostring to Lua. Call
 * hands the Lua stack to the object's own Call, and its return value becomes the number of results
 * for Lua. Destroy requires exactly one argument and returns nothing. Any exception becomes a Lua
 * error.
 */
using LuaInterface;
using System;

public class LuaInterface_LuaConstructorWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(LuaConstructor), typeof(object), null);
        L.RegFunction("Call", new LuaCSFunction(LuaInterface_LuaConstructorWrap.Call));
        L.RegFunction("Destroy", new LuaCSFunction(LuaInterface_LuaConstructorWrap.Destroy));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Call(IntPtr L)
    {
        try
        {
            // There is no argument-count check here; the object's Call receives the stack, and its
            // return value is used as the result count.
            return ((LuaConstructor)ToLua.CheckObject(L, 1, typeof(LuaConstructor))).Call(L);
        }
        catch (Exception exception)
        {
            return LuaDLL.toluaL_exception(L, exception, null, null);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Destroy(IntPtr L)
    {
        try
        {
            // Exactly one argument, the object itself, is accepted; any other count raises a Lua
            // error.
            ToLua.CheckArgsCount(L, 1);
            LuaConstructor obj = (LuaConstructor)ToLua.CheckObject(L, 1, typeof(LuaConstructor));
            obj.Destroy();
            // ToLua.Destroy runs after the object's own Destroy, and returning 0 tells Lua that no
            // values are returned.
            ToLua.Destroy(L);
            return 0;
        }
        catch (Exception exception)
        {
            return LuaDLL.toluaL_exception(L, exception, null, null);
        }
    }
}
