/*
 * Forwards Lua calls to the members of NativeCall, registered as a Lua class with MonoBehaviour as
 * its base. Register must run on a LuaState before any of them is callable. Each wrapper checks
 * the argument count or picks an overload by it, converts each slot to its C# type, calls
 * NativeCall, pushes any string result and turns a thrown exception into a Lua error. Every member
 * except NativeCallLua is static, so its arguments start at slot 1 and no receiver is expected.
 */
using System;
using UnityEngine;
using LuaInterface;

// Lua bindings for NativeCall, the bridge to the native features.
public class NativeCallBinding
{
	/// <summary>
	/// One cached delegate per bound method, filled on first registration and reused afterwards.
	/// Adding a binding needs a field here, a line in Register and a wrapper below.
	/// </summary>
	static LuaCSFunction createFunc;
	static LuaCSFunction callLuaFunc;
	static LuaCSFunction nativeCallLuaFunc;
	static LuaCSFunction loginFacebookFunc;
	static LuaCSFunction logoutFacebookFunc;
	static LuaCSFunction inviteFbFriendsFunc;
	static LuaCSFunction getFBUserInfoFunc;
	static LuaCSFunction fbShareFunc;
	static LuaCSFunction logActiveAppFunc;
	static LuaCSFunction logFBEventFunc;
	static LuaCSFunction logFBPurchaseFunc;
	static LuaCSFunction initGooglePayFunc;
	static LuaCSFunction unInitGooglePayFunc;
	static LuaCSFunction queryInventoryFunc;
	static LuaCSFunction getGLPriceFunc;
	static LuaCSFunction payGoogleFunc;
	static LuaCSFunction consumeAsyncFunc;
	static LuaCSFunction queryPurchasesFunc;
	static LuaCSFunction loginGoogleFunc;
	static LuaCSFunction logoutGoogleFunc;
	static LuaCSFunction initApplePayFunc;
	static LuaCSFunction getIOSPriceFunc;
	static LuaCSFunction queryProductsFunc;
	static LuaCSFunction payAppleFunc;
	static LuaCSFunction loginWithAppleFunc;
	static LuaCSFunction lineShareImageFunc;
	static LuaCSFunction lineShareTextFunc;
	static LuaCSFunction whatsAppShareTextFunc;
	static LuaCSFunction messengerShareTextFunc;
	static LuaCSFunction doWithWebViewFunc;
	static LuaCSFunction loginOppoFunc;
	static LuaCSFunction payOppoFunc;
	static LuaCSFunction loginVivoFunc;
	static LuaCSFunction payVivoCheckoutFunc;
	static LuaCSFunction payVivoSmsFunc;
	static LuaCSFunction openCameraFunc;
	static LuaCSFunction openImagesFunc;
	static LuaCSFunction getUUIDFunc;
	static LuaCSFunction getIMSIFunc;
	static LuaCSFunction openFacebookFunc;
	static LuaCSFunction openApplicationFunc;
	static LuaCSFunction openSmsViewFunc;
	static LuaCSFunction captureScreenshotFunc;
	static LuaCSFunction openShareViewFunc;
	static LuaCSFunction getIPAddressFunc;
	static LuaCSFunction logEventFunc;
	static LuaCSFunction logPurchaseFunc;
	static LuaCSFunction setClipboardFunc;
	static LuaCSFunction getClipboardFunc;
	static LuaCSFunction getSchemeDataFunc;
	static LuaCSFunction clearSchemeDataFunc;
	static LuaCSFunction showDatepickerFunc;
	static LuaCSFunction showTimepickerFunc;
	static LuaCSFunction logAFEventFunc;
	static LuaCSFunction logAFPurchaseFunc;
	static LuaCSFunction getAttributeFunc;
	static LuaCSFunction setSdkUserIdFunc;
	static LuaCSFunction addSceneDataFunc;
	static LuaCSFunction reportEventFunc;
	static LuaCSFunction opEqualsFunc;
	static LuaCSFunction toStringFunc;

