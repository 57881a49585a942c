/*
 * Bridges Lua scripts to native platform features: the Facebook SDK, AppsFlyer events, Android
 * activity methods reached through JNI, a Sign in with Apple callback from native code, URL-scheme
 * sharing and a signed HTTP event report. Lua gets results in two ways. Most Facebook methods take
 * a LuaFunction and call it with an (int status, string message) pair. Other callbacks are parked
 * by name in the funcs dictionary and used up once by CallFunction. Messages arriving through
 * NativeCallLua go to a parked callback if one matches, otherwise to a function of the NativeAgent
 * Lua module. Create must run first, because the static methods that use _instance depend on it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AOT;
using LuaInterface;
using UnityEngine;
using UnityEngine.SceneManagement;
using Framework;
using Extension;
using Logger = Extension.Logger;

public class NativeCall : MonoBehaviour
{
    /// <summary>
    /// Lua module that CallLua addresses, so CallLua("X", a) runs NativeAgent.X(a).
    /// </summary>
    private const String LuaFile = "NativeAgent";
    private static NativeCall _instance;
    /// <summary>
    /// Fetched on the first CallLua and reused after that.
    /// </summary>
    private static LuaManager _luaMgr = null;
    /// <summary>
    /// One-shot Lua callbacks keyed by message name. AddFunction keeps at most one per name, and
    /// CallFunction removes an entry when it fires.
    /// </summary>
    private Dictionary<String, LuaFunction> funcs = new Dictionary<String, LuaFunction>();

    /// <summary>
    /// Status codes passed as the first argument to Facebook callbacks. The invite and share paths
    /// reuse the login codes, and the Apple sign-in JSON uses FB_Login_Success as its success code.
    /// </summary>
    private const int FB_Init_Failed = 1;
    private const int FB_Login_Cancel = 2;
    private const int FB_Login_Failed = 3;
    private const int FB_Login_Success = 0;

    public static void Create(GameObject go)
    {
        // Reuses an existing component, so calling Create twice on one GameObject does not add a
        // second NativeCall. _instance points at the object passed most recently.
        _instance = go.GetComponent<NativeCall>();
        if (_instance == null)
        {
            _instance = go.AddComponent<NativeCall>();
        }
    }

    public static void CallLua(String func, String args)
    {
        if (_luaMgr == null)
        {
            _luaMgr = ExtensionUtil.GetLuaManager();
        }
        _luaMgr.CallLuaFunction<String>(LuaFile + "." + func, args);
    }

    public void NativeCallLua(String str)
    {
        // A message with no '#' only works when a callback is registered under that name;
        // otherwise args[1] is out of range. Args may hold '#' themselves.
        String[] args = str.Split(new char[] { '#' }, 2);
        String name = args[0];
        // A parked callback wins over the Lua module function and is called with no arguments, so
        // args[1] is ignored in that case.
        if (!CallFunction(name))
        {
            CallLua(name, args[1]);
        }
    }

    /// <summary>
    /// Registering a second callback under a name disposes the first one, so it can never fire.
    /// </summary>
    private void AddFunction(String name, LuaFunction func)
    {
        LuaFunction old;
        if (funcs.TryGetValue(name, out old))
        {
            old.Dispose();
            funcs.Remove(name);
        }
        funcs.Add(name, func);
    }

    /// <summary>
    /// Takes the entry out before invoking it, so a callback that registers a new one under the
    /// same name during the call keeps the new one.
    /// </summary>
    private Boolean CallFunction(String name)
    {
        LuaFunction func;
        if (funcs.TryGetValue(name, out func))
        {
            funcs.Remove(name);
            func.CallOnce();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Argument-passing variant used by the Apple sign-in callback. Like the plain variant, it
    /// removes the entry before calling and then disposes the function after the call.
    /// </summary>
    private Boolean CallFunction<T>(String name, T args)
    {
        LuaFunction func;
        if (funcs.TryGetValue(name, out func))
        {
            funcs.Remove(name);
            func.Call(args);
            func.Dispose();
            return true;
        }
        return false;
    }

    #region Facebook
    /// <summary>
    /// Runs callback once FB.Init reports completion, or straight away if the SDK is already
    /// initialized. The completion path does not check for success, which is why every caller tests
    /// FB.IsInitialized again inside its callback. The second delegate only logs game pause and
    /// resume.
    /// </summary>
    private static void InitFacebook(System.Action callback)
    {
        if (!Facebook.Unity.FB.IsInitialized)
        {
            Facebook.Unity.FB.Init(
            delegate ()
            {
                callback();
            },
            delegate (bool isGameShown)
            {
                Logger.LogDebug("Game Resume & Pause:" + isGameShown);
            });
        }
        else
        {
            callback();
        }
    }

    /// <summary>
    /// Starts a fresh Facebook login asking for public_profile and email, first logging out any
    /// existing session. func receives (status, message), where the message is the SDK's raw result
    /// on success and an error text otherwise.
    /// </summary>
    public static void LoginFacebook(LuaFunction func)
    {
        InitFacebook(()=> {
            if (Facebook.Unity.FB.IsInitialized)
            {
                Facebook.Unity.FB.ActivateApp();
                List<string> permissions = new List<string>();
                permissions.Add("public_profile");
                permissions.Add("email");
                if (Facebook.Unity.FB.IsLoggedIn)
                {
                    LogoutFacebook();
                }

                // The checks run in order (null result, error text, cancel, empty raw result), so
                // the first match decides the status. For example, a result carrying both an error
                // and a cancel flag reports FB_Login_Failed.
                Facebook.Unity.FB.LogInWithReadPermissions(permissions, delegate (Facebook.Unity.ILoginResult result)
                {
                    if (result == null)
                    {
                        Logger.LogError("Facebook login failed:Result is null");
                        func.Call<int, string>(NativeCall.FB_Login_Failed, "Result is null");
                    }
                    else if (!string.IsNullOrEmpty(result.Error))
                    {
                        Logger.LogError("Facebook login Error:" + result.Error);
                        func.Call<int, string>(NativeCall.FB_Login_Failed, result.Error);
                    }
                    else if (result.Cancelled)
                    {
                        Logger.LogDebug("User canceled Facebook login");
                        func.Call<int, string>(NativeCall.FB_Login_Cancel, "Facebook login canceled!");
                    }
                    else if (string.IsNullOrEmpty(result.RawResult))
                    {
                        Logger.LogError("Facebook login exception:RawResult is empty!");
                        func.Call<int, string>(NativeCall.FB_Login_Failed, "Facebook RawResult is empty!");
                    }
                    else
                    {
                        Logger.LogDebug("User login Facebook success!");
                        func.Call<int, string>(NativeCall.FB_Login_Success, result.RawResult);
                    }
                });
            }
            else
            {
                Logger.LogError("Failed to Initialize Facebook SDK");
                func.Call<int, string>(NativeCall.FB_Init_Failed, "Init Facebook failed!");
            }
        });
    }

    public static void LogoutFacebook()
    {
        Facebook.Unity.FB.LogOut();
    }

    /// <summary>
    /// Sends an app request to friends filtered to app_non_users. The callback uses the same status
    /// sequence as login.
    /// </summary>
    public static void InviteFbFriends(string message, LuaFunction func)
    {
        InitFacebook(() =>
        {
            if (Facebook.Unity.FB.IsInitialized)
            {
                Facebook.Unity.FB.ActivateApp();
                List<object> filters = new List<object>();
                filters.Add("app_non_users");

                Facebook.Unity.FB.AppRequest(message, filters: filters, callback: delegate (Facebook.Unity.IAppRequestResult result)
                {
                    if (result == null)
                    {
                        Logger.LogError("Facebook invite failed:Result is null");
                        func.Call<int, string>(NativeCall.FB_Login_Failed, "Facebook result is null");
                    }
                    else if (!string.IsNullOrEmpty(result.Error))
                    {
                        Logger.LogError("Facebook invite Error:" + result.Error);
                        func.Call<int, string>(NativeCall.FB_Login_Failed, result.Error);
                    }
                    else if (result.Cancelled)
                    {
                        Logger.LogDebug("User canceled Facebook invite");
                        func.Call<int, string>(NativeCall.FB_Login_Cancel, "Facebook login canceled!");
                    }
                    else if (string.IsNullOrEmpty(result.RawResult))
                    {
                        Logger.LogError("Facebook invite exception:RawResult is empty!");
                        func.Call<int, string>(NativeCall.FB_Login_Failed, "Facebook RawResult is empty!");
                    }
                    else
                    {
                        Logger.LogDebug("User invite Facebook success!");
                        func.Call<int, string>(NativeCall.FB_Login_Success, result.RawResult);
                    }
                });
            }
            else
            {
                Logger.LogError("Failed to Initialize Facebook SDK");
                func.Call<int, string>(NativeCall.FB_Init_Failed, "Init Facebook failed!");
            }
        });
    }

    /// <summary>
    /// Overload that addresses the request to the given recipient ids instead of a filter.
    /// </summary>
    public static void InviteFbFriends(string message, string[] to, LuaFunction func)
    {
        InitFacebook(() =>
        {
            if (Facebook.Unity.FB.IsInitialized)
            {
                Facebook.Unity.FB.ActivateApp();
                Facebook.Unity.FB.AppRequest(message, to: to, callback: delegate (Facebook.Unity.IAppRequestResult result)
                {
                    if (result == null)
                    {
                        Logger.LogError("Facebook invite failed:Result is null");
                        func.Call<int, string>(NativeCall.FB_Login_Failed, "Facebook Result is null");
                    }
                    else if (!string.IsNullOrEmpty(result.Error))
                    {
                        Logger.LogError("Facebook invite Error:" + result.Error);
                        func.Call<int, string>(NativeCall.FB_Login_Failed, result.Error);
                    }
                    else if (result.Cancelled)
                    {
                        Logger.LogDebug("User canceled Facebook invite");
                        func.Call<int, string>(NativeCall.FB_Login_Cancel, "Facebook login canceled!");
                    }
                    else if (string.IsNullOrEmpty(result.RawResult))
                    {
                        Logger.LogError("Facebook invite exception:RawResult is empty!");
                        func.Call<int, string>(NativeCall.FB_Login_Failed, "Facebook RawResult is empty!");
                    }
                    else
                    {
                        Logger.LogDebug("User invite Facebook success!");
                        func.Call<int, string>(NativeCall.FB_Login_Success, result.RawResult);
                    }
                });
            }
            else
            {
                Logger.LogError("Failed to Initialize Facebook SDK");
                func.Call<int, string>(NativeCall.FB_Init_Failed, "Init Facebook failed!");
            }
        });
    }

    /// <summary>
    /// Runs a Graph API GET for query. func receives the raw JSON response, or an empty string when
    /// there is no result or the raw result is empty.
    /// </summary>
    public static void GetFBUserInfo(string query, LuaFunction func)
    {
        InitFacebook(() =>
        {
            if (Facebook.Unity.FB.IsInitialized)
            {
                Facebook.Unity.FB.ActivateApp();

                Facebook.Unity.FB.API(query, Facebook.Unity.HttpMethod.GET, delegate (Facebook.Unity.IGraphResult result)
                {
                    if (result != null && !string.IsNullOrEmpty(result.RawResult))
                    {
                        func.Call(result.RawResult);
                    }
                    else
                    {
                        Logger.LogError("Get Facebook user info failed:" + (result != null ? result.Error : "Result is null"));
                        func.Call(string.Empty);
                    }
                });
            }
        });
    }

    public static void FBShare(string appUrl, string title, string content, string photoUrl, LuaFunction func)
    {
        // Built before initialization, so a malformed appUrl throws UriFormatException here,
        // synchronously, before any SDK work.
        Uri gameUrl = new System.Uri(appUrl);
        InitFacebook(() =>
        {
            if (Facebook.Unity.FB.IsInitialized)
            {
                Facebook.Unity.FB.ActivateApp();

                Facebook.Unity.FB.ShareLink(gameUrl, title, content, null, callback: delegate (Facebook.Unity.IShareResult result)
                {
                    if (result == null)
                    {
                        Logger.LogError("Facebook share failed:Result is null");
                        func.Call<int, string>(NativeCall.FB_Login_Failed, "Facebook Result is null");
                    }
                    else if (!string.IsNullOrEmpty(result.Error))
                    {
                        Logger.LogError("Facebook share Error:" + result.Error);
                        func.Call<int, string>(NativeCall.FB_Login_Failed, result.Error);
                    }
                    else if (result.Cancelled)
                    {
                        Logger.LogDebug("User canceled Facebook share");
                        func.Call<int, string>(NativeCall.FB_Login_Cancel, "Facebook login canceled!");
                    }
                    else if (string.IsNullOrEmpty(result.RawResult))
                    {
                        Logger.LogError("Facebook share exception:RawResult is empty!");
                        func.Call<int, string>(NativeCall.FB_Login_Failed, "Facebook RawResult is empty!");
                    }
                    else
                    {
                        Logger.LogDebug("User share Facebook success!");
                        // Unlike the failure branches, success passes only the raw result string,
                        // with no status code.
                        func.Call(result.RawResult);
                    }
                });
            }
        });
    }

    public static void LogActiveApp()
    {
        InitFacebook(() =>
        {
            Facebook.Unity.FB.ActivateApp();
        });
    }

    /// <summary>
    /// With no key, only the event name is logged. With a key, the value defaults to "1" and is
    /// sent as that key's parameter, with a value-to-sum of 1.
    /// </summary>
    public static void LogFBEvent(string eventName, string eventKey, string eventValue)
    {
        InitFacebook(() =>
        {
            if (string.IsNullOrEmpty(eventKey))
            {
                Facebook.Unity.FB.LogAppEvent(eventName);
            }
            else
            {
                if (string.IsNullOrEmpty(eventValue))
                {
                    eventValue = "1";
                }
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(eventKey, eventValue);
                Facebook.Unity.FB.LogAppEvent(eventName, 1f, dic);
            }
        });
    }

    public static void LogFBEvent(string eventName, float eventValue)
    {
        InitFacebook(() =>
        {
            Facebook.Unity.FB.LogAppEvent(eventName, eventValue);
        });
    }

    public static void LogFBPurchase(float purchase, string currency)
    {
        InitFacebook(() =>
        {
            Facebook.Unity.FB.LogPurchase(purchase, currency, null);
        });
    }
    #endregion

    #region Android
    /// <summary>
    /// Looks up UnityPlayer.currentActivity on every call and invokes the named Java method on it.
    /// The using blocks release both Java references afterward.
    /// </summary>
    private static T Call<T>(String methodName, params object[] args)
    {
        using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity"))
            return obj.Call<T>(methodName, args);
    }

    private static void Call(String methodName, params object[] args)
    {
        using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity"))
            obj.Call(methodName, args);
    }

    /// <summary>
    /// Reaches a manager object through the activity's _getManagement, then calls mgrMethod on the
    /// object returned by mgrGetter.
    /// </summary>
    private static T CallMgr<T>(String mgrGetter, String mgrMethod, params object[] args)
    {
        // Two-step JNI chain: the activity's _getManagement returns a container, mgrGetter fetches
        // a manager from it, and mgrMethod runs on that manager. Each intermediate reference is
        // released when the call returns.
        using (AndroidJavaObject manage = Call<AndroidJavaObject>("_getManagement"))
        using (AndroidJavaObject mgr = manage.Call<AndroidJavaObject>(mgrGetter))
            return mgr.Call<T>(mgrMethod, args);
    }

    private static void CallMgr(String mgrGetter, String mgrMethod, params object[] args)
    {
        using (AndroidJavaObject manage = Call<AndroidJavaObject>("_getManagement"))
        using (AndroidJavaObject mgr = manage.Call<AndroidJavaObject>(mgrGetter))
            mgr.Call(mgrMethod, args);
    }
    #endregion

    #region Google Pay
    /// <summary>
    /// The Google Pay methods forward to the billing manager through CallMgr. Only GetGLPrice
    /// returns a value to C#.
    /// </summary>
    public static void InitGooglePay()
    {
        Logger.LogDebug("Google pay initialize!");
        CallMgr("_getBillingManager", "_initialize");
    }

    public static void UnInitGooglePay()
    {
        Logger.LogDebug("Google pay uninitialize!");
        CallMgr("_getBillingManager", "_uninitialize");
    }

    public static void QueryInventory(string json)
    {
        Logger.LogDebug(json);
        CallMgr("_getBillingManager", "_queryInventory", json);
    }

    public static string GetGLPrice(string sku)
    {
        // Blocking JNI call that returns whatever string the billing manager's _getPrice gives for
        // sku.
        return CallMgr<string>("_getBillingManager", "_getPrice", sku);
    }

    public static void PayGoogle(string json)
    {
        Logger.LogDebug(json);
        CallMgr("_getBillingManager", "_payByGoogle", json);
    }

    public static void ConsumeAsync(string purchaseToken)
    {
        Logger.LogDebug(purchaseToken);
        CallMgr("_getBillingManager", "_consumeAsync", purchaseToken);
    }

    public static void QueryPurchases()
    {
        CallMgr("_getBillingManager", "_queryPurchases");
    }
    #endregion

    #region Google Login
    public static void LoginGoogle()
    {
        Logger.LogDebug("Login Google");
        CallMgr("_getGoogleManager", "_doLogin");
    }

    public static void LogoutGoogle()
    {
        Logger.LogDebug("Logout Google");
        CallMgr("_getGoogleManager", "_doLogout");
    }
    #endregion

    #region IAP Pay
    public static void InitApplePay()
    {
        Logger.LogDebug("Apple pay initialize!");
    }

    public static string GetIOSPrice(string sku)
    {
        return string.Empty;
    }

    public static void QueryProducts(string json)
    {
        Logger.LogDebug(json);
    }

    public static void PayApple(string json)
    {
        Logger.LogDebug(json);
    }
    #endregion

    #region Login With Apple
    /// <summary>
    /// Sequential ANSI layout lets the native side pass this struct by value. Field order and types
    /// must match the native definition for the marshalling to line up.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    [Serializable]
    public struct UserInfo
    {
        public string userId;
        public string email;
        public string displayName;
        public string idToken;
        public string error;
        public UserDetectionStatus userDetectionStatus;
        public Int32 code;
    }

    [Serializable]
    public enum UserDetectionStatus
    {
        /// <summary>
        /// Explicit values keep the numbers stable both across marshalling and in the JSON that
        /// JsonUtility writes.
        /// </summary>
        LikelyReal = 0,
        Unknown = 1,
        Unsupported = 2
    }

    delegate void LoginCompleted([MarshalAs(UnmanagedType.Struct)]UserInfo info);
    const string LoginWithAppleCallback = "_LoginWithAppleCallback";

    /// <summary>
    /// The attribute lets native code call this static method under AOT compilation. It must stay
    /// static and match the LoginCompleted signature.
    /// </summary>
    [MonoPInvokeCallback(typeof(LoginCompleted))]
    static void LoginCompletedCallback([MarshalAs(UnmanagedType.Struct)]UserInfo info)
    {
        // A non-empty userId counts as success. The whole struct, with code set to 0, is
        // serialized to JSON by JsonUtility and handed to the callback parked by LoginWithApple.
        if (!string.IsNullOrEmpty(info.userId))
        {
            info.code = FB_Login_Success;
            String json = JsonUtility.ToJson(info);
            Logger.LogDebug("Login with Apple success:" + json);
            _instance.CallFunction<String>(LoginWithAppleCallback, json);
        }
        else
        {
            Logger.LogError("Login with Apple error:" + info.error);
            // Failure sends only a JSON object with code 1, which matches FB_Init_Failed's value.
            // The error text is logged but not passed to Lua.
            _instance.CallFunction<String>(LoginWithAppleCallback, "{\"code\":1}");
        }
    }

    public static void LoginWithApple(LuaFunction callback)
    {
        // Parks callback under _LoginWithAppleCallback, replacing any earlier one. It fires once,
        // when LoginCompletedCallback receives a result.
        _instance.AddFunction(LoginWithAppleCallback, callback);
    }

    #endregion

    #region Sns share
    public static void LineShareImage(string path)
    {
        Application.OpenURL(string.Format("line://msg/image/{0}", path));
    }

    public static void LineShareText(string text)
    {
        // Percent-encodes the text so spaces and reserved characters survive in the URL, for
        // example "a b&c" becomes "a%20b%26c".
        text = Uri.EscapeDataString(text);
        Application.OpenURL(string.Format("line://msg/text/{0}", text));
    }

    public static void WhatsAppShareText(string text)
    {
        text = Uri.EscapeDataString(text);
        Application.OpenURL(string.Format("whatsapp://send?text={0}", text));
    }

    public static void MessengerShareText(string title, string message, string url)
    {
        Call("_sendToMessenger", title, message, url);
    }
    #endregion

    #region webview
    /// <summary>
    /// http and https pages open in the in-app web view, which reports WebViewResult with code 0
    /// when it finishes; other schemes go to ExtensionUtil.OpenUrl.
    /// </summary>
    public static void DoWithWebView(string url)
    {
        if (url.StartsWith("http:") || url.StartsWith("https:"))
        {
            UIUniWebView webView = UIUniWebView.Create(()=>{
                // Goes through NativeCallLua, so a callback parked as WebViewResult takes the
                // close event first. Otherwise NativeAgent.WebViewResult receives {"code":0}.
                _instance.NativeCallLua("WebViewResult#{\"code\":0}");
            });
            webView.OpenWebView(url, 0, 0);
        }
        else
        {
            ExtensionUtil.OpenUrl(url);
        }
    }
    #endregion

    #region Oppo
    public static void LoginOppo()
    {
        Logger.LogDebug("Login Oppo");
        CallMgr("_getOppoManager", "_doLogin");
    }

    public static void PayOppo(String json)
    {
        Logger.LogDebug(json);
        CallMgr("_getOppoManager", "_doPay", json);
    }
    #endregion

    #region Vivo
    public static void LoginVivo()
    {
        Logger.LogDebug("Login Vivo");
        CallMgr("_getVivoManager", "_doLogin");
    }

    public static void PayVivoCheckout(String json)
    {
        Logger.LogDebug(json);
        CallMgr("_getVivoManager", "_doPaymentCheckout", json);
    }

    public static void PayVivoSms(String json)
    {
        Logger.LogDebug(json);
        CallMgr("_getVivoManager", "_doPaymentSms", json);
    }
    #endregion

    #region UUID
    public static void OpenCamera()
    {
        Logger.LogDebug("Select photo with camera");
        CallMgr("_getImageManager", "_openCamera");
    }

    public static void OpenImages(bool isFixedSize)
    {
        Logger.LogDebug("Select photo from image");
        CallMgr("_getImageManager", "_openImages", isFixedSize);
    }
    #endregion

    public static String GetUUID()
    {
        String imei = SystemInfo.deviceUniqueIdentifier;
        imei = Call<String>("_getUUID");
        return imei;
    }

    public static String GetIMSI()
    {
        return string.Empty;
    }

    public static void OpenFacebook(string url)
    {
        Call("_openFacebook", url);
    }

    public static void OpenApplication(string url)
    {
        Call("_openApplication", url);
    }

    public static void OpenSmsView(string message)
    {
        Call("_openSmsView", message);
    }

    public static string CaptureScreenshot()
    {
        // Unity writes the capture at the end of the frame, so the file at the returned path may
        // not exist yet when this returns.
        ScreenCapture.CaptureScreenshot(Application.persistentDataPath + "/CaptureScreenshot.png");
        return Application.persistentDataPath + "/CaptureScreenshot.png";
    }

    public static void OpenShareView(string title, string message, string url)
    {
        Call("_openShareView", title, message, url);
    }

    public static void OpenShareView(string title, string message)
    {
        // Passes an empty url so the Java method is called with three arguments in both overloads.
        Call("_openShareView", title, message, string.Empty);
    }

    public static string GetIPAddress(string host)
    {
        // Makes no network lookup. It returns host with the literal suffix &&ipv4 appended.
        return host + "&&ipv4";
    }

    #region FirebaseEvent

    public static void LogEvent(string eventName, string eventKey, string eventValue)
    {
        // Sends the same event to both Facebook and AppsFlyer. The float overload below sends only
        // to Facebook.
        LogFBEvent(eventName, eventKey, eventValue);
        LogAFEvent(eventName, eventKey, eventValue);
    }

    public static void LogEvent(string eventName, float eventValue)
    {
        LogFBEvent(eventName, eventValue);
    }

    public static void LogPurchase(float purchase, string currency)
    {
    }
    #endregion

    public static void SetClipboard(string text)
    {
        Call("_setClipboard", text);
    }

    public static string GetClipboard()
    {
        return Call<string>("_getClipboard");
    }

    public static string GetSchemeData()
    {
        return Call<string>("_getSchemeData");
    }

    public static void ClearSchemeData()
    {
        Call("_clearSchemeData");
    }

    public static void ShowDatepicker()
    {
        Call("_showDatepicker");
    }

    public static void ShowTimepicker()
    {
        Call("_showTimepicker");
    }

    public static void LogAFEvent(string eventName, string eventKey, string eventValue)
    {
        // Empty arguments are defaulted, so LogAFEvent("level_up", null, null) sends level_up with
        // the parameters {"level_up": "1"}.
        if (string.IsNullOrEmpty(eventKey))
        {
            eventKey = eventName;
        }
        if (string.IsNullOrEmpty(eventValue))
        {
            eventValue = "1";
        }
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add(eventKey, eventValue);
        AppsFlyerSDK.AppsFlyer.sendEvent(eventName, dic);
    }

    public static void LogAFPurchase(float purchase, string currency)
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("af_currency", currency);
        // The invariant culture keeps the decimal point, so 4.99 is sent as "4.99" even where the
        // device locale would write "4,99".
        eventValues.Add("af_revenue", purchase.ToString(System.Globalization.CultureInfo.InvariantCulture));
        eventValues.Add("af_quantity", "1");
        AppsFlyerSDK.AppsFlyer.sendEvent("af_purchase", eventValues);
    }

    public static string GetAttribute()
    {
        return AppsFlyerObjectScript.strAttribute;
    }

    public static void SetSdkUserId(string userId)
    {
        AppsFlyerSDK.AppsFlyer.setCustomerUserId(userId);
    }

    #region 统计
    public static void AddSceneData(Framework.SceneData key, string value)
    {
    }

    public static void ReportEvent(String data)
    {
        // The signature is the MD5 of EventKey followed by the base64 of the data bytes, while the
        // form carries data as plain text. The receiver must rebuild the same base64 from the same
        // bytes to verify it.
        byte[] bytes = System.Text.Encoding.Default.GetBytes(data);
        String encode = Convert.ToBase64String(bytes);
        String sign = ExtensionUtil.ComputeMd5(SecureChannel.EventKey + encode);
        // Coroutines need a MonoBehaviour, so this static method depends on Create having set
        // _instance.
        _instance.StartCoroutine(DoEvent(sign, data));
    }

    static System.Collections.IEnumerator DoEvent(String sign, String data)
    {
        WWWForm form = new WWWForm();
        form.AddField("sign", sign);
        form.AddField("data", data);

        // Posts the sign and data fields to AppConfig.ReportUrl. Yielding the WWW suspends the
        // coroutine until the request finishes, and either outcome is only logged.
        WWW www = new WWW(AppConfig.ReportUrl, form);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            Logger.LogDebug("Event report success:" + data);
        }
        else
        {
            Logger.LogDebug("Event report failure:" + www.error + ",  " + data);
        }
        www.Dispose();
        yield break;
    }
    #endregion
}
