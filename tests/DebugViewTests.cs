/*
 * Drives the in-game debug window from Lua and from simulated GUI presses. It checks the log view
 * that is saved to debug.txt in the data folder, the host switch that rewrites AppConfig's static
 * URLs and tells Lua, and the hotfix download against a local HTTP server. Press clicks a button
 * by its label and runs one frame so the click is handled.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Framework;
using UnityEngine;
using Xunit;

public class DebugViewTests : BridgeTest
{
    string SavedLog => DataPath + "debug.txt";

    void Press(string label) { GUI.Press(label); Host.Frame(); }

    [Fact]
    public void LogViewKeepsTheLastLinesAndSavesThemWhileShown()
    {
        StartGame();
        Say("UIDebugView.Create()");
        Host.Frame();
        Say("say('line one')");
        Press("SaveLog");
        Assert.Equal("line one\n", File.ReadAllText(SavedLog));
        Say("for i = 1, 200 do say(string.rep('x', 90) .. i) end");
        Press("SaveLog");
        string log = File.ReadAllText(SavedLog);
        // 200 lines of 92 to 94 characters total about 18700. Yet the saved text stays between
        // 14901 and 15000 characters and ends with the newest line, so older lines are dropped.
        Assert.InRange(log.Length, 14901, 15000);
        Assert.EndsWith(new string('x', 90) + "200\n", log);

        // After the blank-labelled button, SaveLog writes nothing, yet an error logged then is
        // still written to the file. After DebugLog is pressed twice, SaveLog again writes
        // nothing, and once CloseDebug is pressed, errors no longer reach the file.
        Press("");
        File.Delete(SavedLog);
        Press("SaveLog");
        Assert.False(File.Exists(SavedLog));
        Say("Extension.XDebug.LogError('boom')");
        Host.Frame();
        Assert.EndsWith("boom\n", File.ReadAllText(SavedLog));
        Press("DebugLog");
        Press("DebugLog");
        File.Delete(SavedLog);
        Press("SaveLog");
        Assert.False(File.Exists(SavedLog));
        Press("CloseDebug");
        Say("Extension.XDebug.LogError('again')");
        Host.RunFrames(2);
        Assert.False(File.Exists(SavedLog));
    }

    [Fact]
    public void HostSwitchOnTheLoginViewSetsTheUrlsAndTellsLua()
    {
        StartGame();
        string api = AppConfig.ApiUrl, report = AppConfig.ReportUrl;
        try
        {
            AppConfig.ApiUrl = "http://127.0.0.1/api.php";
            Say("Http = { UpdateHttp = function() say('http', Framework.AppConfig.ApiUrl, Framework.AppConfig.ReportUrl) end } UIDebugView.Create()");
            Host.Frame();
            // Online changes nothing until an object named LoginView exists. After that, Online
            // and Local each set both URLs and call Http.UpdateHttp, with the report URL ending in
            // report.php where the API URL ends in api.php.
            Press("Online");
            Assert.Equal("http://127.0.0.1/api.php", AppConfig.ApiUrl);
            NewObject("LoginView", null);
            Press("Online");
            Press("Local");
            Assert.Equal(new[] { "http|http://api.corp.example/id_ucenter/web/api.php|http://api.corp.example/id_ucenter/web/report.php",
                "http|http://127.0.0.1/api.php|http://127.0.0.1/report.php" }, Logs.Where(l => l.StartsWith("http|")));
            AppConfig.ApiUrl = "http://api.corp.example/id_ucenter/web/api.php";
            // A debug window created afresh still switches to Local and sets both URLs.
            UnityEngine.Object.Destroy(GameObject.Find("_debug"));
            Host.Frame();
            Say("UIDebugView.Create()");
            Host.Frame();
            Press("Local");
            Assert.Equal("http://127.0.0.1/api.php", AppConfig.ApiUrl);
            Assert.Equal("http://127.0.0.1/report.php", AppConfig.ReportUrl);
        }
        finally { AppConfig.ApiUrl = api; AppConfig.ReportUrl = report; }
    }

    [Fact]
    public void HotfixDownloadsTheChangedFilesRecordsThemAndQuits()
    {
        StartGame();
        string url = AppConfig.HotfixUrl;
        using (var server = new TestHttpServer())
            try
            {
                AppConfig.HotfixUrl = server.Url + "hotfix";
                // The local list has Same.lua at 1, while the server's data_v1.txt has Same.lua at
                // 1 and Hot.lua at 2. So only Hot.lua is fetched and Same.lua is never requested;
                // game.txt becomes the server list, and the run ends by asking the host to quit.
                File.WriteAllText(DataPath + "game.txt", "/lua/Same.lua|1\n");
                server.Files["hotfix/data_v1.txt"] = System.Text.Encoding.UTF8.GetBytes("/lua/Same.lua|1\n/lua/Hot.lua|2\n");
                server.Files["hotfix/lua/Hot.lua"] = System.Text.Encoding.UTF8.GetBytes("hot = 1");
                Say("UIDebugView.Create()");
                Host.Frame();
                Press("Hotfix");
                Wait(() => Host.QuitRequested);
                Assert.Equal("hot = 1", File.ReadAllText(DataPath + "lua/Hot.lua"));
                Assert.Equal(0, server.Count("hotfix/lua/Same.lua"));
                Assert.Equal("/lua/Same.lua|1\n/lua/Hot.lua|2\n", File.ReadAllText(DataPath + "game.txt"));
            }
            finally { AppConfig.HotfixUrl = url; }
    }

    [Fact]
    public void HotfixWithNoServerListUpdatesNothingAndCanRunAgain()
    {
        StartGame();
        string url = AppConfig.HotfixUrl;
        try
        {
            // A refused connection makes the server list fail. The run must still end, so that a
            // second press starts again. Each run logs its 'Server file' URL, and neither reaches
            // the local list or a download count.
            AppConfig.HotfixUrl = TestHttpServer.Refused() + "hotfix";
            Say("UIDebugView.Create()");
            Host.Frame();
            Press("Hotfix");
            int lines = Logs.Count;
            // The run's download error is logged as it ends; then a press starts the second run.
            Wait(() => Logs.Count > lines);
            Press("Hotfix");
            Wait(() => Logs.Count(l => l.StartsWith("Server file")) == 2);
            Assert.Contains("Server file " + AppConfig.HotfixUrl + "/data_v1.txt", Logs);
            Assert.DoesNotContain(Logs, l => l.StartsWith("Local file") || l.StartsWith("Download list count"));
        }
        finally { AppConfig.HotfixUrl = url; }

        // GetFileList trims spaces around the bar, skips empty lines and lines without a bar, and
        // ignores fields past the second. It keeps the first value of a repeated path, so /a.lua
        // stays 1 even though /a.lua|2 comes last.
        Assert.Equal(new Dictionary<string, string> { { "/a.lua", "1" }, { "version", "3" } }, UIDebugView.GetFileList(" /a.lua | 1 \nbad\n\nversion|3|x\n/a.lua|2"));
    }
}
