/// <summary>
/// Makes Framework.ViewManager callable from Lua. RegisterFunctions opens a Lua class derived from
/// Framework.ManagerComponent, registers six methods plus the __eq and __tostring metamethods, and
/// then closes the class. The Lua names differ from the C# methods they reach: CreateView calls
/// CreateSceneView, CreateBox calls CreateTipsView, CreatePrefab calls InstantiateView,
/// SetViewActive calls SetSceneCameraEnabled and SetViewEvent calls SetEventReceiver. Each wrapper
/// expects the manager at stack index 1, as a colon call supplies it, and checks the remaining
/// arguments by position.
/// </summary>
public class ViewManagerBinding
{
    /// <summary>
    /// Delegates are created once and kept in static fields. Repeated registrations reuse them, and
    /// a managed reference stays alive while native Lua holds the function pointer.
    /// </summary>
    private static LuaInterface.LuaCSFunction createViewFunction;
    private static LuaInterface.LuaCSFunction createBoxFunction;
    private static LuaInterface.LuaCSFunction createPrefabFunction;
    private static LuaInterface.LuaCSFunction closeViewFunction;
    private static LuaInterface.LuaCSFunction setViewActiveFunction;
    private static LuaInterface.LuaCSFunction setViewEventFunction;
    private static LuaInterface.LuaCSFunction equalityFunction;
    private static LuaInterface.LuaCSFunction toStringFunction;
    public static void RegisterFunctions(LuaInterface.LuaState L)
    {
        // RegFunction calls made between BeginClass and EndClass attach to this class, so every
        // registration must stay inside that pair.
        L.BeginClass(typeof(Framework.ViewManager), typeof(Framework.ManagerComponent), null);
        L.RegFunction("CreateView", createViewFunction ?? (createViewFunction = new LuaInterface.LuaCSFunction(CreateView)));
        L.RegFunction("CreateBox", createBoxFunction ?? (createBoxFunction = new LuaInterface.LuaCSFunction(CreateBox)));
        L.RegFunction("CreatePrefab", createPrefabFunction ?? (createPrefabFunction = new LuaInterface.LuaCSFunction(CreatePrefab)));
        L.RegFunction("CloseView", closeViewFunction ?? (closeViewFunction = new LuaInterface.LuaCSFunction(CloseView)));
        L.RegFunction("SetViewActive", setViewActiveFunction ?? (setViewActiveFunction = new LuaInterface.LuaCSFunction(SetViewActive)));
        L.RegFunction("SetViewEvent", setViewEventFunction ?? (setViewEventFunction = new LuaInterface.LuaCSFunction(SetViewEvent)));
        L.RegFunction("__eq", equalityFunction ?? (equalityFunction = new LuaInterface.LuaCSFunction(OpEquality)));
        L.RegFunction("__tostring", toStringFunction ?? (toStringFunction = new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString)));
        L.EndClass();
    }

    /// <summary>
    /// The attribute marks the static method as a native callback, which ahead-of-time compiled
    /// platforms need in order to call it through a function pointer.
    /// </summary>
    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int CreateView(System.IntPtr L)
    {
        try
        {
            // lua_gettop counts every argument including the manager. So
            // manager:CreateView("Main") gives 2, and adding a callback function gives 3.
            int count = LuaInterface.LuaDLL.lua_gettop(L);

            if (count == 2)
            {
                Framework.ViewManager obj = (Framework.ViewManager)LuaInterface.ToLua.CheckObject<Framework.ViewManager>(L, 1);
                string arg0 = LuaInterface.ToLua.CheckString(L, 2);
                obj.CreateSceneView(arg0, null);
                return 0;
            }
            else if (count == 3)
            {
                Framework.ViewManager obj = (Framework.ViewManager)LuaInterface.ToLua.CheckObject<Framework.ViewManager>(L, 1);
                string arg0 = LuaInterface.ToLua.CheckString(L, 2);
                LuaInterface.LuaFunction arg1 = LuaInterface.ToLua.CheckLuaFunction(L, 3);
                obj.CreateSceneView(arg0, arg1);
                return 0;
            }

            // Any other count, such as a call with only the manager, falls through to this Lua
            // error naming the method.
            return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: Framework.ViewManager.CreateView");
        }
        catch (System.Exception e)
        {
            // Exceptions from argument checks or from the manager call become Lua errors here
            // rather than propagating through the native frame.
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int CreateBox(System.IntPtr L)
    {
        try
        {
            // Uses the same two-shape dispatch as CreateView, with an optional callback as the
            // third argument, but forwards to CreateTipsView.
            int count = LuaInterface.LuaDLL.lua_gettop(L);

            if (count == 2)
            {
                Framework.ViewManager obj = (Framework.ViewManager)LuaInterface.ToLua.CheckObject<Framework.ViewManager>(L, 1);
                string arg0 = LuaInterface.ToLua.CheckString(L, 2);
                obj.CreateTipsView(arg0, null);
                return 0;
            }
            else if (count == 3)
            {
                Framework.ViewManager obj = (Framework.ViewManager)LuaInterface.ToLua.CheckObject<Framework.ViewManager>(L, 1);
                string arg0 = LuaInterface.ToLua.CheckString(L, 2);
                LuaInterface.LuaFunction arg1 = LuaInterface.ToLua.CheckLuaFunction(L, 3);
                obj.CreateTipsView(arg0, arg1);
                return 0;
            }

            return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: Framework.ViewManager.CreateBox");
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int CreatePrefab(System.IntPtr L)
    {
        try
        {
            // CreatePrefab accepts exactly three values: the manager, a string and a GameObject.
            // Any other count is an error.
            LuaInterface.ToLua.CheckArgsCount(L, 3);
            Framework.ViewManager obj = (Framework.ViewManager)LuaInterface.ToLua.CheckObject<Framework.ViewManager>(L, 1);
            string arg0 = LuaInterface.ToLua.CheckString(L, 2);
            // Checking against the GameObject type rejects a value of another type at index 3.
            UnityEngine.GameObject arg1 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 3, typeof(UnityEngine.GameObject));
            UnityEngine.GameObject o = obj.InstantiateView(arg0, arg1);
            // The GameObject returned by InstantiateView is pushed as the single result, which is
            // why this callback returns 1. The other method wrappers push nothing and return 0.
            LuaInterface.ToLua.PushSealed(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int CloseView(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 3);
            Framework.ViewManager obj = (Framework.ViewManager)LuaInterface.ToLua.CheckObject<Framework.ViewManager>(L, 1);
            UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
            // The third argument must be a Lua boolean and is passed straight through as the
            // second parameter of CloseView.
            bool arg1 = LuaInterface.LuaDLL.luaL_checkboolean(L, 3);
            obj.CloseView(arg0, arg1);
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int SetViewActive(System.IntPtr L)
    {
        try
        {
            // SetViewActive and SetViewEvent share this shape, the manager plus one boolean,
            // forwarded to SetSceneCameraEnabled or SetEventReceiver respectively.
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            Framework.ViewManager obj = (Framework.ViewManager)LuaInterface.ToLua.CheckObject<Framework.ViewManager>(L, 1);
            bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
            obj.SetSceneCameraEnabled(arg0);
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    private static int SetViewEvent(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            Framework.ViewManager obj = (Framework.ViewManager)LuaInterface.ToLua.CheckObject<Framework.ViewManager>(L, 1);
            bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
            obj.SetEventReceiver(arg0);
            return 0;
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
            // Both operands are read as UnityEngine.Object so that Unity's overloaded equality is
            // used, which treats a destroyed object as equal to null. An operand that is not a
            // Unity object makes the cast throw, which the catch reports as a Lua error.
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
