/*
 * Runs Lua through the bridge and checks two things: that each bound module exposes its types, and
 * that calls, properties, events and errors cross correctly between Lua and C#. Each say(...) in
 * the Lua chunks logs its arguments joined by '|', and the asserts look for those lines in Logs.
 */
using System;
using System.Linq;
using Extension;
using Framework;
using LuaInterface;
using UnityEngine;
using Xunit;

public class BindingTests : BridgeTest
{
    /// <summary>
    /// Builds Lua that asserts each space-separated name is a table in the module, using the name
    /// as the assert message so that a missing binding is named in the error.
    /// </summary>
    static string Reach(string module, string names) =>
        $"for n in ('{names}'):gmatch('%S+') do assert(type({module}[n]) == 'table', n) end\n";

    [Fact]
    public void RootModule()
    {
        StartGame();
        Say(Reach("_G", "NativeCall UIBalloonMove UISliderValue UISliderRange MotionArgs UICustomAnimator UIFlowUV UISpriteFillAmount UILineDrawer UIDebugView UILbNumAnim")
            + Reach("Framework", "SocketCipher CryptoHelper") + @"
local m = MotionArgs.New() m.duration = 2.5 say('get', m.duration)
NativeAgent = { Ping = function(s) say('ping', s) end }
UnityEngine.GameObject.Find('GameMain'):GetComponent('NativeCall'):NativeCallLua('Ping#hi')
NativeCall.OpenShareView('t', 'm') NativeCall.OpenShareView('t', 'm', 'u')
NativeCall.LoginFacebook(function(c, t) say('fb', c, t) end)
say('err', pcall(NativeCall.FBShare, 'no uri', 't', 'c', '', nil))");
        Assert.Contains("get|2.5", Logs);
        // NativeCallLua('Ping#hi') reaches NativeAgent.Ping with 'hi'.
        Assert.Contains("ping|hi", Logs);
        // OpenShareView called with two arguments reaches the Android activity with an empty third
        // argument.
        Assert.Equal(new[] { "currentActivity._openShareView(t, m, )", "currentActivity._openShareView(t, m, u)" },
            AndroidJavaObject.Calls.Where(c => c.Method == "_openShareView").Select(c => c.ToString()));
        // Facebook login reports code 1 in this host. FBShare's URI check raises an error that
        // pcall hands back as false plus the message.
        Assert.Equal("fb|1|Init Facebook failed!", Next("fb|"));
        Assert.Contains("err|false|Invalid URI: The format of the URI could not be determined.", Logs);
    }

    [Fact]
    public void LuaInterfaceModule()
    {
        StartGame();
        Say(Reach("LuaInterface", "EventObject LuaMethod LuaField LuaConstructor") + "function Probe(m, f) P = { m = m, f = f } end function Probe2(c) P.c = c end");
        var lua = ExtensionUtil.GetLuaManager();
        // Passes Lua bare reflection wrappers for a method, a property and a constructor. The
        // constructor builds a MotionArgs, setting MoveSpeed to 4 also shows up in duration, and
        // WriteInt through the wrapper leaves 4 bytes. After Destroy the method wrapper can no
        // longer be called.
        lua.CallLuaFunction("Probe", new LuaMethod(typeof(ByteBuffer).GetMethod("WriteInt")), new LuaField(typeof(MotionArgs).GetProperty("MoveSpeed")));
        lua.CallLuaFunction("Probe2", new LuaConstructor(typeof(MotionArgs).GetConstructor(Type.EmptyTypes)));
        Say(@"local a = P.c:Call() P.f:Set(a, 4) say('field', P.f:Get(a), a.duration)
local b = Framework.ByteBuffer.New() P.m:Call(b, 258) say('method', b:GetLength())
local A = UnityEngine.Application
local function h(msg, st, t) if msg == 'ev' then say('event', t) end end
A.logMessageReceived = A.logMessageReceived + h Extension.XDebug.LogError('ev')
A.logMessageReceived = A.logMessageReceived - h Extension.XDebug.LogError('ev')
say('err', pcall(function() return A.logMessageReceived + 5 end))
P.m:Destroy() say('destroyed', (pcall(P.m.Call, P.m, b, 1)))");
        Assert.Contains("field|4|4", Logs);
        Assert.Contains("method|4", Logs);
        // LogError reaches the handler with type 0, Unity's LogType.Error, only while the handler
        // is attached. Adding a number to the event fails with a message naming the delegate type.
        Assert.Single(Logs, "event|0");
        Assert.Contains(Logs, l => l.StartsWith("err|false|") && l.Contains("UnityEngine.Application+LogCallback"));
        Assert.Contains("destroyed|false", Logs);
    }

    [Fact]
    public void UnityEngineModule()
    {
        StartGame();
        Say(Reach("UnityEngine", "Object Component Behaviour MonoBehaviour GameObject Transform AudioClip Application Time PlayerPrefs Screen") + @"
local G = UnityEngine.GameObject
local p, a, b = G.New('parent'), G.New('a'), G.New()
p.transform.localPosition = { x = 10, y = 0, z = 0 } a.transform.localPosition = { x = 1, y = 0, z = 0 } b.transform.localPosition = a.transform.localPosition
b.name = 'b' .. b.name
a.transform:SetParent(G.Find('parent').transform) b.transform:SetParent(p.transform, false)
say('pos', a.transform.localPosition.x, b.transform.localPosition.x, b.transform.position.x, p.transform.childCount, b.name)
local A = UnityEngine.Application
A.logMessageReceived = A.logMessageReceived + function(msg, st, t) if msg == 'ev' then say('event', t) end end
Extension.XDebug.Log('ev')
say('err', pcall(p.transform.GetChild, p.transform, 5))");
        // SetParent keeps world position by default, so a, at world 1 under the parent at 10, gets
        // local -9, while b with false keeps local 1 and lands at world 11. GameObject.New() with
        // no name gives 'New Game Object', and XDebug.Log arrives as type 3, LogType.Log.
        Assert.Contains("pos|-9|1|11|2|bNew Game Object", Logs);
        Assert.Contains("event|3", Logs);
        Assert.Contains(Logs, l => l.StartsWith("err|false|Index was out of range."));
    }

    [Fact]
    public void FrameworkModule()
    {
        StartGame();
        Say(Reach("Framework", "AppConfig ByteBuffer AppManager ViewManager GameManager SoundManager NetManager ResManager LoadManager ClosableView ManagerComponent ManagerAccessBehaviour") + @"
local B = Framework.ByteBuffer
local b = B.New() b:WriteInt(258) b:WriteString('hi')
local c = B.New(b:ToArray()) say('buf', c:ReadInt(), c:ReadString())
local sm = Extension.ExtensionUtil.GetSoundManager() sm.musicEnable = false say('music', sm.musicEnable)
Extension.ExtensionUtil.GetLoadManager():LoadAsset('pack', '1', 'file:///none/pack.zip', function(s, v) say('load', s, v) end)
say('err', pcall(c.ReadInt, c))");
        // 258 written as an int and 'hi' as a string read back unchanged. The LoadAsset callback
        // for a file that doesn't exist comes back with 2 and 0, and reading past the end fails
        // with an end-of-stream message.
        Assert.Contains("buf|258|hi", Logs);
        Assert.Contains("music|false", Logs);
        Assert.Equal("load|2|0", Next("load|2"));
        Assert.Contains(Logs, l => l.StartsWith("err|false|") && l.Contains("end of the stream"));
    }

    [Fact]
    public void ExtensionModule()
    {
        StartGame();
        var click = NewObject("button", null);
        try
        {
            Say(Reach("Extension", "XDebug DeviceInfo SecureChannel ExtensionUtil GameObjectExtensions UnitySpriteHelper") + @"
local U, E = Extension.ExtensionUtil, Extension.GameObjectExtensions
local go = UnityEngine.GameObject.New('ext') E.SetLocalPositionX(go, 5) say('x', E.GetLocalPosition(go).x, U.GetDataPath())
Extension.SecureChannel.EventKey = 'key' say('key', Extension.SecureChannel.EventKey)
U.OpenWebUrl('market://a') U.OpenWebUrl('market://b', function() end)
U.AddClickListener(function(g) say('click', g.name) end)
say('err', pcall(U.ComputeFileMd5, 'none'))");
            // UICamera.Click on the button reaches the Lua listener with that object. EventKey is
            // static, so finally restores it for later tests.
            UICamera.Click(click);
        }
        finally { SecureChannel.EventKey = ""; }
        Assert.Contains("x|5|c:/GameFramework/", Logs);
        Assert.Contains("key|key", Logs);
        // OpenWebUrl opens each URL whether or not a callback is given.
        Assert.Equal(new[] { "market://a", "market://b" }, Application.OpenedURLs);
        Assert.Contains("click|button", Logs);
        Assert.Contains(Logs, l => l.StartsWith("err|false|md5file() fail"));
    }
}
