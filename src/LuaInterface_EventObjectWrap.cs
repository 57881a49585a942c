/*
 * Registers the tolua binding for EventObject so Lua can apply + and - to it. Each operator checks
 * that the first operand is an EventObject and converts the second to a delegate of the event's
 * own type. It then records Add or Sub as the operation and pushes the same object back as the
 * single result. Exceptions become Lua errors instead of escaping into native code.
 */
using LuaInterface;
using System;

public class LuaInterface_EventObjectWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(EventObject), typeof(object), null);
        L.RegFunction("__add", new LuaCSFunction(LuaInterface_EventObjectWrap.op_Addition));
        L.RegFunction("__sub", new LuaCSFunction(LuaInterface_EventObjectWrap.op_Subtraction));
        L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
        L.EndClass();
    }

    /// <summary>
    /// The attribute lets this static method be handed to native Lua code as a callback under AOT
    /// compilation such as IL2CPP.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int op_Subtraction(IntPtr L)
    {
        try
        {
            EventObject obj = (EventObject)ToLua.CheckObject(L, 1, typeof(EventObject));
            // obj.type selects the delegate type used to convert the second Lua argument.
            obj.func = ToLua.CheckDelegate(obj.type, L, 2);
            obj.op = EventOp.Sub;
            ToLua.Push(L, obj);
            // Returning 1 tells Lua that one value, the pushed EventObject, is on the stack.
            return 1;
        }
        catch (Exception exception)
        {
            return LuaDLL.toluaL_exception(L, exception, null, null);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int op_Addition(IntPtr L)
    {
        try
        {
            EventObject obj = (EventObject)ToLua.CheckObject(L, 1, typeof(EventObject));
            obj.func = ToLua.CheckDelegate(obj.type, L, 2);
            // Identical to subtraction except that the recorded operation is Add.
            obj.op = EventOp.Add;
            ToLua.Push(L, obj);
            return 1;
        }
        catch (Exception exception)
        {
            return LuaDLL.toluaL_exception(L, exception, null, null);
        }
    }
}
