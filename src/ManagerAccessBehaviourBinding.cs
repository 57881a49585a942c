/*
 * Registers ManagerAccessBehaviour as a Lua class with MonoBehaviour as its base. It adds no
 * methods of its own, only the shared equality and string-conversion metamethods.
 */
using System;
using Framework;
using LuaInterface;

// Lua binding for Framework.ManagerAccessBehaviour, the base of the managers and views.
public class ManagerAccessBehaviourBinding
{
	static LuaCSFunction opEqualsFunc;
	static LuaCSFunction toStringFunc;

	public static void RegisterManagerAccessBehaviour(LuaState L)
	{
		L.BeginClass(typeof(ManagerAccessBehaviour), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.EndClass();
	}

}
