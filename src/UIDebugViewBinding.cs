/*
 * Registers two static UIDebugView functions for Lua, so callers use dot syntax with no receiver.
 * Create takes no arguments, and GetFileList takes one string.
 */
using System;
using UnityEngine;
using LuaInterface;

// Lua bindings for UIDebugView.
public class UIDebugViewBinding
{
	static LuaCSFunction createFunc;
	static LuaCSFunction getFileListFunc;
	static LuaCSFunction opEqualsFunc;
	static LuaCSFunction toStringFunc;

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIDebugView), typeof(MonoBehaviour));
		L.RegFunction("Create", createFunc ?? (createFunc = new LuaCSFunction(Create)));
		L.RegFunction("GetFileList", getFileListFunc ?? (getFileListFunc = new LuaCSFunction(GetFileList)));
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Create(IntPtr L) {
		try {
			// No arguments are allowed, and the object Create returns is pushed as the single
			// result.
			ToLua.CheckArgsCount(L, 0);
			ToLua.Push(L, UIDebugView.Create());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetFileList(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			// The string comes from slot 1 rather than slot 2, because these functions have no
			// receiver. The result is pushed with PushObject.
			ToLua.PushObject(L, UIDebugView.GetFileList(ToLua.CheckString(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

}
