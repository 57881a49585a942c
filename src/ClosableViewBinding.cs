/// <summary>
/// Exposes Framework.ClosableView to Lua scripts through tolua. RegisterFunctions declares the Lua
/// class with Framework.ManagerAccessBehaviour as its base, then attaches a Close method and the
/// __eq and __tostring metamethods. Close and OpEquality read their arguments from the Lua stack
/// and call into C#. Any C# exception they raise is turned into a Lua error.
/// </summary>
public class ClosableViewBinding
{
    /// <summary>
    /// Each delegate is created once and kept in a static field. Later registrations reuse it, and
    /// the managed reference stays alive while native Lua holds the function pointer.
    /// </summary>
    private static LuaInterface.LuaCSFunction closeFunction;
    private static LuaInterface.LuaCSFunction equalityFunction;
    private static LuaInterface.LuaCSFunction toStringFunction;
    public static void RegisterFunctions(LuaInterface.LuaState L)
    {
        L.BeginClass(typeof(Framework.ClosableView), typeof(Framework.ManagerAccessBehaviour), null);
        L.RegFunction("Close", closeFunction ?? (closeFunction = new LuaInterface.LuaCSFunction(Close)));
        L.RegFunction("__eq", equalityFunction ?? (equalityFunction = new LuaInterface.LuaCSFunction(OpEquality)));
        L.RegFunction("__tostring", toStringFunction ?? (toStringFunction = new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString)));
        L.EndClass();
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int Close(System.IntPtr L)
    {
        try
        {
            // A colon call view:Close() leaves only the view on the stack, so count is 1 and Close
            // receives 0f. view:Close(0.5) makes count 2 and passes 0.5f after narrowing the
            // double Lua number to float.
            int count = LuaInterface.LuaDLL.lua_gettop(L);

            if (count == 1)
            {
                Framework.ClosableView obj = (Framework.ClosableView)LuaInterface.ToLua.CheckObject<Framework.ClosableView>(L, 1);
                obj.Close(0f);
                return 0;
            }
            else if (count == 2)
            {
                Framework.ClosableView obj = (Framework.ClosableView)LuaInterface.ToLua.CheckObject<Framework.ClosableView>(L, 1);
                float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
                obj.Close(arg0);
                return 0;
            }

            return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: Framework.View.Close");
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int OpEquality(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            UnityEngine.Object obj = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
            UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
            bool o = obj == arg0;
            LuaInterface.LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }
}
