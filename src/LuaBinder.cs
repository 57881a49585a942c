/*
 * Makes C# types and delegate constructors available to a tolua Lua state. Bind opens the global
 * module and passes the state to each binding class so it can add its own table. It nests module
 * scopes to follow namespaces such as UnityEngine, Framework and System, and pairs every
 * BeginModule with an EndModule. The static factories below are registered inside those scopes, so
 * Lua can turn a function, optionally with a table as self, into a typed .NET delegate. Bind then
 * logs how long registration took.
 */
using System;
using System.IO;
using UnityEngine;
using LuaInterface;

public static class LuaBinder
{
	public static void Bind(LuaInterface.LuaState L)
	{
        // The timestamp is taken before the first module opens, so the logged cost covers every
        // registration below.
        float t = Time.realtimeSinceStartup;
        // A null name opens the global scope. Bindings up to the next BeginModule land directly in
        // the global table, and this scope stays open until the EndModule just before
        // BeginPreLoad.
        L.BeginModule(null);
		NativeCallBinding.Register(L);
		SocketCipherBinding.Register(L);
		CryptoHelperBinding.Register(L);
		UIBalloonMoveBinding.Register(L);
		UISliderValueBinding.RegisterSliderValue(L);
		UISliderRangeBinding.RegisterSliderRange(L);
		MotionArgsLuaBinding.Register(L);
		UICustomAnimatorBinding.Register(L);
		UIFlowUVBinding.Register(L);
		UISpriteFillAmountBinding.Register(L);
		UILineDrawerBinding.Register(L);
		UIDebugViewBinding.Register(L);
		UILbNumAnimBinding.Register(L);
		// Scopes nest like a stack: LuaInterface opens as a child of the global scope, and its
		// EndModule returns there, so the next module becomes a sibling rather than a child.
		L.BeginModule("LuaInterface");
		LuaInterface_EventObjectWrap.Register(L);
		LuaInterface_LuaMethodWrap.Register(L);
		LuaInterface_LuaFieldWrap.Register(L);
		LuaInterface_LuaConstructorWrap.Register(L);
		L.EndModule();
		L.BeginModule("UnityEngine");
		// The first four bindings run from base class to derived class in the UnityEngine
		// hierarchy: Object, Component, Behaviour, MonoBehaviour.
		UnityObjectBinding.Register(L);
		UnityComponentBinding.Register(L);
		BehaviourBinding.Register(L);
		MonoBehaviourBinding.Register(L);
		GameObjectBinding.Register(L);
		TransformBinding.Register(L);
		AudioClipBinding.Register(L);
		ApplicationBinding.Register(L);
		TimeBinding.Register(L);
		PlayerPrefsBinding.Register(L);
		ScreenBinding.Register(L);
		// Events opens while UnityEngine is still open, so UnityAction is reached in Lua as
		// UnityEngine.Events.UnityAction.
		L.BeginModule("Events");
		L.RegFunction("UnityAction", Events_UnityAction);
		L.EndModule();
		// Application is bound above as a type and is opened again here as a module holding
		// constructors for the delegate types nested in UnityEngine.Application.
		L.BeginModule("Application");
		L.RegFunction("LowMemoryCallback", Application_LowMemoryCallback);
		L.RegFunction("AdvertisingIdentifierCallback", Application_AdvertisingIdentifierCallback);
		L.RegFunction("LogCallback", Application_LogCallback);
		L.EndModule();
		// This second EndModule closes UnityEngine; the one above closed Application. Dropping
		// either would nest Framework inside the wrong scope.
		L.EndModule();
		// Framework, Extension and System follow as siblings under the global scope. Several
		// binding classes use their own entry-point names, such as RegisterAppConfig,
		// RegisterLuaBindings and RegisterFunctions, so each one must be called by its exact name.
		L.BeginModule("Framework");
		AppConfigBinding.RegisterAppConfig(L);
		ByteBufferBinding.RegisterLuaBindings(L);
		AppManagerBinding.RegisterAppManager(L);
		ViewManagerBinding.RegisterFunctions(L);
		GameManagerBinding.RegisterGameManager(L);
		SoundManagerBindings.RegisterSoundManager(L);
		NetManagerBinding.RegisterNetManager(L);
		ResManagerBindings.RegisterResManager(L);
		LoadManagerBinding.RegisterLoadManager(L);
		ClosableViewBinding.RegisterFunctions(L);
		ManagerComponentBinding.RegisterManagerComponent(L);
		ManagerAccessBehaviourBinding.RegisterManagerAccessBehaviour(L);
		L.EndModule();
		L.BeginModule("Extension");
		LoggerBinding.Register(L);
		DeviceLuaBinding.RegisterLibrary(L);
		NetworkLuaBinding.RegisterLib(L);
		ExtensionUtilBinding.Register(L);
		GameObjectExtensionsBinding.Register(L);
		UnitySpriteHelperBinding.Register(L);
		L.EndModule();
		// Only delegate constructors go here. Each closed generic delegate gets a flat name that
		// spells out its type arguments, so Func_int_int stands for Func<int, int>.
		L.BeginModule("System");
		L.RegFunction("Action", System_Action);
		L.RegFunction("Predicate_int", System_Predicate_int);
		L.RegFunction("Action_int", System_Action_int);
		L.RegFunction("Comparison_int", System_Comparison_int);
		L.RegFunction("Func_int_int", System_Func_int_int);
		L.RegFunction("Action_bool_bytes", System_Action_bool_bytes);
		L.EndModule();
		// UILabel, UIWidget and UIDrawCall are opened at the global level, not under a namespace,
		// to hold constructors for their nested delegate types.
		L.BeginModule("UILabel");
		L.RegFunction("ModifierFunc", UILabel_ModifierFunc);
		L.EndModule();
		L.BeginModule("UIWidget");
		L.RegFunction("OnDimensionsChanged", UIWidget_OnDimensionsChanged);
		L.RegFunction("OnPostFillCallback", UIWidget_OnPostFillCallback);
		L.RegFunction("HitCheck", UIWidget_HitCheck);
		L.EndModule();
		L.BeginModule("UIDrawCall");
		L.RegFunction("OnRenderCallback", UIDrawCall_OnRenderCallback);
		L.EndModule();
		// Closes the global scope opened before any binding, which leaves every BeginModule above
		// matched.
		L.EndModule();
		L.BeginPreLoad();
		L.EndPreLoad();
        // The logged cost is in seconds of real time. For example, t = 2.50 and a clock of 2.53
        // afterwards logs about 0.03.
        LuaInterface.Debugger.Log("Register lua type cost time: {0}", Time.realtimeSinceStartup - t);
	}

