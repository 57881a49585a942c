/*
 * Runs the game from a clean data path and checks the first-run extraction of the packed files,
 * the confirm dialog that guards it, and recovery after an extraction fails. Version.lua under the
 * data path runs on each start, so replacing it is how a later start is observed.
 */
using System.Collections.Generic;
using System.IO;
using Framework;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstStartExtractsThePackAndSecondStartSkipsIt()
    {
        StartGame();
        Assert.True(File.Exists(DataPath + "game.txt"));
        Assert.True(File.Exists(DataPath + "lua/Version.lua"));
        Assert.Null(GameObject.Find("LoadingView"));

        File.Delete(DataPath + "lua/Version.lua");
        // Seeing the second line logged proves the second start ran this file rather than
        // extracting a fresh copy over it.
        File.WriteAllText(DataPath + "lua/Version.lua", "Version = {} function Version.OnVersion() Extension.ExtensionUtil.GetAppManager():NotifyUpdateComplete() Extension.XDebug.Log('second') end");
        Restart();
        StartGame();
        Assert.Contains("second", Logs);
    }

    [Fact]
    public void TheDialogShowsItsTextsAndCancelQuits()
    {
        // confirm: false answers the dialog with Cancel, which requests a quit; after one more
        // frame GameMain is gone and nothing was extracted.
        StartGame(confirm: false);
        var dialog = LoadingView.transform.Find("ConfirmView(Clone)");
        string Text(string path) => dialog.Find(path).GetComponent<UILabel>().text;
        Assert.Equal(new[] { "System Hint", "Cancel", "Confirm" }, new[] { Text("LbTitle"), Text("BtnCancel/Label"), Text("BtnSubmit/Label") });
        Assert.StartsWith("First time entering game", Text("LbMessage"));
        Assert.True(Host.QuitRequested);
        Host.Frame();
        Assert.True(GameObject.Find("GameMain") == null);
        Assert.False(File.Exists(DataPath + "game.txt"));
    }

    [Fact]
    public void AFailedExtractionShowsOnTheLoadingViewAndTheNextStartAsksAgain()
    {
        // Builds GameMain and a bare LoadingView by hand instead of StartGame, so a message
        // listener can be added before the dialog is confirmed.
        NewObject("GameMain", null, typeof(GameMain));
        LoadingView = NewObject("LoadingView", null);
        var text = NewObject("LoadingText", LoadingView.transform, typeof(UILabel)).GetComponent<UILabel>();
        var bar = NewObject("ProgressBar", LoadingView.transform, typeof(UIProgressBar)).GetComponent<UIProgressBar>();
        LoadingView.AddComponent<LoadingView>();
        Transform dialog = null;
        Wait(() => (dialog = LoadingView.transform.Find("ConfirmView(Clone)")) != null);
        var shown = new List<string>();
        // A directory where Version.lua must be written makes the extraction fail; the listener
        // also records the loading text shown with each message.
        AppSystem.Instance.Messenger.AddListener(m => { Directory.CreateDirectory(DataPath + "lua/Version.lua"); shown.Add(text.text); });
        UICamera.Click(dialog.Find("BtnSubmit").gameObject);
        Wait(() => text.text == "Failed to load the game...");
        Assert.Equal("Extracting the files...Not consuming your network traffic.", shown[0]);
        // After the failure the view stays up and the bar stays under 0.9.
        Host.RunFrames(3);
        Assert.True(LoadingView.activeSelf);
        Assert.InRange(bar.value, 0f, 0.9f);

        // The next start asks again and this time the file is written.
        Restart();
        StartGame();
        Assert.True(File.Exists(DataPath + "lua/Version.lua"));
    }
}
