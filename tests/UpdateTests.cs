/*
 * Drives the update and asset download paths of the app and load managers against TestHttpServer,
 * checking the loading view's text and progress and the files written under the data path. Zip
 * builds one-entry archives to serve; SetVersion swaps in a Version.lua whose OnVersion starts a
 * download, which Restart then StartGame runs. The server's Hold keeps half of each answer back
 * until a mid-download progress or state has been seen, so each test observes an in-between step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Framework;
using UnityEngine;
using Xunit;

public class UpdateTests : GameTest
{
    static byte[] Zip(string name, string text)
    {
        var ms = new MemoryStream();
        // The archive must be disposed before ToArray so its central directory is written; the
        // writer closes first, flushing the entry.
        using (var zip = new ZipArchive(ms, ZipArchiveMode.Create))
        using (var w = new StreamWriter(zip.CreateEntry(name).Open())) w.Write(text);
        return ms.ToArray();
    }

    /// <summary>
    /// Braces are doubled because the text goes through string.Format; {0} is the URL, and the
    /// progress text shows the 800 as 800K.
    /// </summary>
    const string Download = "Version = {{}} function Version.OnVersion() Extension.ExtensionUtil.GetAppManager():DownloadGameRes('{0}', 800) end";

    void SetVersion(string code)
    {
        File.Delete(DataPath + "lua/Version.lua");
        File.WriteAllText(DataPath + "lua/Version.lua", code);
    }

    [Fact]
    public void VersionDownloadsTheUpdateWithProgressAndRunsAgain()
    {
        using (var http = new TestHttpServer())
        {
            http.Files["up.zip"] = Zip("lua/Version.lua", "Version = {} function Version.OnVersion() Extension.XDebug.Log('updated') Extension.ExtensionUtil.GetAppManager():NotifyUpdateComplete() end");
            StartGame();
            SetVersion(string.Format(Download, http.Url + "up.zip"));
            Restart();
            var shown = new List<KeyValuePair<string, float>>();
            // The second half of up.zip is held until a progress value strictly between 0 and 0.9
            // has been recorded, so at least one mid-download step is seen.
            http.Hold = _ => { lock (shown) return shown.Any(p => p.Value > 0 && p.Value < 0.9f); };
            // The listener records the loading text and bar value for each update_message.
            Host.Post(() => AppSystem.Instance.Messenger.AddListener(m =>
            {
                if (m.eventKey != "update_message") return;
                lock (shown) shown.Add(new KeyValuePair<string, float>(LoadingView.transform.Find("LoadingText").GetComponent<UILabel>().text, LoadingView.transform.Find("ProgressBar").GetComponent<UIProgressBar>().value));
            }));
            StartGame();
            Assert.Contains("updated", Logs);
            // From Downloading files... the bar starts at 0, later texts show a count out of 800K,
            // and the values never go down.
            var download = shown.SkipWhile(p => p.Key != "Downloading files...").ToList();
            Assert.Equal(0f, download[0].Value);
            download = download.SkipWhile(p => !p.Key.Contains("/")).ToList();
            Assert.Contains(download, p => p.Key.EndsWith("K/800K") && p.Value > 0 && p.Value < 0.9f);
            Assert.Equal(download.Select(p => p.Value).OrderBy(v => v), download.Select(p => p.Value));
        }
    }

    [Fact]
    public void FailedUpdatesShowOnTheLoadingView()
    {
        using (var http = new TestHttpServer())
        {
            http.Files["bad.zip"] = Encoding.ASCII.GetBytes("not a zip");
            StartGame();
            // A refused URL fails with one of two texts; then a broken zip gives Failed to
            // download the files... with the bar full, and the view stays shown.
            SetVersion(string.Format(Download, TestHttpServer.Refused() + "x.zip"));
            Restart();
            NewObject("GameMain", null, typeof(GameMain));
            LoadingView = NewObject("LoadingView", null);
            var text = NewObject("LoadingText", LoadingView.transform, typeof(UILabel)).GetComponent<UILabel>();
            var bar = NewObject("ProgressBar", LoadingView.transform, typeof(UIProgressBar)).GetComponent<UIProgressBar>();
            LoadingView.AddComponent<LoadingView>();
            Wait(() => text.text == "Download error!" || text.text == "Failed to download the files...");
            text.text = "";
            Lua("Extension.ExtensionUtil.GetAppManager():DownloadGameRes('" + http.Url + "bad.zip', 800)");
            Wait(() => text.text == "Failed to download the files...");
            Assert.Equal(1f, bar.value);
            Host.RunFrames(3);
            Assert.True(LoadingView.activeSelf);
        }
    }

    [Fact]
    public void LoadAssetReportsProgressAndDoneAndKeepsTheVersion()
    {
        using (var http = new TestHttpServer())
        {
            http.Files["cards.zip"] = Zip("res/cards.ass/deck.txt", "A K Q");
            // The zip's second half waits for the load 0 log, so the progress state is seen before
            // the done state 1.
            http.Hold = _ => { lock (Logs) return Logs.Contains("load 0"); };
            StartGame();
            Lua("local lm = Extension.ExtensionUtil.GetLoadManager() Extension.XDebug.Log('fresh ' .. tostring(lm:IsAssetUpToDate('cards', 'v2')))" +
                "lm:LoadAsset('cards', 'v2', '" + http.Url + "cards.zip', function(state, value) Extension.XDebug.Log('load ' .. state) if state == 1 then Extension.XDebug.Log('done ' .. value .. ' ' .. tostring(lm:IsAssetUpToDate('cards', 'v2')) .. tostring(lm:IsAssetUpToDate('cards', 'v3'))) end end)");
            Wait(() => Logs.Contains("load 1"));
            // fresh false comes before load 0, and load 0 may repeat, hence Distinct.
            Assert.Equal(new[] { "fresh false", "load 0" }, Logs.Where(l => l.StartsWith("fresh") || l == "load 0").Distinct());
            // Done reports value 1, v2 now current and v3 not.
            Assert.Contains("done 1 truefalse", Logs);
            Assert.Equal("A K Q", File.ReadAllText(DataPath + "res/cards.ass/deck.txt"));
        }
    }

    [Fact]
    public void FailedAssetLoadsReport2AndKeepTheOldVersion()
    {
        using (var http = new TestHttpServer())
        {
            http.Files["bad.zip"] = Encoding.ASCII.GetBytes("not a zip");
            StartGame();
            // Setting this key makes v2 current before either load is tried.
            PlayerPrefs.SetString("cards_Version", "v2");
            foreach (var url in new[] { TestHttpServer.Refused() + "x.zip", http.Url + "bad.zip" })
            {
                // Logs is cleared each round so the wait only sees this round's failure.
                Logs.Clear();
                Lua("local lm = Extension.ExtensionUtil.GetLoadManager() lm:LoadAsset('cards', 'v3', '" + url + "', function(state, value) if state == 2 then Extension.XDebug.Log('failed ' .. value .. tostring(lm:IsAssetUpToDate('cards', 'v2'))) end end)");
                // Both failures report state 2 with value 0 and leave v2 current.
                Wait(() => Logs.Contains("failed 0true"));
            }
        }
    }
}
