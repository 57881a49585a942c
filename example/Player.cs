// The host's part of the game: it sets up what the game's scene would hold (the cameras under a UI Root, as NGUI
// keeps them), runs frames at 60 a second, prints what the loading view shows (the engine prints each log line), and
// answers the first-run dialog from standard input (y: Confirm, n: Cancel). It ends when the application quits, or
// once standard input has ended and the loading view has closed or shown a failure.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Framework;
using UnityEngine;

static class Player
{
    static GameObject NewObject(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    static string Label(Transform root, string path)
    {
        return root.Find(path).GetComponent<UILabel>().text;
    }

    static void Main()
    {
        var lines = new BlockingCollection<string>();
        new Thread(() => { string line; while ((line = Console.ReadLine()) != null) lines.Add(line); lines.CompleteAdding(); }) { IsBackground = true }.Start();

        var root = NewObject("UI Root", null, typeof(UIRoot)).transform;
        NewObject("Main Camera", root, typeof(Camera), typeof(UICamera)).tag = "MainCamera";
        NewObject("CameraScene", root, typeof(Camera), typeof(UICamera)).tag = "CameraScene";
        NewObject("CameraTips", root, typeof(Camera), typeof(UICamera)).tag = "CameraTips";
        NewObject("GameMain", null, typeof(GameMain));
        var loading = NewObject("LoadingView", null);
        var text = NewObject("LoadingText", loading.transform, typeof(UILabel)).GetComponent<UILabel>();
        var bar = NewObject("ProgressBar", loading.transform, typeof(UIProgressBar)).GetComponent<UIProgressBar>();
        loading.AddComponent<LoadingView>();
        var start = NewObject("StartView", null);
        NewObject("LoginBackground", start.transform);
        NewObject("LobbyBackground", start.transform);
        NewObject("MoreGameBackground", start.transform);
        start.AddComponent<StartView>();

        // The text the loading view shows when the data pack fails to extract (UITextUtils is internal to the game).
        string shown = null, failed = (string)typeof(LoadingView).Assembly.GetType("UITextUtils").GetMethod("Get").Invoke(null, new object[] { "游戏资源加载失败..." });
        Transform dialog = null;
        while (!Host.QuitRequested)
        {
            Host.Frame();
            Thread.Sleep(1000 / 60);
            bool done = loading == null || text.text == failed;
            string now = loading == null ? "loading view closed" : string.Format("{0} {1:0.00}", text.text, bar.value);
            if ((loading == null || loading.activeSelf) && now != shown) Console.WriteLine(shown = now);
            if (done && lines.IsCompleted) Application.Quit();
            if (done || dialog != null && dialog.gameObject.activeSelf) continue;
            dialog = loading.transform.Find("ConfirmView(Clone)");
            if (dialog == null || !dialog.gameObject.activeSelf) continue;
            Console.WriteLine("[{0}] {1} ({2}: y, {3}: n)", Label(dialog, "LbTitle"), Label(dialog, "LbMessage"),
                Label(dialog, "BtnSubmit/Label"), Label(dialog, "BtnCancel/Label"));
            string answer;
            do { lines.TryTake(out answer, -1); } while (answer != null && answer.Trim() != "y" && answer.Trim() != "n");
            UICamera.Click(dialog.Find(answer != null && answer.Trim() == "y" ? "BtnSubmit" : "BtnCancel").gameObject);
        }
        Host.Frame();
    }
}
