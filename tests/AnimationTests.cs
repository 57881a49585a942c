/*
 * Drives the UI animation components frame by frame through the test host and checks the angles,
 * positions, UV rects and shader flags they produce, with some calls made from Lua after
 * StartGame. Host.Frame and Host.RunFrames advance the game, and the asserted numbers imply that
 * each frame adds 1/60 of a second: 30 frames scroll a rect by half its rate. Off builds objects
 * inactive so that fields can be set before they are enabled, and Turn, Shine and Widget are
 * shared helpers for setup and measuring. Float asserts compare to the given number of decimal
 * places.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AnimationTests : GameTest
{

    /// <summary>
    /// Adds the components while the object is inactive, so a test can set their fields before
    /// SetActive(true) first enables them; the UV, flow and layout tests depend on the rect,
    /// material or widget list being in place at that moment.
    /// </summary>
    static GameObject Off(string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// Sums the signed change of the z Euler angle over the given number of frames, so whole turns
    /// are counted instead of being lost to the 0–360 wrap; clockwise spins come out negative, as
    /// the first test asserts.
    /// </summary>
    static float Turn(GameObject go, int frames)
    {
        float sum = 0, last = go.transform.localEulerAngles.z;
        for (int i = 0; i < frames; i++)
        {
            Host.Frame();
            // Wraps each frame's difference into -180..180: going from 350 to 10 gives (10 - 350 +
            // 540) % 360 - 180 = 20, and going from 10 to 350 gives -20. Adding 540 keeps the left
            // operand non-negative, because C#'s % keeps the sign; this assumes no frame turns 180
            // degrees or more.
            float z = go.transform.localEulerAngles.z, d = (z - last + 540) % 360 - 180;
            sum += d; last = z;
        }
        return sum;
    }

    [Fact]
    public void RotationAnimationSpinsClockwiseToTheAngleFromLua()
    {
        StartGame();
        var go = NewObject("Wheel", null, typeof(UIRotationAnimation));
        L("U.PlayRotationAnimation(F('Wheel'), 90)");
        // Turning clockwise from 0 to 90 passes down through 330 and on to 90, a turn of -270. 241
        // frames leave time for the spin to end, and the final angle must be exactly the one Lua
        // asked for.
        Assert.Equal(-270, Turn(go, 241), 2);
        Assert.Equal(90, go.transform.localEulerAngles.z, 3);
    }

    [Fact]
    public void RotationTakesTheWayTurnsAndIgnoresPlayWhileSpinning()
    {
        var go = NewObject("Wheel", null, typeof(UIRotationAnimation));
        var r = go.GetComponent<UIRotationAnimation>();
        // Caps the spin at one second, so the 30 + 31 frames below cover a whole play.
        r.maxDuration = 1;
        go.transform.localEulerAngles = new Vector3(0, 0, 30);
        // The target equals the current 30 degrees, yet the spin makes a full clockwise turn, so
        // the two measured spans add up to -360. The Play(200) made halfway through must be
        // ignored, or the second span would head for 200 instead.
        r.Play(30);
        float t = Turn(go, 30);
        r.Play(200);
        Assert.Equal(-360, t + Turn(go, 31), 2);
        r.cycleCount = 2;
        r.rotationDirection = UIRotationAnimation.RotationDirection.Anticlockwise;
        // -330 is the same angle as the current 30, so two anticlockwise cycles add exactly 720.
        r.Play(-330);
        Assert.Equal(720, Turn(go, 61), 2);
        r.cycleCount = 1;
        // Anticlockwise from 30 to 20 is the long way round: 350 degrees, not -10.
        r.Play(20);
        Assert.Equal(350, Turn(go, 61), 2);
    }

    [Fact]
    public void BalloonFliesItsWaveAndCallsLuaWhenLanded()
    {
        StartGame();
        var go = NewObject("Balloon", null, typeof(UIBalloonMove));
        L(@"local b = F('Balloon'):GetComponent('UIBalloonMove')
            b.second = 1 b:PlayUpdate(function() Log('landed') end)");
        // Wait polls until the Lua callback has logged; by then the balloon is at the far end of
        // its flight, between 750 and 800 on x. Five more frames must not call the callback again.
        Wait(() => Logs.Contains("landed"));
        Assert.InRange(go.transform.localPosition.x, 750, 800);
        Host.RunFrames(5);
        Assert.Single(Logs, "landed");
    }

    [Fact]
    public void BalloonWaveReachesItsHeightAndStopsWhenAsked()
    {
        var b = NewObject("Balloon", null, typeof(UIBalloonMove)).GetComponent<UIBalloonMove>();
        // A fresh UIBalloonMove places itself at this starting point without any call.
        Assert.Equal(new Vector3(-800, 134, 0), b.transform.localPosition);
        b.second = 2; b.curveCount = 1; b.curveHeight = 0.5f;
        // 60 frames are one second, half of second = 2, so x is midway at 0 and, with one curve of
        // height 0.5, y stands 400 above the start; both are checked to one decimal place.
        Host.RunFrames(60);
        Assert.Equal(0, b.transform.localPosition.x, 1);
        Assert.Equal(134 + 400, b.transform.localPosition.y, 1);
        // After StopUpdate, ten more frames leave y where it stopped.
        b.StopUpdate();
        Host.RunFrames(10);
        Assert.Equal(134 + 400, b.transform.localPosition.y, 1);
    }

    [Fact]
    public void CustomAnimatorPlaysItsEffectFromLua()
    {
        StartGame();
        var effect = NewObject("Effect", null, typeof(Animator));
        var chest = NewObject("Chest", null, typeof(UICustomAnimator));
        chest.GetComponent<UICustomAnimator>().effect = effect;
        // Reset, Play('open'), the helper's PlayAnim('shake') on the same object and a second
        // Reset all act on a single clone of effect made under the chest. The clone's Animator
        // records open, shake, idle in that order, while the effect object's own Animator records
        // nothing.
        L(@"local go = F('Chest')
            local a = go:GetComponent('UICustomAnimator') a:Reset() a:Play('open') Extension.UnitySpriteHelper.PlayAnim(go, 'shake') a:Reset()");
        Assert.Equal(1, chest.transform.childCount);
        var clone = chest.transform.GetChild(0);
        Assert.Equal(new[] { "open", "shake", "idle" }, clone.GetComponent<Animator>().Played);
        Assert.Empty(effect.GetComponent<Animator>().Played);
        // Destroy takes effect after the frame, the clone goes with its parent, and == null is
        // then true through UnityEngine.Object's overloaded equality.
        UnityEngine.Object.Destroy(chest);
        Host.Frame();
        Assert.True(clone == null);
    }

    [Fact]
    public void FixedRotationJumpsByStepsAfterEachDuration()
    {
        var r = NewObject("Clock", null, typeof(UITweenFixedRotation)).GetComponent<UITweenFixedRotation>();
        r.duration = 0.1f; r.perRotation = new Vector3(0, 0, -30);
        // With duration 0.1 s and 1/60 s frames, six frames do not yet trigger a step and the
        // seventh does: z jumps at once by -30 to 330, with no easing in between. The next six
        // frames hold that angle, and the seventh after them jumps to 300.
        Host.RunFrames(6);
        Assert.Equal(0, r.transform.localEulerAngles.z, 3);
        Host.RunFrames(1);
        Assert.Equal(330, r.transform.localEulerAngles.z, 3);
        Host.RunFrames(6);
        Assert.Equal(330, r.transform.localEulerAngles.z, 3);
        Host.RunFrames(1);
        Assert.Equal(300, r.transform.localEulerAngles.z, 3);
    }

    [Fact]
    public void UVRectAnimScrollsFromTheTexturesRect()
    {
        // Built inactive so the texture's rect is already set when UIUVRectAnim starts; the scroll
        // begins from that rect.
        var go = Off("Water", typeof(UIUVRectAnim));
        var tex = go.GetComponent<UITexture>();
        tex.uvRect = new Rect(0.1f, 0.2f, 0.5f, 0.5f);
        go.GetComponent<UIUVRectAnim>().rate = new Vector2(0.5f, -1);
        go.SetActive(true);
        // 30 frames are half a second, so x goes 0.1 + 0.5 × 0.5 = 0.35 and y goes 0.2 - 1 × 0.5 =
        // -0.3, which stays below zero with no wrap. The width stays at 0.5.
        Host.RunFrames(30);
        Assert.Equal(0.35f, tex.uvRect.x, 4);
        Assert.Equal(-0.3f, tex.uvRect.y, 4);
        Assert.Equal(0.5f, tex.uvRect.width, 4);
    }

    /// <summary>
    /// Makes an active sprite with a flow material on a 256 by 128 atlas holding star (32 by 32 at
    /// 64, 0) and moon (128 by 64 at 0, 64). Everything is set before activation, and the UV
    /// offsets can be read right after it, before any frame has run.
    /// </summary>
    static GameObject Shine(string name)
    {
        var go = Off(name, typeof(UISprite), typeof(UIFlowUV));
        var atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
        atlas.spriteMaterial = new Material((Shader)null) { mainTexture = new Texture2D(256, 128) };
        atlas.spriteList.Add(new UISpriteData { name = "star", x = 64, y = 0, width = 32, height = 32 });
        atlas.spriteList.Add(new UISpriteData { name = "moon", x = 0, y = 64, width = 128, height = 64 });
        var sprite = go.GetComponent<UISprite>();
        sprite.atlas = atlas; sprite.spriteName = "star";
        go.GetComponent<UIFlowUV>().flowUVMaterial = new Material((Shader)null);
        go.SetActive(true);
        return go;
    }

    [Fact]
    public void FlowUVSweepsOnceAndCallsLuaAtTheEnd()
    {
        StartGame();
        var go = Shine("Shine");
        // The shader flag _IsOpenFlowUV is read from this sprite material throughout the test.
        var mat = go.GetComponent<UISprite>().material;
        L(@"local f = F('Shine'):GetComponent('UIFlowUV')
            f.isLoop = false f.uvDuration = 0.5 f.flowUVCallback = function() Log('shone') end f:Play()");
        // After 15 frames the sweep is under way and the flag is 1. When the non-looping sweep
        // ends the flag goes to 0 and the callback fires, and 60 more frames bring no second call.
        Host.RunFrames(15);
        Assert.Equal(1, mat.GetFloat("_IsOpenFlowUV"));
        Wait(() => Logs.Contains("shone"));
        Assert.Equal(0, mat.GetFloat("_IsOpenFlowUV"));
        Host.RunFrames(60);
        Assert.Single(Logs, "shone");
        // Looping with no interval keeps the flag on. Stop switches it off by the next frame, and
        // by then exactly one more 'shone' has been logged, two in all.
        L("local f = F('Shine'):GetComponent('UIFlowUV') f.isLoop = true f.playInteval = 0 f:Play()");
        Host.RunFrames(60);
        Assert.Equal(1, mat.GetFloat("_IsOpenFlowUV"));
        L("F('Shine'):GetComponent('UIFlowUV'):Stop()");
        Host.Frame();
        Assert.Equal(0, mat.GetFloat("_IsOpenFlowUV"));
        Assert.Equal(2, Logs.FindAll(l => l == "shone").Count);
        // A stopped effect can be played again as a single sweep.
        L("local f = F('Shine'):GetComponent('UIFlowUV') f.isLoop = false f:Play()");
        Host.RunFrames(15);
        Assert.Equal(1, mat.GetFloat("_IsOpenFlowUV"));
    }

    [Fact]
    public void FlowUVMapsTheAtlasSpriteLoopsAfterTheIntervalAndStops()
    {
        var go = Shine("Shine");
        var f = go.GetComponent<UIFlowUV>();
        var sprite = go.GetComponent<UISprite>();
        var mat = sprite.material;
        // The sprite gets its own material rather than the atlas material, so the flow settings do
        // not reach other sprites on the atlas.
        Assert.NotSame(sprite.atlas.spriteMaterial, mat);
        // The sprite's place in the atlas is stored as fractions: star's x is 64 / 256 = 0.25, its
        // y counted from the bottom is (128 - 0 - 32) / 128 = 0.75, and its width is 32 / 256 =
        // 0.125.
        Assert.Equal(0.25f, mat.GetFloat("_XOffset"));
        Assert.Equal(0.75f, mat.GetFloat("_YOffset"));
        Assert.Equal(0.125f, mat.GetFloat("_WidthRate"));
        // A new spriteName is picked up on the next frame: moon gives x 0, y (128 - 64 - 64) / 128
        // = 0 and height 64 / 128 = 0.5.
        sprite.spriteName = "moon";
        Host.Frame();
        Assert.Equal(0f, mat.GetFloat("_XOffset"));
        Assert.Equal(0f, mat.GetFloat("_YOffset"));
        Assert.Equal(0.5f, mat.GetFloat("_HeightRate"));
        // isLoop is never set here, yet the effect sweeps again. With a 0.5 s sweep and a 0.5 s
        // pause, 33 frames end one sweep (one callback, flag off), and 33 more are into the next
        // sweep.
        int ends = 0;
        f.flowUVCallback = () => ends++;
        f.uvDuration = 0.5f; f.playInteval = 0.5f;
        Host.RunFrames(33);
        Assert.Equal(1, ends);
        Assert.Equal(0, mat.GetFloat("_IsOpenFlowUV"));
        Host.RunFrames(33);
        Assert.Equal(1, mat.GetFloat("_IsOpenFlowUV"));
        // Stop calls the callback once more. The effect then stays off for 60 frames with no
        // further calls.
        f.Stop();
        Host.Frame();
        Assert.Equal(2, ends);
        for (int i = 0; i < 60; i++, Host.Frame()) Assert.Equal(0, mat.GetFloat("_IsOpenFlowUV"));
        Assert.Equal(2, ends);
        // On a UITexture the whole texture is the UV area, so _WidthRate is 1, and a fresh active
        // effect is sweeping after one frame without any call to Play.
        var glow = Off("Glow", typeof(UITexture), typeof(UIFlowUV));
        glow.GetComponent<UIFlowUV>().flowUVMaterial = new Material((Shader)null);
        glow.SetActive(true);
        mat = glow.GetComponent<UITexture>().material;
        Assert.Equal(1, mat.GetFloat("_WidthRate"));
        Host.Frame();
        Assert.Equal(1, mat.GetFloat("_IsOpenFlowUV"));
    }

    /// <summary>
    /// Adds a UIWidget child of the given size; the default centre pivot puts its position at the
    /// middle of the widget.
    /// </summary>
    static UIWidget Widget(Transform parent, string name, int w, int h, UIWidget.Pivot p = UIWidget.Pivot.Center)
    {
        var widget = NewObject(name, parent, typeof(UIWidget)).GetComponent<UIWidget>();
        widget.width = w; widget.height = h; widget.pivot = p;
        return widget;
    }

    [Fact]
    public void AutoLayoutStacksWidgetsAddedFromLuaAndGivesTheLastPosition()
    {
        StartGame();
        // The column is inactive while A and B are listed, so it lays them out when enabled. A
        // stays at 0 with its bottom edge at -20, and spacing 10 puts B's top at -30 and its
        // centre at -40. C is a child but not in the list, so it is not placed yet.
        var col = Off("Column", typeof(UIAutoLayout));
        var l = col.GetComponent<UIAutoLayout>();
        l.spacing = 10;
        l.adaptionWidgets = new List<UIWidget> { Widget(col.transform, "A", 50, 40), Widget(col.transform, "B", 50, 20) };
        col.SetActive(true);
        Widget(col.transform, "C", 50, 30);
        Host.RunFrames(6);
        Assert.Equal(-40, l.adaptionWidgets[1].transform.localPosition.y);
        // Adding C and laying out again puts C's top at -50 - 10 = -60 and its centre at -75,
        // which Lua reads back as the last position.
        L(@"local go = F('Column')
            U.AddAutoLayoutWidget(go, go.transform:Find('C').gameObject)
            U.DoAutoLayoutAdaption(go)
            Log('last ' .. U.GetAutoLayoutLastItemPos(go).y)");
        Assert.Contains("last -75", Logs);
        // With fixedIndex 2 and B hidden, the reported position becomes -30. That is where A's
        // centre falls if A is chained above C held at -75: C's top -60, plus spacing 10, plus A's
        // half height 20.
        l.fixedIndex = 2;
        L(@"local go = F('Column')
            go.transform:Find('B').gameObject:SetActive(false)
            U.DoAutoLayoutAdaption(go)
            Log('then ' .. U.GetAutoLayoutLastItemPos(go).y)");
        Assert.Contains("then -30", Logs);
    }

    [Fact]
    public void AutoLayoutChainsFromTheFixedWidgetAndLeavesHiddenOnesOut()
    {
        var row = NewObject("Row", null, typeof(UIAutoLayout));
        var l = row.GetComponent<UIAutoLayout>();
        l.isStartAdaption = false; l.spacing = 5; l.fixedIndex = 1;
        l.adaptionType = UIAutoLayout.AdaptionType.LeftToRight;
        var a = Widget(row.transform, "A", 20, 10, UIWidget.Pivot.Left);
        var hidden = Widget(row.transform, "H", 500, 10); hidden.gameObject.SetActive(false);
        var far = Widget(row.transform, "F", 500, 10); far.transform.localPosition = new Vector3(0, 0, 10000);
        var b = Widget(row.transform, "B", 40, 10, UIWidget.Pivot.Right);
        var c = Widget(row.transform, "C", 30, 10);
        b.transform.localPosition = new Vector3(100, 7, 0);
        // The inactive H and F, pushed to z 10000, both drop out and leave a, b and c, so
        // fixedIndex 1 is b, which stays put. b's right pivot at 100 puts its left edge at 60. a
        // ends 5 before that at 55 and, pivoted left and 20 wide, sits at 35. c starts at 105 and,
        // centred and 30 wide, sits at 120.
        l.adaptionWidgets = new List<UIWidget> { a, hidden, far, b, c };
        l.DoAdaption();
        Assert.Equal(new Vector3(35, 0, 0), a.transform.localPosition);
        Assert.Equal(new Vector3(120, 0, 0), c.transform.localPosition);
        // Centred, the row spans 20 + 5 + 40 + 5 + 30 = 100, from -50 to 50. a's left pivot sits
        // at -50, b spans -25..15 with its right pivot at 15, and c spans 20..50 with its centre
        // at 35.
        l.adaptionType = UIAutoLayout.AdaptionType.CenteredByHorizontal;
        l.DoAdaption();
        Assert.Equal(new[] { -50f, 15, 35 }, new[] { a.transform.localPosition.x, b.transform.localPosition.x, c.transform.localPosition.x });
        // Vertically, the heights 20, 10 and 10 plus two gaps of 5 make 50, from 25 down to -25. a
        // covers 25..5 with its centre at 15, b covers 0..-10 at -5, and c covers -15..-25 at -20.
        // The last item is c, at (35, -20).
        l.adaptionType = UIAutoLayout.AdaptionType.CenteredByVertical;
        a.height = 20;
        l.DoAdaption();
        Assert.Equal(new[] { 15f, -5, -20 }, new[] { a.transform.localPosition.y, b.transform.localPosition.y, c.transform.localPosition.y });
        Assert.Equal(new Vector2(35, -20), l.GetLastItemPos());
    }

    [Fact]
    public void AutoLayoutSizesTheBackgroundByTheLabelAndReportsMissingParts()
    {
        // Without StartGame the log holds only these two messages, each naming the object: one for
        // an empty widget list, and one for the label-driven mode lacking a label and background.
        var go = NewObject("Tip", null, typeof(UIAutoLayout));
        var l = go.GetComponent<UIAutoLayout>();
        l.isStartAdaption = false;
        l.adaptionWidgets = new List<UIWidget>();
        l.DoAdaption();
        l.adaptionType = UIAutoLayout.AdaptionType.AdaptionBgSizeByLb;
        l.DoAdaption();
        Assert.Equal(new[] { "Please set adaptionWidgets in Tip", "Please set UILabel and Background in Tip" }, Logs);
        l.label = NewObject("Text", go.transform, typeof(UILabel)).GetComponent<UILabel>();
        l.label.overflowMethod = UILabel.Overflow.ResizeFreely; l.label.fontSize = 20; l.label.text = "Hello";
        l.background = Widget(go.transform, "Bg", 10, 10);
        l.sizeOffset = new Vector2(20.5f, 10);
        // The background comes out at 70 by 30 from the label's size and the offset (20.5, 10);
        // width and height are integers, so the half from 20.5 cannot remain.
        l.DoAdaption();
        Assert.Equal(new[] { 70, 30 }, new[] { l.background.width, l.background.height });
    }

    [Fact]
    public void SafeScreenTrimsTheNotchSideAsTheScreenTurns()
    {
        // The safe area covers 95% of the width, as the asserted width shows. rect() advances a
        // frame first so UISafeScreen sees each orientation change. By default the camera is
        // trimmed on the left (x 0.05), LandscapeRight moves the trim to the right side (x 0), and
        // Portrait keeps x at 0.
        Screen.safeArea = new Rect(0, 0, 1152, 720);
        var cam = NewObject("UICamera", null, typeof(UISafeScreen)).GetComponent<Camera>();
        Func<string> rect = () => { Host.Frame(); return cam.rect.x.ToString("F3") + " " + cam.rect.width.ToString("F3"); };
        Assert.Equal("0.050 0.950", rect());
        Screen.orientation = ScreenOrientation.LandscapeRight;
        Assert.Equal("0.000 0.950", rect());
        Screen.orientation = ScreenOrientation.Portrait;
        Assert.Equal("0.000 0.950", rect());
    }
}
