/*
 * Builds fake asset bundles as text files under DataPath's res folder and checks how ResManager
 * finds, loads, caches, counts and unloads them. Put writes one asset file into a bundle folder,
 * and Deps appends "bundle: dependency" lines to the manifest text. Both must run before
 * Initialize reads the folder. The first test goes through the Lua surface; the second calls the
 * C# API to follow reference counts across a chain of dependencies.
 */
using System.IO;
using Extension;
using UnityEngine;
using Xunit;

public class ResourceTests : GameTest
{
    internal static void Put(string bundle, string file, string text)
    {
        Directory.CreateDirectory(DataPath + "res/" + bundle);
        File.WriteAllText(DataPath + "res/" + bundle + "/" + file, text);
    }

    static void Deps(string lines) { File.AppendAllText(DataPath + "res/res/AssetBundleManifest.txt", lines); }

    [Fact]
    public void ResManagerServesBundlesPrefabsAudioTextsAndTranslationsToLua()
    {
        StartGame();
        Put("hallview.ass", "HallView.prefab", "HallView:\n  Title: UILabel\n");
        Put("common.ass", "Common.prefab", "Common:\n");
        Put("click.ass", "Click.wav", "");
        // The blank line is dropped and the escaped \n becomes a real newline, which gives the two
        // entries asserted in the Lua below.
        Put("words.ass", "Words.txt", "bad\r\n\r\nx\\ny\r\n");
        // Lines pair up as key then value. The asserts expect the first Hello pair to win, an
        // escaped key to map to its escaped value, and Odd, which has no value, to come back
        // unchanged.
        Put("language_xx.ass", "language_xx.txt", "Hello\r\nHalo\r\nHello\r\nDup\r\n\r\nEmpty\r\nA\\nB\r\nX\\nY\r\nOdd");
        Put("language_en.ass", "language_en.txt", "OK\r\nFine\r\n");
        Deps("hallview.ass: common.ass\n");
        Lua(@"local r = Extension.ExtensionUtil.GetResManager()
r:Initialize()
assert(r:HasBundle('HallView') and r:HasBundle('hallview.ass') and not r:HasBundle('Lobby'))
local p = r:LoadPrefab('HallView')
assert(p.name == 'HallView' and rawequal(p, r:LoadPrefab('HallView')))
local c = r:LoadPrefab('Common')
r:UnloadAsset('Common', true)
assert(tostring(c) ~= 'null')
r:UnloadAsset('HallView')
assert(rawequal(p, r:LoadPrefab('HallView')))
r:UnloadAsset('HallView', true)
assert(tostring(p) == 'null' and tostring(c) == 'null')
assert(not rawequal(p, r:LoadPrefab('HallView')))
assert(r:LoadAudioClip('Click').name == 'Click')
local w = r:LoadChatVulgarChars('Words')
assert(w.Length == 2 and w[0] == 'bad' and w[1] == 'x\ny')
assert(r:GetText('OK') == 'Fine')
r:LoadLanguage('language_xx')
assert(r:GetText('Hello') == 'Halo' and r:GetText('A\nB') == 'X\nY' and r:GetText('Odd') == 'Odd' and r:GetText('OK') == 'OK')
r:PreloadRes(function() Extension.XDebug.Log('preloaded') end)");
        // The preload callback must not run inside the call itself; it may only run on a later
        // frame.
        Assert.DoesNotContain("preloaded", Logs);
        Wait(() => Logs.Contains("preloaded"));
    }

    [Fact]
    public void EachLoadCountsOnItsBundleAndAllItsDependencies()
    {
        StartGame();
        foreach (var n in new[] { "A", "B", "C" }) Put(n.ToLower() + ".ass", n + ".prefab", n + ":\n");
        // A depends on B, and B depends on C, so every load of A also counts on B and C.
        Deps("a.ass: b.ass\nb.ass: c.ass\n");
        var res = ExtensionUtil.GetResManager();
        res.Initialize();
        var c = res.LoadPrefab("C");
        var a = res.LoadAsset<GameObject>("A");
        Assert.Same(a, res.LoadAsset<GameObject>("A"));
        var b = res.LoadPrefab("B");
        // By the counting the test name describes, the loads leave A at 2, B at 3 (two A loads and
        // one B load) and C at 4. Each unload of A takes one from all three, so A dies on the
        // second unload while B keeps 1 and C keeps 2.
        res.UnloadAsset("A", true);
        Assert.True(a != null);
        res.UnloadAsset("A", true);
        Assert.True(a == null && b != null && c != null);
        res.UnloadAsset("B", true);
        Assert.True(b == null && c != null);
        res.UnloadAsset("C", true);
        Assert.True(c == null);
        // An extra unload of an asset already freed must not fail, and the next load must build a
        // new object.
        res.UnloadAsset("C", true);
        Assert.NotSame(c, res.LoadPrefab("C"));
    }
}
