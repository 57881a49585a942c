// Shared set-up of the tests: each test gets a fresh engine, its own working folder (the game's data path
// "c:/GameFramework/" lies below it) and its own PlayerPrefs; StartGame sets up the scene as example/Player
// does (the cameras under a UI Root) and starts the game through GameMain.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Extension;
using Framework;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> Logs = new List<string>();
    protected GameObject LoadingView, Root;

    protected GameTest()
    {
        Directory.CreateDirectory(Dir);
        Environment.CurrentDirectory = Dir;
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Dir, "data"));
        Restart();
    }

    /// <summary>A new start of the program: the engine and the game's singletons are cleared, files and PlayerPrefs stay.</summary>
    protected void Restart()
    {
        Host.Reset();
        typeof(AppSystem).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Application.logMessageReceived += OnLog;
    }

    void OnLog(string message, string stackTrace, LogType type) { lock (Logs) Logs.Add(message); }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Host.Reset();
        Environment.CurrentDirectory = Path.GetTempPath();
        try { Directory.Delete(Dir, true); } catch (IOException) { }
    }

    protected static GameObject NewObject(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    /// <summary>Sets up the scene as example/Player does, starts the game and, on a first run, answers the dialog.</summary>
    protected void StartGame(bool confirm = true)
    {
        Root = NewObject("UI Root", null, typeof(UIRoot));
        NewObject("Main Camera", Root.transform, typeof(Camera), typeof(UICamera)).tag = "MainCamera";
        NewObject("CameraScene", Root.transform, typeof(Camera), typeof(UICamera)).tag = "CameraScene";
        NewObject("CameraTips", Root.transform, typeof(Camera), typeof(UICamera)).tag = "CameraTips";
        NewObject("GameMain", null, typeof(GameMain));
        LoadingView = NewObject("LoadingView", null);
        NewObject("LoadingText", LoadingView.transform, typeof(UILabel));
        NewObject("ProgressBar", LoadingView.transform, typeof(UIProgressBar));
        LoadingView.AddComponent<LoadingView>();
        var start = NewObject("StartView", null);
        foreach (var name in new[] { "LoginBackground", "LobbyBackground", "MoreGameBackground" }) NewObject(name, start.transform);
        start.AddComponent<StartView>();
        Transform dialog = null;
        Wait(() => LoadingView == null || (dialog = LoadingView.transform.Find("ConfirmView(Clone)")) != null);
        if (dialog == null) return;
        UICamera.Click(dialog.Find(confirm ? "BtnSubmit" : "BtnCancel").gameObject);
        if (confirm) Wait(() => LoadingView == null);
    }

    /// <summary>Runs frames until done() holds, sleeping a little between them so worker threads and sockets progress.</summary>
    protected static void Wait(Func<bool> done, int seconds = 10)
    {
        var end = DateTime.UtcNow.AddSeconds(seconds);
        while (!done())
        {
            if (DateTime.UtcNow > end) throw new TimeoutException("condition not reached");
            Host.Frame();
            Thread.Sleep(1);
        }
    }

    protected static string DataPath => ExtensionUtil.GetDataPath();

    /// <summary>The logged lines that start with prefix, without it, joined by commas.</summary>
    protected string Got(string prefix) => string.Join(",", Logs.Where(l => l.StartsWith(prefix)).Select(l => l.Substring(prefix.Length)));

    /// <summary>Runs a Lua chunk the way the game runs its scripts: a file on the Lua search path, through LuaManager.</summary>
    protected static void Lua(string code)
    {
        File.WriteAllText(DataPath + "lua/TestChunk.lua", code);
        ExtensionUtil.GetLuaManager().RunFile("TestChunk");
    }

    /// <summary>Lua with U (ExtensionUtil), F (GameObject.Find) and Log (XDebug.Log) at hand.</summary>
    protected static void L(string code) { Lua("local U, F, Log = Extension.ExtensionUtil, UnityEngine.GameObject.Find, Extension.XDebug.Log\n" + code); }
}
