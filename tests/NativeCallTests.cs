/*
 * Checks that NativeCall routes Lua calls to Facebook, Android activity methods, Apple login,
 * share URLs, a web view, event reporting and analytics. FB, AndroidJavaObject, Application and
 * AppsFlyer expose recording members (Calls, TestSetResult, SetResult, OpenedURLs, Events), so
 * each test scripts their answers first and then compares the recorded calls and the logged
 * callback lines.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using AppsFlyerSDK;
using Extension;
using Facebook.Unity;
using Framework;
using UnityEngine;
using Xunit;

public class NativeCallTests : BridgeTest
{
    /// <summary>
    /// Scripts the next Facebook login result, then waits only for a "login|" line logged after the
    /// current count, so an earlier login line cannot match.
    /// </summary>
    string Login(string raw, bool cancelled = false, string error = null)
    {
        FB.TestSetResult(raw, cancelled, error);
        int n = Logs.Count;
        Say("NativeCall.LoginFacebook(function(c, t) say('login', c, t) end)");
        return Next("login|", n);
    }

    [Fact]
    public void FacebookJobsReportTheirCodes()
    {
        StartGame();
        // Before Facebook is initialised, login and invite answer with code 1 and a message, while
        // the user-info request never answers.
        Say(@"local function cb(tag) return function(...) say(tag, ...) end end
NativeCall.LoginFacebook(cb('login')) NativeCall.InviteFbFriends('hi', cb('invite')) NativeCall.GetFBUserInfo('/me', cb('info'))");
        Assert.Equal("login|1|Init Facebook failed!", Next("login|"));
        Assert.Equal("invite|1|Init Facebook failed!", Next("invite|"));
        Host.RunFrames(3);
        Assert.DoesNotContain(Logs, l => l.StartsWith("info|"));

        FB.TestSetInitialized(true);
        // A successful login returns code 0 with the raw result and asks for the public_profile
        // and email read permissions.
        Assert.Equal("login|0|{\"id\":\"7\"}", Login("{\"id\":\"7\"}"));
        Assert.Equal(new[] { "public_profile", "email" }, (System.Collections.Generic.IEnumerable<string>)FB.Calls.Last(c => (string)c[0] == "LogInWithReadPermissions")[1]);
        Say(@"local function cb(tag) return function(...) say(tag, ...) end end
NativeCall.InviteFbFriends('hi', {'a', 'b'}, cb('invite2')) NativeCall.FBShare('https://game.example/app', 't', 'c', '', cb('share'))
NativeCall.GetFBUserInfo('/me', cb('info'))");
        Assert.Equal("invite2|0|{\"id\":\"7\"}", Next("invite2|"));
        Assert.Equal("share|{\"id\":\"7\"}", Next("share|"));
        Assert.Equal("info|{\"id\":\"7\"}", Next("info|"));
        // Only the invite that was given a recipient list passes it as the third recorded
        // argument.
        Assert.Equal(new[] { "a", "b" }, FB.Calls.Single(c => (string)c[0] == "AppRequest" && c[2] != null)[2]);

        // A cancelled login returns code 2 and also logs out. An error returns code 3 with the
        // error text, and an empty raw result returns code 3 with its own message. User info with
        // an empty result passes an empty string.
        Assert.Equal("login|2|Facebook login canceled!", Login(null, cancelled: true));
        Assert.Contains(FB.Calls, c => (string)c[0] == "LogOut");
        Assert.Equal("login|3|denied", Login(null, error: "denied"));
        Assert.Equal("login|3|Facebook RawResult is empty!", Login(""));
        Say("NativeCall.GetFBUserInfo('/me', function(t) say('info2', t) end)");
        Assert.Equal("info2|", Next("info2|"));
        // A share link that is not a URI throws from URI parsing, so pcall returns false with that
        // message.
        Say("say('bad uri', pcall(NativeCall.FBShare, 'no uri', 't', 'c', '', function() end))");
        Assert.Contains("bad uri|false|Invalid URI: The format of the URI could not be determined.", Logs);
    }

    [Fact]
    public void AndroidCallsReachTheActivity()
    {
        StartGame();
        // SetResult scripts what the named Java methods return to the Lua calls below.
        AndroidJavaObject.SetResult("_getPrice", "$0.99");
        AndroidJavaObject.SetResult("_getClipboard", "copied");
        AndroidJavaObject.SetResult("_getUUID", "u-1");
        Say(@"NativeCall.InitGooglePay() NativeCall.PayGoogle('{}') say('price', NativeCall.GetGLPrice('a')) NativeCall.LoginGoogle()
NativeCall.SetClipboard('hi') say('clip', NativeCall.GetClipboard()) NativeCall.OpenShareView('t', 'm') NativeCall.OpenImages(true)
say('uuid', NativeCall.GetUUID()) NativeCall.PayVivoSms('{}') NativeCall.MessengerShareText('t', 'm', 'u')");
        // The filter drops the lookup calls (currentActivity, _getManagement and the manager
        // getters) so that only the action calls remain, in call order. The missing third share
        // argument shows as empty, and the C# bool prints as True.
        Assert.Equal(new[] { "_getBillingManager._initialize()", "_getBillingManager._payByGoogle({})", "_getBillingManager._getPrice(a)",
            "_getGoogleManager._doLogin()", "currentActivity._setClipboard(hi)", "currentActivity._getClipboard()", "currentActivity._openShareView(t, m, )",
            "_getImageManager._openImages(True)", "currentActivity._getUUID()", "_getVivoManager._doPaymentSms({})", "currentActivity._sendToMessenger(t, m, u)" },
            AndroidJavaObject.Calls.Where(c => c.Method != "currentActivity" && c.Method != "_getManagement" && !c.Method.EndsWith("Manager")).Select(c => c.ToString()));
        Assert.Contains("price|$0.99", Logs);
        Assert.Contains("clip|copied", Logs);
        Assert.Contains("uuid|u-1", Logs);
    }

    [Fact]
    public void LoginWithAppleAnswersTheLastCallbackOnce()
    {
        StartGame();
        // The non-public callback is invoked by reflection in place of the native answer. The
        // first answer reaches the pending callback, and the second finds none and is dropped.
        // With two logins pending, only the newer callback hears the error, serialised as
        // {"code":1}.
        var answer = typeof(NativeCall).GetMethod("LoginCompletedCallback", BindingFlags.NonPublic | BindingFlags.Static);
        Say("NativeCall.LoginWithApple(function(j) say('apple', j) end)");
        answer.Invoke(null, new object[] { new NativeCall.UserInfo { userId = "u1", email = "a@b.example" } });
        answer.Invoke(null, new object[] { new NativeCall.UserInfo { userId = "u2" } });
        Say("NativeCall.LoginWithApple(function(j) say('old', j) end) NativeCall.LoginWithApple(function(j) say('new', j) end)");
        answer.Invoke(null, new object[] { new NativeCall.UserInfo { error = "no" } });
        Assert.Equal(new[] { "apple|{\"userId\":\"u1\",\"email\":\"a@b.example\",\"displayName\":\"\",\"idToken\":\"\",\"error\":\"\",\"userDetectionStatus\":0,\"code\":0}", "new|{\"code\":1}" },
            Logs.Where(l => l.Contains("|{")));
    }

    [Fact]
    public void ShareUrlsWebViewAndScreenshot()
    {
        StartGame();
        // The global NativeAgent.WebViewResult receives the web view's result. Line and WhatsApp
        // text is percent-encoded into the opened URLs, and the market link is opened as a URL.
        // The https page instead opens in a UIUniWebView on a new object, and closing it reports
        // code 0. The screenshot is written under persistentDataPath and its path is returned.
        Say(@"NativeAgent = { WebViewResult = function(s) say('web', s) end }
NativeCall.LineShareText('a b&c') NativeCall.LineShareImage('/p.png') NativeCall.WhatsAppShareText('hi there')
NativeCall.DoWithWebView('market://details') NativeCall.DoWithWebView('https://game.example/page')
say('shot', NativeCall.CaptureScreenshot())");
        Assert.Equal(new[] { "line://msg/text/a%20b%26c", "line://msg/image//p.png", "whatsapp://send?text=hi%20there", "market://details" }, Application.OpenedURLs);
        var view = GameObject.Find("New Game Object").GetComponent<UIUniWebView>();
        Assert.True(view.IsShown);
        Assert.Equal("https://game.example/page", view.Url);
        view.DeliverClose();
        Assert.False(view.IsShown);
        Assert.Contains("web|{\"code\":0}", Logs);
        string shot = Application.persistentDataPath + "/CaptureScreenshot.png";
        Assert.Contains("shot|" + shot, Logs);
        Assert.True(File.Exists(shot));
    }

    [Fact]
    public void ReportEventPostsSignAndData()
    {
        StartGame();
        // ReportUrl and EventKey are static, so finally restores them and no other test sees these
        // values.
        string url = AppConfig.ReportUrl;
        try
        {
            using (var ok = new TestHttpServer(200, "ok"))
            using (var down = new TestHttpServer(500, ""))
            {
                AppConfig.ReportUrl = ok.Url + "report";
                Say("Extension.SecureChannel.EventKey = 'k1' NativeCall.ReportEvent('{\"e\":\"a b\"}')");
                Assert.Equal("Event report success:{\"e\":\"a b\"}", Next("Event report"));
                // The sign is the MD5 of the event key followed by the Base64 of the data. The
                // POST body is form-encoded with the JSON URL-escaped.
                string sign = ExtensionUtil.ComputeMd5("k1" + Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"e\":\"a b\"}")));
                Assert.Equal("POST /report HTTP/1.1\nsign=" + sign + "&data=%7B%22e%22%3A%22a%20b%22%7D", ok.Got.Single());
                AppConfig.ReportUrl = down.Url;
                int n = Logs.Count;
                Say("NativeCall.ReportEvent('x')");
                // A 500 reply logs a failure line that holds the status and the data that was
                // sent.
                Assert.Equal("Event report failure:500 X,  x", Next("Event report", n));
            }
        }
        finally { AppConfig.ReportUrl = url; SecureChannel.EventKey = ""; }
    }

    [Fact]
    public void AnalyticsEventsReachAppsFlyerAndFacebook()
    {
        StartGame();
        AppsFlyerObjectScript.strAttribute = "organic";
        // Under de-DE the revenue must still be written as "1.5". An empty value becomes 1, and
        // the purchase adds a quantity of 1. LogEvent reaches AppsFlyer only for the keyed event.
        // Facebook receives both events, off the calling thread, so the test waits for two of
        // them: "open" with a value of 1 and k = "1", and "tap" with 2 and no parameters.
        InCulture("de-DE", () => Say(@"NativeCall.LogAFEvent('level', '', '') NativeCall.LogAFEvent('buy', 'item', 'sword') NativeCall.LogAFPurchase(1.5, 'USD')
NativeCall.LogEvent('open', 'k', '') NativeCall.LogEvent('tap', 2) NativeCall.SetSdkUserId('u9') say('attr', NativeCall.GetAttribute())"));
        Assert.Equal(new[] { "level:level=1", "buy:item=sword", "af_purchase:af_currency=USD,af_revenue=1.5,af_quantity=1", "open:k=1" },
            AppsFlyer.Events.Select(e => e.Key + ":" + string.Join(",", e.Value.Select(kv => kv.Key + "=" + kv.Value))));
        Assert.Equal("u9", AppsFlyer.CustomerUserId);
        Assert.Contains("attr|organic", Logs);
        Wait(() => FB.Calls.Count(c => (string)c[0] == "LogAppEvent") == 2);
        var events = FB.Calls.Where(c => (string)c[0] == "LogAppEvent").ToList();
        Assert.Equal(new object[] { "open", 1f }, events[0].Take(3).Skip(1));
        Assert.Equal("1", ((System.Collections.Generic.Dictionary<string, object>)events[0][3])["k"]);
        Assert.Equal(new object[] { "LogAppEvent", "tap", 2f, null }, events[1]);
    }
}
