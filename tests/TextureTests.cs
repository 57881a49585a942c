/*
 * Exercises the texture loader, user photo, texture mask and renderer widget, mostly from Lua,
 * against a local TestHttpServer. Server serves small PNGs under names giving their width, so a
 * texture's width tells which answer it came from, and holds the "slow" ones while open is false
 * to make one answer arrive after another. The constructor empties the loader and pool statics, so
 * caching in one test never carries into the next.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Extension;
using UnityEngine;
using Xunit;

public class TextureTests : GameTest
{

    /// <summary>
    /// Read from the server's threads, hence volatile.
    /// </summary>
    volatile bool open = true;

    // "<w>.png" and "slow<w>.png" are PNGs w pixels wide; "slow" ones are held while open is false.
    TestHttpServer Server()
    {
        // Both names map to the same bytes; only the hold differs.
        var s = new TestHttpServer { Hold = p => open || !p.StartsWith("slow") };
        for (int w = 3; w < 10; w++) s.Files[w + ".png"] = s.Files["slow" + w + ".png"] = Png(w);
        return s;
    }

    static byte[] Png(int w) { return new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, (byte)w, 0, 0, 0, 1, 8, 6, 0, 0, 0 }; }

    public TextureTests()
    {
        // xUnit makes a new instance for each test, so this reset runs before every test; the
        // statics are private and reached by reflection.
        foreach (var f in new[] { "texCache", "refCache" }) ((System.Collections.IDictionary)typeof(UITextureLoader).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        typeof(UITexturePool).GetField("_imagePool", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    static UITexture Tex(GameObject go) { return go.GetComponent<UITexture>(); }

    [Fact]
    public void TextureLoaderDownloadsCachesAndClearsFromLua()
    {
        StartGame();
        using (var srv = Server())
        {
            var a = NewObject("A", null, typeof(UITextureLoader));
            var b = NewObject("B", null, typeof(UITextureLoader));
            // The first load goes to the server and its callback arrives later, hence the Wait.
            L($"U.SetTextureImage(F('A'), '{srv.Url}4.png', function(url, ok) Log('A ' .. tostring(ok)) end)");
            Wait(() => Logs.Contains("A true"));
            Assert.Equal(4, Tex(a).mainTexture.width);
            // B's load of the same URL is answered from the cache at once: the callback has
            // already run, the texture is shared and the server saw one request.
            L($"U.SetTextureImage(F('B'), '{srv.Url}4.png', function(url, ok) Log('B ' .. tostring(ok)) end)");
            Assert.Contains("B true", Logs);
            Assert.Same(Tex(a).mainTexture, Tex(b).mainTexture);
            Assert.Equal(1, srv.Count("4.png"));
            // After the cache is cleared the URL is fetched again and A's texture is destroyed;
            // Unity's == reports a destroyed object as null, which Assert.Null would not.
            L($"U.ClearMainTexture(F('B')) U.ClearTextureCache('{srv.Url}4.png') U.SetTextureImage(F('B'), '{srv.Url}4.png')");
            Assert.Null(Tex(b).mainTexture);
            Wait(() => Tex(b).mainTexture != null);
            Assert.Equal(2, srv.Count("4.png"));
            Assert.True(Tex(a).mainTexture == null);
        }
    }

    [Fact]
    public void TextureLoaderReportsFailuresDropsStaleAnswersAndSkipsInactiveObjects()
    {
        StartGame();
        using (var srv = Server())
        {
            var go = NewObject("A", null, typeof(UITextureLoader));
            L("function Done(url, ok) Log(url .. ' ' .. tostring(ok)) end");
            Action<string> load = u => L($"U.SetTextureImage(F('A'), '{u}', Done)");
            // An empty URL fails at once, with an empty url in the callback.
            load("");
            Assert.Contains(" false", Logs);
            // slow3 is held while 5.png is asked for; 5.png wins, and the late slow3 answer must
            // neither replace it nor report success.
            open = false;
            load(srv.Url + "slow3.png");
            load(srv.Url + "5.png");
            Wait(() => Logs.Contains(srv.Url + "5.png true"));
            open = true;
            int n = 0;
            // After slow3's answer is sent, 50 more polls give the stale answer time to be handled
            // before checking it was dropped.
            Wait(() => srv.Count("sent slow3.png") == 1 && ++n > 50);
            Assert.Equal(5, Tex(go).mainTexture.width);
            Assert.DoesNotContain(srv.Url + "slow3.png true", Logs);
            // A failed load reports false and keeps the texture already shown.
            load(srv.Url + "missing.png");
            Wait(() => Logs.Contains(srv.Url + "missing.png false"));
            var tex = Tex(go).mainTexture;
            Assert.Equal(5, tex.width);
            // The cache outlives the destroyed object: a new one gets the same texture for 5.png
            // with no new request.
            UnityEngine.Object.Destroy(go);
            Host.Frame();
            var b = NewObject("A", null, typeof(UITextureLoader));
            load(srv.Url + "5.png");
            Assert.Same(tex, Tex(b).mainTexture);
            Assert.Equal(1, srv.Count("5.png"));
            ExtensionUtil.ClearMainTexture(b);
            // An inactive object gets no texture from SetTextureImage.
            b.SetActive(false);
            ExtensionUtil.SetTextureImage(b, srv.Url + "5.png");
            Assert.Null(Tex(b).mainTexture);
            b.SetActive(true);
            // A file at res/coin.ass/coin.png serves icons/coin.png without the server, width 6;
            // face has no such file and is downloaded instead.
            Directory.CreateDirectory(DataPath + "res/coin.ass");
            File.WriteAllBytes(DataPath + "res/coin.ass/coin.png", Png(6));
            ExtensionUtil.SetTextureFromCacheOrLoad(b, srv.Url + "icons/coin.png");
            Assert.Equal(6, Tex(b).mainTexture.width);
            srv.Files["icons/face"] = Png(8);
            ExtensionUtil.SetTextureFromCacheOrLoad(b, srv.Url + "icons/face");
            Wait(() => Tex(b).mainTexture.width == 8);
        }
    }

    [Fact]
    public void UserPhotoShowsADefaultFaceFromThePackedPoolUntilThePhotoArrives()
    {
        StartGame();
        using (var srv = Server())
        {
            var go = NewObject("Photo", null, typeof(UIUserPhoto));
            open = false;
            // Gender 1 shows the packed Male face while the photo is held.
            L($"U.SetUserPhoto(F('Photo'), 1, '{srv.Url}slow7.png', function(u, ok) Log('photo ' .. tostring(ok)) end)");
            Assert.Equal("Male", Tex(go).mainTexture.name);
            open = true;
            Wait(() => Logs.Contains("photo true"));
            Assert.Equal(7, Tex(go).mainTexture.width);
        }
    }

    [Fact]
    public void UserPhotoPicksByGenderReloadsAndEasesFromAnotherPhoto()
    {
        StartGame();
        using (var srv = Server())
        {
            var a = NewObject("A", null, typeof(UIUserPhoto));
            var b = NewObject("B", null, typeof(UIUserPhoto));
            open = false;
            // Gender 2 picks the Female face.
            ExtensionUtil.SetUserPhoto(a, 2, srv.Url + "slow8.png");
            Assert.Equal("Female", Tex(a).mainTexture.name);
            open = true;
            Wait(() => Tex(a).mainTexture.width == 8);
            var first = Tex(a).mainTexture;
            // B asks for the URL A already has, so it shares A's texture at once.
            ExtensionUtil.SetUserPhoto(b, 1, srv.Url + "slow8.png");
            Assert.Same(first, Tex(b).mainTexture);
            open = false;
            // Reloading A fetches slow8 again and, after a frame, the texture shared earlier is
            // destroyed.
            ExtensionUtil.LoadUserPhoto(a, srv.Url + "slow8.png", null);
            Host.Frame();
            Assert.True(first == null);
            // B eases from A: it shows A's current texture until slow9 arrives.
            ExtensionUtil.CopyUserPhotoEasing(b, a, srv.Url + "slow9.png", null);
            Assert.Same(Tex(a).mainTexture, Tex(b).mainTexture);
            open = true;
            Wait(() => Tex(a).mainTexture != null && Tex(b).mainTexture.width == 9);
            // slow8 is fetched twice, once at first and once by the reload; B's first set used the
            // cache.
            Assert.Equal(2, srv.Count("slow8.png"));
        }
    }

    /// <summary>
    /// Built inactive so the grid fields are set before the component is activated.
    /// </summary>
    static GameObject Mask(int rows, int columns, int width, int height)
    {
        var go = new GameObject("Mask");
        go.SetActive(false);
        var m = go.AddComponent<UITextureMask>();
        m.rowNum = rows; m.columnNum = columns; m.width = width; m.height = height;
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Writes alpha row by row from the top, with / between rows and none after the last; a 1-wide,
    /// 2-high texture with alpha 1 gives 1/1.
    /// </summary>
    static string Alpha(Texture2D t)
    {
        var b = new StringBuilder();
        for (int y = t.height - 1; y >= 0; y--, b.Append(y >= 0 ? "/" : ""))
            for (int x = 0; x < t.width; x++) b.Append(t.GetPixel(x, y).a);
        return b.ToString();
    }

    [Fact]
    public void TextureMaskHidesAndResetsCellsFromLua()
    {
        StartGame();
        var tex = Mask(2, 2, 4, 4).GetComponent<UIPanel>().clipTexture;
        Assert.Equal("1111/1111/1111/1111", Alpha(tex));
        // Rows count from the top and columns from the left, both from 1: row 1 column 2 clears
        // the top-right 2x2 block and row 2 column 1 the bottom-left one.
        L("local go = F('Mask') U.UpdateTextureMask(go, 1, 2, false) U.UpdateTextureMask(go, 2, 1, false)");
        Assert.Equal("1100/1100/0011/0011", Alpha(tex));
        L("U.ResetTextureMask(F('Mask'))");
        Assert.Equal("1111/1111/1111/1111", Alpha(tex));
    }

    [Fact]
    public void TextureMaskSplitsUnevenBandsShowsCellsAndRefusesCellsOutside()
    {
        // Three rows over 10 pixels split as 4, 3 and 3 lines from the top, as the alpha string
        // shows.
        var go = Mask(3, 1, 1, 10);
        var tex = go.GetComponent<UIPanel>().clipTexture;
        ExtensionUtil.UpdateTextureMask(go, 2, 1, false);
        ExtensionUtil.UpdateTextureMask(go, 3, 1, false);
        // Showing row 3 again restores its three lines, so only row 2 stays hidden.
        ExtensionUtil.UpdateTextureMask(go, 3, 1, true);
        Assert.Equal("1/1/1/1/0/0/0/1/1/1", Alpha(tex));
        // Row 0, row 4 and column 2 all lie outside the 3x1 grid; each logs once and changes
        // nothing.
        ExtensionUtil.UpdateTextureMask(go, 0, 1, false);
        ExtensionUtil.UpdateTextureMask(go, 4, 1, false);
        ExtensionUtil.UpdateTextureMask(go, 1, 2, false);
        Assert.Equal(3, Logs.FindAll(l => l == "Illegal row or column").Count);
        Assert.Equal("1/1/1/1/0/0/0/1/1/1", Alpha(tex));
    }

    [Fact]
    public void RendererWidgetClipsItsOwnMaterialByThePanel()
    {
        // A panel soft-clipping a 400x200 region centred at x 100, with softness 20 by 10.
        var panel = NewObject("Panel", null, typeof(UIPanel)).GetComponent<UIPanel>();
        panel.clipping = UIDrawCall.Clipping.SoftClip;
        panel.baseClipRegion = new Vector4(100, 0, 400, 200);
        panel.clipSoftness = new Vector2(20, 10);
        var fx = new GameObject("Fx");
        fx.SetActive(false);
        fx.transform.SetParent(panel.transform, false);
        var shared = new Material(Shader.Find("Particles/Additive"));
        fx.AddComponent<MeshRenderer>().sharedMaterial = shared;
        var w = fx.AddComponent<UIRendererWidget>();
        fx.SetActive(true);
        // The widget gives the renderer its own copy of the material, so the shared one is left
        // untouched.
        var mat = fx.GetComponent<Renderer>().sharedMaterial;
        Assert.NotSame(shared, mat);
        Assert.Equal("Hidden/Unlit/Transparent Additive ClipRenderer", mat.shader.name);
        // From the half-size 200x100: offset -100 / 200 = -0.5, scales 1 / 200 = 0.005 and 1 / 100
        // = 0.01; softness gives 200 / 20 = 10 and 100 / 10 = 10.
        Assert.Equal(new Vector4(-0.5f, 0, 0.005f, 0.01f), mat.GetVector("_ClipRange0"));
        Assert.Equal(new Vector4(10, 10, 0, 0), mat.GetVector("_ClipArgs0"));
        panel.transform.localPosition = new Vector3(50, 0, 0);
        Host.Frame();
        // Moving the panel by 50 shifts the offset to -(100 + 50) / 200 = -0.75 after a frame.
        Assert.Equal(-0.75f, mat.GetVector("_ClipRange0").x);
        w.SetRenderQueue(3100);
        Assert.Equal(3100, mat.renderQueue);
        Assert.Equal(2000, shared.renderQueue);
        // With clipping off and the shared shader changed, re-enabling the widget puts the shared
        // material's shader back on the renderer.
        panel.clipping = UIDrawCall.Clipping.None;
        shared.shader = Shader.Find("Unlit/Transparent Colored");
        w.enabled = false; w.enabled = true;
        Assert.Equal("Unlit/Transparent Colored", fx.GetComponent<Renderer>().sharedMaterial.shader.name);
        // Destroy takes effect at the end of a frame, so a frame is run to carry it out.
        UnityEngine.Object.Destroy(fx);
        Host.Frame();
    }
}
