/*
 * Exposes NetManager to Lua as a class deriving from ManagerComponent, with Connect, Send and
 * Close plus equality and string metamethods. Each callback checks the argument count, converts
 * Lua stack values to C# arguments, calls the instance method and returns how many values it
 * pushed. Any exception is turned into a Lua error.
 */
using System;
using Framework;
using LuaInterface;

// Lua bindings for Framework.NetManager.
public class NetManagerBinding
{
	/// <summary>
	/// Delegates are cached in static fields so that native Lua keeps valid function pointers, and
	/// repeated registration reuses the same ones.
	/// </summary>
	static LuaCSFunction connectFunc;
	static LuaCSFunction sendFunc;
	static LuaCSFunction closeFunc;
	static LuaCSFunction opEqualsFunc;
	static LuaCSFunction toStringFunc;

	public static void RegisterNetManager(LuaState L)
	{
		L.BeginClass(typeof(NetManager), typeof(ManagerComponent));
		L.RegFunction("Connect", connectFunc ?? (connectFunc = new LuaCSFunction(Connect)));
		L.RegFunction("Send", sendFunc ?? (sendFunc = new LuaCSFunction(Send)));
		L.RegFunction("Close", closeFunc ?? (closeFunc = new LuaCSFunction(Close)));
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Connect(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			NetManager obj = (NetManager)ToLua.CheckObject<NetManager>(L, 1);
			// The port arrives as a Lua number and is truncated toward zero, so 8080.9 becomes
			// 8080.
			obj.Connect(ToLua.CheckString(L, 2), (int)LuaDLL.luaL_checknumber(L, 3));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Send(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			NetManager obj = (NetManager)ToLua.CheckObject<NetManager>(L, 1);
			obj.Send((ByteBuffer)ToLua.CheckObject(L, 2, typeof(ByteBuffer)));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Close(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NetManager obj = (NetManager)ToLua.CheckObject<NetManager>(L, 1);
			obj.Close();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

}