	/// <summary>
	/// The RegFunction calls must sit between BeginClass and EndClass. The string names are what
	/// Lua code calls, so renaming one here breaks every script that uses it.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(NativeCall), typeof(MonoBehaviour));
		L.RegFunction("Create", createFunc ?? (createFunc = new LuaCSFunction(Create)));
		L.RegFunction("CallLua", callLuaFunc ?? (callLuaFunc = new LuaCSFunction(CallLua)));
		L.RegFunction("NativeCallLua", nativeCallLuaFunc ?? (nativeCallLuaFunc = new LuaCSFunction(NativeCallLua)));
		L.RegFunction("LoginFacebook", loginFacebookFunc ?? (loginFacebookFunc = new LuaCSFunction(LoginFacebook)));
		L.RegFunction("LogoutFacebook", logoutFacebookFunc ?? (logoutFacebookFunc = new LuaCSFunction(LogoutFacebook)));
		L.RegFunction("InviteFbFriends", inviteFbFriendsFunc ?? (inviteFbFriendsFunc = new LuaCSFunction(InviteFbFriends)));
		L.RegFunction("GetFBUserInfo", getFBUserInfoFunc ?? (getFBUserInfoFunc = new LuaCSFunction(GetFBUserInfo)));
		L.RegFunction("FBShare", fbShareFunc ?? (fbShareFunc = new LuaCSFunction(FBShare)));
		L.RegFunction("LogActiveApp", logActiveAppFunc ?? (logActiveAppFunc = new LuaCSFunction(LogActiveApp)));
		L.RegFunction("LogFBEvent", logFBEventFunc ?? (logFBEventFunc = new LuaCSFunction(LogFBEvent)));
		L.RegFunction("LogFBPurchase", logFBPurchaseFunc ?? (logFBPurchaseFunc = new LuaCSFunction(LogFBPurchase)));
		L.RegFunction("InitGooglePay", initGooglePayFunc ?? (initGooglePayFunc = new LuaCSFunction(InitGooglePay)));
		L.RegFunction("UnInitGooglePay", unInitGooglePayFunc ?? (unInitGooglePayFunc = new LuaCSFunction(UnInitGooglePay)));
		L.RegFunction("QueryInventory", queryInventoryFunc ?? (queryInventoryFunc = new LuaCSFunction(QueryInventory)));
		L.RegFunction("GetGLPrice", getGLPriceFunc ?? (getGLPriceFunc = new LuaCSFunction(GetGLPrice)));
		L.RegFunction("PayGoogle", payGoogleFunc ?? (payGoogleFunc = new LuaCSFunction(PayGoogle)));
		L.RegFunction("ConsumeAsync", consumeAsyncFunc ?? (consumeAsyncFunc = new LuaCSFunction(ConsumeAsync)));
		L.RegFunction("QueryPurchases", queryPurchasesFunc ?? (queryPurchasesFunc = new LuaCSFunction(QueryPurchases)));
		L.RegFunction("LoginGoogle", loginGoogleFunc ?? (loginGoogleFunc = new LuaCSFunction(LoginGoogle)));
		L.RegFunction("LogoutGoogle", logoutGoogleFunc ?? (logoutGoogleFunc = new LuaCSFunction(LogoutGoogle)));
		L.RegFunction("InitApplePay", initApplePayFunc ?? (initApplePayFunc = new LuaCSFunction(InitApplePay)));
		L.RegFunction("GetIOSPrice", getIOSPriceFunc ?? (getIOSPriceFunc = new LuaCSFunction(GetIOSPrice)));
		L.RegFunction("QueryProducts", queryProductsFunc ?? (queryProductsFunc = new LuaCSFunction(QueryProducts)));
		L.RegFunction("PayApple", payAppleFunc ?? (payAppleFunc = new LuaCSFunction(PayApple)));
		L.RegFunction("LoginWithApple", loginWithAppleFunc ?? (loginWithAppleFunc = new LuaCSFunction(LoginWithApple)));
		L.RegFunction("LineShareImage", lineShareImageFunc ?? (lineShareImageFunc = new LuaCSFunction(LineShareImage)));
		L.RegFunction("LineShareText", lineShareTextFunc ?? (lineShareTextFunc = new LuaCSFunction(LineShareText)));
		L.RegFunction("WhatsAppShareText", whatsAppShareTextFunc ?? (whatsAppShareTextFunc = new LuaCSFunction(WhatsAppShareText)));
		L.RegFunction("MessengerShareText", messengerShareTextFunc ?? (messengerShareTextFunc = new LuaCSFunction(MessengerShareText)));
		L.RegFunction("DoWithWebView", doWithWebViewFunc ?? (doWithWebViewFunc = new LuaCSFunction(DoWithWebView)));
		L.RegFunction("LoginOppo", loginOppoFunc ?? (loginOppoFunc = new LuaCSFunction(LoginOppo)));
		L.RegFunction("PayOppo", payOppoFunc ?? (payOppoFunc = new LuaCSFunction(PayOppo)));
		L.RegFunction("LoginVivo", loginVivoFunc ?? (loginVivoFunc = new LuaCSFunction(LoginVivo)));
		L.RegFunction("PayVivoCheckout", payVivoCheckoutFunc ?? (payVivoCheckoutFunc = new LuaCSFunction(PayVivoCheckout)));
		L.RegFunction("PayVivoSms", payVivoSmsFunc ?? (payVivoSmsFunc = new LuaCSFunction(PayVivoSms)));
		L.RegFunction("OpenCamera", openCameraFunc ?? (openCameraFunc = new LuaCSFunction(OpenCamera)));
		L.RegFunction("OpenImages", openImagesFunc ?? (openImagesFunc = new LuaCSFunction(OpenImages)));
		L.RegFunction("GetUUID", getUUIDFunc ?? (getUUIDFunc = new LuaCSFunction(GetUUID)));
		L.RegFunction("GetIMSI", getIMSIFunc ?? (getIMSIFunc = new LuaCSFunction(GetIMSI)));
		L.RegFunction("OpenFacebook", openFacebookFunc ?? (openFacebookFunc = new LuaCSFunction(OpenFacebook)));
		L.RegFunction("OpenApplication", openApplicationFunc ?? (openApplicationFunc = new LuaCSFunction(OpenApplication)));
		L.RegFunction("OpenSmsView", openSmsViewFunc ?? (openSmsViewFunc = new LuaCSFunction(OpenSmsView)));
		L.RegFunction("CaptureScreenshot", captureScreenshotFunc ?? (captureScreenshotFunc = new LuaCSFunction(CaptureScreenshot)));
		L.RegFunction("OpenShareView", openShareViewFunc ?? (openShareViewFunc = new LuaCSFunction(OpenShareView)));
		L.RegFunction("GetIPAddress", getIPAddressFunc ?? (getIPAddressFunc = new LuaCSFunction(GetIPAddress)));
		L.RegFunction("LogEvent", logEventFunc ?? (logEventFunc = new LuaCSFunction(LogEvent)));
		L.RegFunction("LogPurchase", logPurchaseFunc ?? (logPurchaseFunc = new LuaCSFunction(LogPurchase)));
		L.RegFunction("SetClipboard", setClipboardFunc ?? (setClipboardFunc = new LuaCSFunction(SetClipboard)));
		L.RegFunction("GetClipboard", getClipboardFunc ?? (getClipboardFunc = new LuaCSFunction(GetClipboard)));
		L.RegFunction("GetSchemeData", getSchemeDataFunc ?? (getSchemeDataFunc = new LuaCSFunction(GetSchemeData)));
		L.RegFunction("ClearSchemeData", clearSchemeDataFunc ?? (clearSchemeDataFunc = new LuaCSFunction(ClearSchemeData)));
		L.RegFunction("ShowDatepicker", showDatepickerFunc ?? (showDatepickerFunc = new LuaCSFunction(ShowDatepicker)));
		L.RegFunction("ShowTimepicker", showTimepickerFunc ?? (showTimepickerFunc = new LuaCSFunction(ShowTimepicker)));
		L.RegFunction("LogAFEvent", logAFEventFunc ?? (logAFEventFunc = new LuaCSFunction(LogAFEvent)));
		L.RegFunction("LogAFPurchase", logAFPurchaseFunc ?? (logAFPurchaseFunc = new LuaCSFunction(LogAFPurchase)));
		L.RegFunction("GetAttribute", getAttributeFunc ?? (getAttributeFunc = new LuaCSFunction(GetAttribute)));
		L.RegFunction("SetSdkUserId", setSdkUserIdFunc ?? (setSdkUserIdFunc = new LuaCSFunction(SetSdkUserId)));
		L.RegFunction("AddSceneData", addSceneDataFunc ?? (addSceneDataFunc = new LuaCSFunction(AddSceneData)));
		L.RegFunction("ReportEvent", reportEventFunc ?? (reportEventFunc = new LuaCSFunction(ReportEvent)));
		// __eq and __tostring are Lua metamethods, so == between two NativeCall objects and
		// tostring on one go through these shared handlers.
		L.RegFunction("__eq", opEqualsFunc ?? (opEqualsFunc = new LuaCSFunction(UnityObjectBinding.OpEquals)));
		L.RegFunction("__tostring", toStringFunc ?? (toStringFunc = new LuaCSFunction(ToLua.op_ToString)));
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback lets native Lua call this static method on ahead-of-time compiled
	/// platforms, and every wrapper below carries it. Create takes exactly one GameObject, checked
	/// through the non-generic CheckObject and then cast, and returns nothing to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Create(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.Create((GameObject)ToLua.CheckObject(L, 1, typeof(GameObject)));
			return 0;
		} catch (Exception e) {
			// Every wrapper ends this way: the C# exception becomes a Lua error, so a Lua pcall
			// can catch it and the exception does not leave this method.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Static, so both strings start at slot 1 with no receiver, as in NativeCall.CallLua(a, b).
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CallLua(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			NativeCall.CallLua(ToLua.CheckString(L, 1), ToLua.CheckString(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The only instance member bound here: slot 1 must hold a NativeCall object, so Lua calls it
	/// with a colon, and slot 2 holds the string. The count of 2 includes that object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NativeCallLua(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			NativeCall obj = (NativeCall)ToLua.CheckObject<NativeCall>(L, 1);
			obj.NativeCallLua(ToLua.CheckString(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Slot 1 must be a Lua function; it is handed to NativeCall as a LuaFunction, and this wrapper
	/// returns nothing to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoginFacebook(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.LoginFacebook(ToLua.CheckLuaFunction(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Zero-argument wrappers such as this one reject anything extra, so even LogoutFacebook(nil)
	/// fails the count check, because an explicit nil still occupies a slot.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LogoutFacebook(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			NativeCall.LogoutFacebook();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Picks the overload by argument count: two slots mean a string and a Lua function, and three
	/// mean a string, a string array and a Lua function.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InviteFbFriends(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);
			// Slot 1 is checked before the count, so a call with no arguments fails here as a type
			// error rather than with the message below.
			string arg0 = ToLua.CheckString(L, 1);
			if (count == 2) {
				NativeCall.InviteFbFriends(arg0, ToLua.CheckLuaFunction(L, 2));
				return 0;
			} else if (count == 3) {
				// The middle slot is read with CheckObjectArray<string>, so it must convert to a
				// string array.
				NativeCall.InviteFbFriends(arg0, ToLua.CheckObjectArray<string>(L, 2), ToLua.CheckLuaFunction(L, 3));
				return 0;
			}
			// Any other count, such as one or four, ends here as a Lua error naming the method.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: NativeCall.InviteFbFriends");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Exactly two slots: a string and then a Lua function, in that order; swapping them fails the
	/// type checks.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetFBUserInfo(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			NativeCall.GetFBUserInfo(ToLua.CheckString(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Five slots: four strings, then a Lua function in slot 5. C# evaluates the arguments left to
	/// right, so the first bad slot raises the error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FBShare(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 5);
			NativeCall.FBShare(ToLua.CheckString(L, 1), ToLua.CheckString(L, 2), ToLua.CheckString(L, 3), ToLua.CheckString(L, 4), ToLua.CheckLuaFunction(L, 5));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LogActiveApp(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			NativeCall.LogActiveApp();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Two overloads chosen by count. With two slots the second is a number narrowed to float; with
	/// three, the second and third are strings. LogFBEvent("x", 2.5) takes the float form.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LogFBEvent(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);
			string arg0 = ToLua.CheckString(L, 1);
			if (count == 2) {
				// The count alone picks this overload, so a non-numeric string in slot 2 of a
				// two-slot call is an error, not the string form.
				NativeCall.LogFBEvent(arg0, (float)LuaDLL.luaL_checknumber(L, 2));
				return 0;
			} else if (count == 3) {
				NativeCall.LogFBEvent(arg0, ToLua.CheckString(L, 2), ToLua.CheckString(L, 3));
				return 0;
			}
			// Counts other than 2 or 3 end here, so a lone name such as LogFBEvent("x") is
			// rejected.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: NativeCall.LogFBEvent");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Number first, then a string. The double from Lua is narrowed to float, so 19.99 reaches
	/// NativeCall as the nearest float, about 19.9899998.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LogFBPurchase(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			NativeCall.LogFBPurchase((float)LuaDLL.luaL_checknumber(L, 1), ToLua.CheckString(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes no arguments and pushes nothing back, so Lua gets no return value from it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitGooglePay(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			NativeCall.InitGooglePay();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Counterpart of InitGooglePay above; both take zero arguments, and this binding enforces no
	/// order between them.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnInitGooglePay(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			NativeCall.UnInitGooglePay();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Exactly one string argument; the wrapper pushes no result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int QueryInventory(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.QueryInventory(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// One of the few wrappers that returns a value: the string from NativeCall is pushed, and the
	/// 1 tells Lua there is one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetGLPrice(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			LuaDLL.lua_pushstring(L, NativeCall.GetGLPrice(ToLua.CheckString(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// One string argument and nothing pushed back; ConsumeAsync below has the same shape.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PayGoogle(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.PayGoogle(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ConsumeAsync(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.ConsumeAsync(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes no arguments, unlike QueryInventory and QueryProducts, which each need a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int QueryPurchases(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			NativeCall.QueryPurchases();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Unlike LoginFacebook and LoginWithApple, this takes no Lua function, so no callback is
	/// passed through this binding.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoginGoogle(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			NativeCall.LoginGoogle();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LogoutGoogle(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			NativeCall.LogoutGoogle();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Zero arguments, like InitGooglePay; no result is pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitApplePay(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			NativeCall.InitApplePay();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same shape as GetGLPrice: one string in, and one string result pushed back to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetIOSPrice(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			LuaDLL.lua_pushstring(L, NativeCall.GetIOSPrice(ToLua.CheckString(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// One string, as with QueryInventory; nothing is returned to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int QueryProducts(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.QueryProducts(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// One string argument, the same shape as PayGoogle.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PayApple(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.PayApple(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Slot 1 must be a Lua function, handed over as a LuaFunction just as in LoginFacebook.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoginWithApple(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.LoginWithApple(ToLua.CheckLuaFunction(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Exactly one string; with more or fewer arguments, CheckArgsCount raises a Lua error before
	/// NativeCall is reached.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LineShareImage(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.LineShareImage(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same single-string shape as LineShareImage; WhatsAppShareText below is identical in form.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LineShareText(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.LineShareText(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WhatsAppShareText(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.WhatsAppShareText(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Three strings, all required; there is no shorter overload as there is with OpenShareView.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MessengerShareText(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			NativeCall.MessengerShareText(ToLua.CheckString(L, 1), ToLua.CheckString(L, 2), ToLua.CheckString(L, 3));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// One string in slot 1, and no result pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoWithWebView(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.DoWithWebView(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The login wrappers here take no arguments and the pay wrappers take one string; none of them
	/// push a result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoginOppo(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			NativeCall.LoginOppo();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PayOppo(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.PayOppo(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoginVivo(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			NativeCall.LoginVivo();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// PayVivoCheckout and PayVivoSms each take one string and differ only in the NativeCall method
	/// they reach.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PayVivoCheckout(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.PayVivoCheckout(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PayVivoSms(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.PayVivoSms(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// OpenCamera takes nothing, while OpenImages below takes one boolean flag.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenCamera(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			NativeCall.OpenCamera();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The flag in slot 1 is read through luaL_checkboolean and passed on unchanged.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenImages(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.OpenImages(LuaDLL.luaL_checkboolean(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Takes nothing and pushes the returned string as the only result; GetIMSI below has the same
	/// shape.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetUUID(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			LuaDLL.lua_pushstring(L, NativeCall.GetUUID());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetIMSI(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			LuaDLL.lua_pushstring(L, NativeCall.GetIMSI());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// OpenFacebook, OpenApplication and OpenSmsView each take exactly one string and push nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenFacebook(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.OpenFacebook(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenApplication(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.OpenApplication(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenSmsView(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.OpenSmsView(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Zero arguments and one string result pushed back, so Lua sees whatever string
	/// CaptureScreenshot returns.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CaptureScreenshot(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			LuaDLL.lua_pushstring(L, NativeCall.CaptureScreenshot());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Two overloads chosen by count: two strings, or three strings with the extra one in slot 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenShareView(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);
			// Both leading strings are checked before the count, so OpenShareView("a") fails at
			// slot 2 as a type error rather than with the message below.
			string arg0 = ToLua.CheckString(L, 1);
			string arg1 = ToLua.CheckString(L, 2);
			if (count == 2) {
				NativeCall.OpenShareView(arg0, arg1);
				return 0;
			} else if (count == 3) {
				NativeCall.OpenShareView(arg0, arg1, ToLua.CheckString(L, 3));
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: NativeCall.OpenShareView");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Unlike the other getters, this takes a string argument; it returns one string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetIPAddress(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			LuaDLL.lua_pushstring(L, NativeCall.GetIPAddress(ToLua.CheckString(L, 1)));
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same dispatch as LogFBEvent: two slots select the string-and-float overload, three select
	/// three strings, and other counts raise the error below.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LogEvent(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);
			string arg0 = ToLua.CheckString(L, 1);
			if (count == 2) {
				NativeCall.LogEvent(arg0, (float)LuaDLL.luaL_checknumber(L, 2));
				return 0;
			} else if (count == 3) {
				NativeCall.LogEvent(arg0, ToLua.CheckString(L, 2), ToLua.CheckString(L, 3));
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: NativeCall.LogEvent");
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Mirrors LogFBPurchase: a number narrowed to float, then a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LogPurchase(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			NativeCall.LogPurchase((float)LuaDLL.luaL_checknumber(L, 1), ToLua.CheckString(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Paired with GetClipboard below: this one takes one string, while that one takes none and
	/// pushes a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetClipboard(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.SetClipboard(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClipboard(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			LuaDLL.lua_pushstring(L, NativeCall.GetClipboard());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// This wrapper calls only GetSchemeData; ClearSchemeData is a separate binding that Lua must
	/// call itself.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSchemeData(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			LuaDLL.lua_pushstring(L, NativeCall.GetSchemeData());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Zero arguments and no result; it is the counterpart to GetSchemeData above.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearSchemeData(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			NativeCall.ClearSchemeData();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// ShowDatepicker and ShowTimepicker below both take zero arguments and push nothing, so these
	/// wrappers hand Lua no value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowDatepicker(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			NativeCall.ShowDatepicker();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowTimepicker(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			NativeCall.ShowTimepicker();
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Unlike LogEvent and LogFBEvent, there is only one form: exactly three strings.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LogAFEvent(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			NativeCall.LogAFEvent(ToLua.CheckString(L, 1), ToLua.CheckString(L, 2), ToLua.CheckString(L, 3));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Same argument order as LogFBPurchase: a number narrowed to float, then a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LogAFPurchase(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			NativeCall.LogAFPurchase((float)LuaDLL.luaL_checknumber(L, 1), ToLua.CheckString(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// No arguments; the returned string is pushed as the single result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAttribute(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 0);
			LuaDLL.lua_pushstring(L, NativeCall.GetAttribute());
			return 1;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// One string in slot 1; nothing is returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSdkUserId(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.SetSdkUserId(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Slot 1 is a Lua number truncated toward zero by the int cast and then cast to
	/// Framework.SceneData, so 2.9 becomes 2. C# accepts any int as an enum value, so no range
	/// check happens here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddSceneData(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 2);
			NativeCall.AddSceneData((Framework.SceneData)(int)LuaDLL.luaL_checknumber(L, 1), ToLua.CheckString(L, 2));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// ReportEvent takes exactly one string, while the other event wrappers above take two or three
	/// values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReportEvent(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 1);
			NativeCall.ReportEvent(ToLua.CheckString(L, 1));
			return 0;
		} catch (Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

}
