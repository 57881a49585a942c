/*
 * Registers ManagerComponent as a Lua class whose base is ManagerAccessBehaviour. Like that
 * binding, it adds only the equality and string-conversion metamethods and no methods of its own.
 */
using System;
using Framework;
using LuaInterface;

// Lua binding for Framework.ManagerComponent, the base of the managers.
public class ManagerComponentBinding
{
	static LuaCSFunction opEqualsFunc;
	static LuaCSFunction toStringFunc;

	public static void RegisterManagerComponent(LuaState L)
	{
		L.BeginClass(typeof(ManagerComponent), typeof(ManagerAccessBehaviour));
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.EndClass();
	}

}
