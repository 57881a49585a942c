using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Framework;
using UnityEngine;
using Xunit;

public class UpdateTests : GameTest
{
    sealed class Http : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public Func<bool> Hold = () => true;
        public string Url => "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";

        public Http() { listener.Start(); Task.Run(Accept); }

        async Task Accept()
        {
            while (true)
            {
                TcpClient c;
                try { c = await listener.AcceptTcpClientAsync(); } catch (Exception) { return; }
                _ = Task.Run(() => Serve(c));
            }
        }

        void Serve(TcpClient c)
        {
            using (c)
            {
                var s = c.GetStream();
                var r = new StreamReader(s);
                var path = r.ReadLine().Split(' ')[1].Substring(1);
                while (r.ReadLine() != "") { }
                var body = Files.TryGetValue(path, out var b) ? b : new byte[0];
                var head = Encoding.ASCII.GetBytes((b != null ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                s.Write(head, 0, head.Length);
                s.Write(body, 0, body.Length / 2);
                s.Flush();
                SpinWait.SpinUntil(Hold, 5000);
                s.Write(body, body.Length / 2, body.Length - body.Length / 2);
            }
        }

        public void Dispose() => listener.Stop();
    }

    static byte[] Zip(string name, string text)
    {
        var ms = new MemoryStream();
        using (var zip = new ZipArchive(ms, ZipArchiveMode.Create))
        using (var w = new StreamWriter(zip.CreateEntry(name).Open())) w.Write(text);
        return ms.ToArray();
    }

    static string RefusedUrl()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        var url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/x.zip";
        l.Stop();
        return url;
    }

    const string Download = "Version = {{}} function Version.OnVersion() Extension.ExtensionUtil.GetAppManager():DownloadGameRes('{0}', 800) end";

    void SetVersion(string code)
    {
        File.Delete(DataPath + "lua/Version.lua");
        File.WriteAllText(DataPath + "lua/Version.lua", code);
    }

    [Fact]
    public void VersionDownloadsTheUpdateWithProgressAndRunsAgain()
    {
        using (var http = new Http())
        {
            http.Files["up.zip"] = Zip("lua/Version.lua", "Version = {} function Version.OnVersion() Extension.XDebug.Log('updated') Extension.ExtensionUtil.GetAppManager():NotifyUpdateComplete() end");
            StartGame();
            SetVersion(string.Format(Download, http.Url + "up.zip"));
            Restart();
            var shown = new List<KeyValuePair<string, float>>();
            http.Hold = () => { lock (shown) return shown.Any(p => p.Value > 0 && p.Value < 0.9f); };
            Host.Post(() => AppSystem.Instance.Messenger.AddListener(m =>
            {
                if (m.eventKey != "update_message") return;
                lock (shown) shown.Add(new KeyValuePair<string, float>(LoadingView.transform.Find("LoadingText").GetComponent<UILabel>().text, LoadingView.transform.Find("ProgressBar").GetComponent<UIProgressBar>().value));
            }));
            StartGame();
            Assert.Contains("updated", Logs);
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
        using (var http = new Http())
        {
            http.Files["bad.zip"] = Encoding.ASCII.GetBytes("not a zip");
            StartGame();
            SetVersion(string.Format(Download, RefusedUrl()));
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
        using (var http = new Http())
        {
            http.Files["cards.zip"] = Zip("res/cards.ass/deck.txt", "A K Q");
            http.Hold = () => { lock (Logs) return Logs.Contains("load 0"); };
            StartGame();
            Lua("local lm = Extension.ExtensionUtil.GetLoadManager() Extension.XDebug.Log('fresh ' .. tostring(lm:IsAssetUpToDate('cards', 'v2')))" +
                "lm:LoadAsset('cards', 'v2', '" + http.Url + "cards.zip', function(state, value) Extension.XDebug.Log('load ' .. state) if state == 1 then Extension.XDebug.Log('done ' .. value .. ' ' .. tostring(lm:IsAssetUpToDate('cards', 'v2')) .. tostring(lm:IsAssetUpToDate('cards', 'v3'))) end end)");
            Wait(() => Logs.Contains("load 1"));
            Assert.Equal(new[] { "fresh false", "load 0" }, Logs.Where(l => l.StartsWith("fresh") || l == "load 0").Distinct());
            Assert.Contains("done 1 truefalse", Logs);
            Assert.Equal("A K Q", File.ReadAllText(DataPath + "res/cards.ass/deck.txt"));
        }
    }

    [Fact]
    public void FailedAssetLoadsReport2AndKeepTheOldVersion()
    {
        using (var http = new Http())
        {
            http.Files["bad.zip"] = Encoding.ASCII.GetBytes("not a zip");
            StartGame();
            PlayerPrefs.SetString("cards_Version", "v2");
            foreach (var url in new[] { RefusedUrl(), http.Url + "bad.zip" })
            {
                Logs.Clear();
                Lua("local lm = Extension.ExtensionUtil.GetLoadManager() lm:LoadAsset('cards', 'v3', '" + url + "', function(state, value) if state == 2 then Extension.XDebug.Log('failed ' .. value .. tostring(lm:IsAssetUpToDate('cards', 'v2'))) end end)");
                Wait(() => Logs.Contains("failed 0true"));
            }
        }
    }
}