	/// <summary>
	/// MonoPInvokeCallback marks this static method as a native callback so it can be handed to Lua
	/// as a C function under ahead-of-time compilation. Every factory below has this same shape and
	/// differs only in the delegate type given to DelegateTraits.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Events_UnityAction(IntPtr L)
	{
		try
		{
			// lua_gettop gives the number of arguments Lua passed, which decides below whether a
			// self table was supplied.
			int count = LuaDLL.lua_gettop(L);
			// Argument 1 must be a Lua function. Anything else, including a call with no
			// arguments, fails here instead of producing a delegate.
			LuaInterface.LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			// With only the function, the delegate calls it with the delegate's own arguments. Any
			// arguments after the second are ignored.
			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<UnityEngine.Events.UnityAction>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				// A second argument is bound as self, so the Lua function is called like a method.
				// CheckLuaTable rejects anything that is not a table, including an explicit nil,
				// because count is then 2.
				LuaInterface.LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateTraits<UnityEngine.Events.UnityAction>.Create(func, self);
				ToLua.Push(L, arg0);
			}
			
			// One result, the new delegate, is left on the Lua stack.
			return 1;
		}
		catch (Exception e)
		{
			// Any exception goes to toluaL_exception, which raises it as a Lua error, and that
			// call's value is returned in place of a result count.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Wraps a Lua function as Application.LowMemoryCallback, which takes no arguments. It follows
	/// the same one-or-two-argument rule as Events_UnityAction.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Application_LowMemoryCallback(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			LuaInterface.LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<UnityEngine.Application.LowMemoryCallback>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				LuaInterface.LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateTraits<UnityEngine.Application.LowMemoryCallback>.Create(func, self);
				ToLua.Push(L, arg0);
			}
			
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// When invoked, AdvertisingIdentifierCallback passes a string, a bool and a string to the Lua
	/// function, after self if a table was bound.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Application_AdvertisingIdentifierCallback(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			LuaInterface.LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<UnityEngine.Application.AdvertisingIdentifierCallback>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				LuaInterface.LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateTraits<UnityEngine.Application.AdvertisingIdentifierCallback>.Create(func, self);
				ToLua.Push(L, arg0);
			}
			
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// LogCallback hands the Lua function the log text, the stack trace and the LogType of each
	/// message it is invoked for.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Application_LogCallback(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			LuaInterface.LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<UnityEngine.Application.LogCallback>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				LuaInterface.LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateTraits<UnityEngine.Application.LogCallback>.Create(func, self);
				ToLua.Push(L, arg0);
			}
			
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// System.Action carries no arguments, so the Lua function receives only self when a table was
	/// given, and nothing otherwise.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int System_Action(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			LuaInterface.LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<System.Action>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				LuaInterface.LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateTraits<System.Action>.Create(func, self);
				ToLua.Push(L, arg0);
			}
			
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The Lua function should return a boolean, which becomes the predicate's answer for the int
	/// passed in.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int System_Predicate_int(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			LuaInterface.LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<System.Predicate<System.Int32>>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				LuaInterface.LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateTraits<System.Predicate<System.Int32>>.Create(func, self);
				ToLua.Push(L, arg0);
			}
			
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Action&lt;int&gt; passes one int to Lua, and any value the Lua function returns is dropped.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int System_Action_int(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			LuaInterface.LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<System.Action<System.Int32>>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				LuaInterface.LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateTraits<System.Action<System.Int32>>.Create(func, self);
				ToLua.Push(L, arg0);
			}
			
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Comparison&lt;int&gt; expects a negative, zero or positive int back. Comparing 3 with 7, a
	/// Lua return of -1 orders 3 first.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int System_Comparison_int(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			LuaInterface.LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<System.Comparison<System.Int32>>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				LuaInterface.LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateTraits<System.Comparison<System.Int32>>.Create(func, self);
				ToLua.Push(L, arg0);
			}
			
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Func&lt;int, int&gt; maps one int to another. A Lua function returning x * 2 yields 10 when
	/// the delegate is called with 5.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int System_Func_int_int(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			LuaInterface.LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<System.Func<System.Int32, System.Int32>>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				LuaInterface.LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateTraits<System.Func<System.Int32, System.Int32>>.Create(func, self);
				ToLua.Push(L, arg0);
			}
			
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Action&lt;bool, byte[]&gt; passes a flag and a byte array to the Lua function and ignores
	/// its return value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int System_Action_bool_bytes(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			LuaInterface.LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<System.Action<System.Boolean, System.Byte[]>>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				LuaInterface.LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateTraits<System.Action<System.Boolean, System.Byte[]>>.Create(func, self);
				ToLua.Push(L, arg0);
			}
			
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same factory shape, here for the delegate type nested in UILabel and registered under the
	/// UILabel module.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int UILabel_ModifierFunc(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			LuaInterface.LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<UILabel.ModifierFunc>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				LuaInterface.LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateTraits<UILabel.ModifierFunc>.Create(func, self);
				ToLua.Push(L, arg0);
			}
			
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Builds a UIWidget.OnDimensionsChanged delegate. Like the others, it returns a fresh delegate
	/// on every call, even for the same Lua function.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int UIWidget_OnDimensionsChanged(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			LuaInterface.LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<UIWidget.OnDimensionsChanged>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				LuaInterface.LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateTraits<UIWidget.OnDimensionsChanged>.Create(func, self);
				ToLua.Push(L, arg0);
			}
			
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Builds a UIWidget.OnPostFillCallback delegate, with an optional table bound as self.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int UIWidget_OnPostFillCallback(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			LuaInterface.LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<UIWidget.OnPostFillCallback>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				LuaInterface.LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateTraits<UIWidget.OnPostFillCallback>.Create(func, self);
				ToLua.Push(L, arg0);
			}
			
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Builds a UIWidget.HitCheck delegate. Whatever the Lua function returns is converted to that
	/// delegate's return type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int UIWidget_HitCheck(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			LuaInterface.LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<UIWidget.HitCheck>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				LuaInterface.LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateTraits<UIWidget.HitCheck>.Create(func, self);
				ToLua.Push(L, arg0);
			}
			
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The last constructor Bind registers, placed under the UIDrawCall module, with the same
	/// argument and error handling as the factories above.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int UIDrawCall_OnRenderCallback(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			LuaInterface.LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<UIDrawCall.OnRenderCallback>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				LuaInterface.LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateTraits<UIDrawCall.OnRenderCallback>.Create(func, self);
				ToLua.Push(L, arg0);
			}
			
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

}
