// Stand-in for the Facebook SDK (Facebook.Unity): a sign-in service that does not initialise on
// this machine. FB.Init calls back (next frame) but IsInitialized stays false unless a test sets it
// with FB.TestSetInitialized; dialogs and Graph calls fail unless a test sets their answer with
// FB.TestSetResult. It is a stand-in, not the SDK.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Records every call in Calls and answers logins, app requests, Graph queries and shares with
    /// one shared result posted through Host, clearing all of it on Host reset; no call here checks
    /// IsInitialized, while the SDK refuses calls made before FB.Init.
    /// </summary>
    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IShareResult : IResult { }

    public class Result : ILoginResult, IAppRequestResult, IGraphResult, IShareResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
    }

    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public static class FB
    {
        // Every call, as { name, args... }.
        public static readonly List<object[]> Calls = new List<object[]>();
        static Result answer;

        static FB()
        {
            Host.OnReset += () => { IsInitialized = IsLoggedIn = false; answer = null; Calls.Clear(); };
        }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }

        public static void TestSetInitialized(bool initialized) { IsInitialized = initialized; }

        // The answer every later dialog or Graph call gets; without it they fail with an error.
        public static void TestSetResult(string rawResult, bool cancelled = false, string error = null)
        {
            answer = new Result { RawResult = rawResult, Cancelled = cancelled, Error = error };
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            Calls.Add(new object[] { "Init" });
            // onHideUnity is never called here, while the SDK calls it when its own interface
            // hides or shows the game.
            Host.Post(() => onInitComplete?.Invoke());
        }

        static void Answer<T>(FacebookDelegate<T> callback, string call, params object[] args) where T : IResult
        {
            var list = new List<object> { call };
            list.AddRange(args);
            Calls.Add(list.ToArray());
            var r = answer ?? new Result { Error = "Facebook is not available" };
            if (call == "LogInWithReadPermissions") IsLoggedIn = string.IsNullOrEmpty(r.Error) && !r.Cancelled;
            if (callback != null) Host.Post(() => callback((T)(IResult)r));
        }

        public static void ActivateApp() { Calls.Add(new object[] { "ActivateApp" }); }
        public static void LogOut() { IsLoggedIn = false; Calls.Add(new object[] { "LogOut" }); }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) =>
            Answer(callback, "LogInWithReadPermissions", permissions);

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            FacebookDelegate<IAppRequestResult> callback = null) =>
            Answer(callback, "AppRequest", message, to, filters);

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback) =>
            Answer(callback, "API", query, method);

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "",
            Uri photoURL = null, FacebookDelegate<IShareResult> callback = null) =>
            Answer(callback, "ShareLink", contentURL, contentTitle, contentDescription, photoURL);

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) =>
            Calls.Add(new object[] { "LogAppEvent", logEvent, valueToSum, parameters });

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null) =>
            Calls.Add(new object[] { "LogPurchase", logPurchase, currency, parameters });
    }
}
