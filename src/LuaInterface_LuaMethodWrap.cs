using LuaInterface;
using System;

public class LuaInterface_LuaMethodWrap
{
    public static void Register(LuaState L)
    {
        // Exposes LuaMethod to Lua as Destroy and Call methods.
        L.BeginClass(typeof(LuaMethod), typeof(object), null);
        L.RegFunction("Destroy", new LuaCSFunction(LuaInterface_LuaMethodWrap.Destroy));
        L.RegFunction("Call", new LuaCSFunction(LuaInterface_LuaMethodWrap.Call));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Destroy(IntPtr L)
    {
        int num;
        try
        {
            // Destroy takes exactly the object itself and returns no results.
            ToLua.CheckArgsCount(L, 1);
            LuaMethod obj2 = (LuaMethod)ToLua.CheckObject(L, 1, typeof(LuaMethod));
            obj2.Destroy();
            // Releases the Lua-side reference after the C# object is destroyed.
            ToLua.Destroy(L);
            num = 0;
        }
        catch (Exception exception)
        {
            num = LuaDLL.toluaL_exception(L, exception, null, null);
        }
        return num;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Call(IntPtr L)
    {
        int num;
        try
        {
            // The method reads its own arguments from the Lua stack and returns how many results
            // it pushed.
            num = ((LuaMethod)ToLua.CheckObject(L, 1, typeof(LuaMethod))).Call(L);
        }
        catch (Exception exception)
        {
            num = LuaDLL.toluaL_exception(L, exception, null, null);
        }
        return num;
    }
}
