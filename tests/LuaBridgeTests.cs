/*
 * Checks the ExtensionUtil and SecureChannel helpers as seen from Lua. BridgeTest supplies say, a
 * culture switch and a wait for the next matching log line, and the native-call tests reuse all
 * three.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

public abstract class BridgeTest : GameTest
{
    /// <summary>
    /// say passes each argument through tostring and logs them joined by "|". Because select('#')
    /// counts trailing nils, a nil argument shows as "nil" instead of being dropped.
    /// </summary>
    protected static void Say(string code) => Lua("function say(...) local t = {} for i = 1, select('#', ...) do t[i] = tostring((select(i, ...))) end Extension.XDebug.Log(table.concat(t, '|')) end\n" + code);

    protected static void InCulture(string name, Action run)
    {
        // The previous culture is restored in finally, even when the action throws.
        var culture = Thread.CurrentThread.CurrentCulture;
        try { Thread.CurrentThread.CurrentCulture = new CultureInfo(name); run(); }
        finally { Thread.CurrentThread.CurrentCulture = culture; }
    }

    protected string Next(string prefix, int from = 0)
    {
        string got = null;
        // from skips earlier lines, so a caller can wait for a line logged after a known point.
        // The first line with the prefix is returned.
        Wait(() => (got = Logs.Skip(from).FirstOrDefault(l => l.StartsWith(prefix))) != null);
        return got;
    }
}

public class LuaBridgeTests : BridgeTest
{
    [Fact]
    public void LuaReachesManagersPathsMd5LogAndDevice()
    {
        StartGame();
        File.WriteAllText(DataPath + "md5.txt", "abc");
        // Each manager prints as "GameMain (Framework.XManager)", since all of them live on
        // GameMain. The string and the file holding the same text give the same digest. pcall on a
        // missing file returns false with a message that contains the full path.
        Say(@"local U = Extension.ExtensionUtil
say(U.GetAppManager(), U.GetLuaManager(), U.GetViewManager(), U.GetGameManager(), U.GetResManager(), U.GetNetManager(), U.GetSoundManager(), U.GetLoadManager())
say(U.GetDataPath(), U.GetStreamingAssetsUrl(), U.GetResLoadPath(), U.GetPlatformId())
say(U.ComputeMd5('abc'), U.ComputeMd5(''), U.ComputeFileMd5(U.GetDataPath() .. 'md5.txt'), pcall(U.ComputeFileMd5, U.GetDataPath() .. 'none.txt'))
Extension.XDebug.LogError('bad thing') Extension.XDebug.Break()
say('lang', Extension.DeviceInfo.GetLanguageCode())");
        // The language code follows the thread culture: "en" by default and "id" under id-ID.
        InCulture("id-ID", () => Say("say('lang', Extension.DeviceInfo.GetLanguageCode())"));
        Assert.Contains(string.Join("|", new[] { "App", "Lua", "View", "Game", "Res", "Net", "Sound", "Load" }.Select(m => "GameMain (Framework." + m + "Manager)")), Logs);
        Assert.Contains("c:/GameFramework/|" + UnityEngine.Application.streamingAssetsPath + "/|Assets/GameFramework/ResLoad/|13", Logs);
        Assert.Contains("900150983cd24fb0d6963f7d28e17f72|d41d8cd98f00b204e9800998ecf8427e|900150983cd24fb0d6963f7d28e17f72|false|md5file() fail, error:Could not find file \"" + Path.GetFullPath(DataPath + "none.txt") + "\"", Logs);
        Assert.Contains("bad thing", Logs);
        Assert.Equal(new[] { "lang|en", "lang|id" }, Logs.Where(l => l.StartsWith("lang|")));
    }

    [Fact]
    public void FormattingRulesAtTheirBoundaries()
    {
        StartGame();
        // The invariant culture fixes the separators. Rounded versus truncated shows at
        // boundaries: 999999 gives 1000K/999K and 1234567 gives 1.23M/1M. Values up to 9999 pass
        // through unchanged. The parser accepts k, m, B and t and ignores commas, but returns 0
        // for empty text, letters or a doubled suffix. FormatSizeKb switches from K to M above
        // 1000, dividing by 1024, so 1536 gives 1.5M and 1001 rounds to 1M.
        InCulture("", () => Say(@"local U = Extension.ExtensionUtil
local r = {}
for _, n in ipairs({9999, -9999, 10000, -15500, 999999, 1000000, 1234567, 999999999, 1000000000, 5000000000, 9007199254740993LL}) do
  r[#r + 1] = U.FormatLongRounded(n) .. '/' .. U.FormatLongTruncated(n)
end
for _, n in ipairs({999999, -999999, 1000000, 2500000}) do r[#r + 1] = U.FormatLongMillions(n) end
for _, n in ipairs({1.5, 9999.5, 10000, 1234567.8, -2.5e9}) do r[#r + 1] = U.FormatDoubleShort(n) end
for _, s in ipairs({'1.5k', '2,000', '2.5m', '1.2B', '3t', '7', '', 'abc', 'xK', '1MK'}) do r[#r + 1] = tostring(U.ParseAbbreviatedNumber(s)) end
r[#r + 1] = U.FormatWithThousands(1234567) .. '/' .. U.FormatWithThousands(-1000)
for _, n in ipairs({800, 1000, 1001, 1536, 1.5}) do r[#r + 1] = U.FormatSizeKb(n) end
say(table.concat(r, ' '))"));
        Assert.Contains("9999/9999 -9999/-9999 10K/10K -15.5K/-15K 1000K/999K 1M/1M 1.23M/1M 1000M/999M 1B/1B 5B/5B 9007199.25B/9007199B " +
            "999,999 -999,999 1M 2M 1.5 9999.5 10K 1.23M -2.5B 1500 2000 2500000 1200000000 3000000000000 7 0 0 0 0 " +
            "1,234,567/-1,000 800K 1000K 1M 1.5M 1.5K", Logs);
    }

    [Fact]
    public void GetWithCallbackGivesBytesOrFalse()
    {
        StartGame();
        using (var ok = new TestHttpServer(200, "hello"))
        using (var missing = new TestHttpServer(404, "no"))
        {
            // The callback gets an ok flag and the body bytes, indexed from 0. A 404 status or a
            // refused connection gives false and no bytes.
            Say($@"local function cb(tag) return function(ok, b) say(tag, ok, b and #b, b and b[0]) end end
Extension.SecureChannel.GetWithCallback('{ok.Url}data', cb('ok'))
Extension.SecureChannel.GetWithCallback('{missing.Url}data', cb('404'))
Extension.SecureChannel.GetWithCallback('{TestHttpServer.Refused()}', cb('refused'))");
            Assert.Equal("ok|true|5|104", Next("ok|"));
            Assert.Equal("404|false|nil|nil", Next("404|"));
            Assert.Equal("refused|false|nil|nil", Next("refused|"));
            // The server must have seen exactly one request, a GET for /data.
            Assert.StartsWith("GET /data", ok.Got.Single());
        }
    }
}
