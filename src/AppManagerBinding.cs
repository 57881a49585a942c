/*
 * Registers AppManager as a Lua class that derives from ManagerComponent, with two instance
 * methods plus equality and tostring metamethods. Each method callback checks the argument count,
 * verifies that index 1 is an AppManager, and forwards the remaining arguments to that instance.
 */
using System;
using Framework;
using LuaInterface;

// Lua bindings for Framework.AppManager.
public class AppManagerBinding
{
	static LuaCSFunction notifyUpdateCompleteFunc;
	static LuaCSFunction downloadGameResFunc;
	static LuaCSFunction opEqualsFunc;
	static LuaCSFunction toStringFunc;

	public static void RegisterAppManager(LuaState L)
	{
		L.BeginClass(typeof(AppManager), typeof(ManagerComponent));
		L.RegFunction("NotifyUpdateComplete", notifyUpdateCompleteFunc ?? (notifyUpdateCompleteFunc = new LuaCSFunction(NotifyUpdateComplete)));
		L.RegFunction("DownloadGameRes", downloadGameResFunc ?? (downloadGameResFunc = new LuaCSFunction(DownloadGameRes)));
		// Lua's == on two AppManager values is routed to UnityObjectBinding.OpEquals.
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NotifyUpdateComplete(IntPtr L) {
		try {
			// The count includes self, so scripts call this as mgr:NotifyUpdateComplete() with
			// nothing else.
			ToLua.CheckArgsCount(L, 1);
			AppManager obj = (AppManager)ToLua.CheckObject<AppManager>(L, 1);
			obj.NotifyUpdateComplete();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DownloadGameRes(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			AppManager obj = (AppManager)ToLua.CheckObject<AppManager>(L, 1);
			// Argument 3 arrives as a Lua double and is narrowed to float, so 0.1 reaches
			// DownloadGameRes as about 0.1000000015.
			obj.DownloadGameRes(ToLua.CheckString(L, 2), (float)LuaDLL.luaL_checknumber(L, 3));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

}
