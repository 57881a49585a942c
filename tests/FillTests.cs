/*
 * Tests the sprite and progress-bar fill components by building a sprite object that carries one
 * of them, driving it from Lua or through its fields, and stepping frames with Host. Prefab adds
 * the components while the object is inactive, runs the setup callback, then activates it, so
 * anything the components do on enable sees the configured fields. The expected values fit a step
 * of 1/60 s per frame. For example, 20 frames of a 1-second backward countdown leave about 0.67
 * filled.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class FillTests : GameTest
{
    /// <summary>
    /// Every script starts with the locals G (find object), L (log) and E (ExtensionUtil).
    /// </summary>
    static void Run(string code) => Lua("local G, L, E = UnityEngine.GameObject.Find, Extension.XDebug.Log, Extension.ExtensionUtil\n" + code);

    GameObject Prefab(Type component, Action<GameObject> setup = null)
    {
        StartGame();
        var go = NewObject("Bar", Root.transform);
        // The object stays inactive while the components are added, so setup can change their
        // fields before activation.
        go.SetActive(false);
        go.AddComponent<UISprite>();
        go.AddComponent(component);
        if (setup != null) setup(go);
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// Sets UISpriteFill's non-public "type" field to Backward by reflection. The
    /// UISpriteFillProgress added by Prefab is fetched here as a UISpriteFill.
    /// </summary>
    GameObject Countdown() => Prefab(typeof(UISpriteFillProgress), go =>
        typeof(UISpriteFill).GetField("type", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(go.GetComponent<UISpriteFill>(), UISpriteFill.FillType.Backward));

    [Fact]
    public void CountdownBarReportsEachStageToLuaAsItEmpties()
    {
        var sprite = Countdown().GetComponent<UISprite>();
        // With a 1-second countdown, 20 frames leave the fill at about 0.66, stages 1 and 2
        // reported, and the colour yellow. After 50 frames stage 3 turns it to (1, 0.1, 0). After
        // 70 frames stage 4 arrives with both fill and alpha at 0.
        Run("E.StartSpriteFillProgress(G('Bar'), 1, function(s) L('stage '..s) end)");
        Host.RunFrames(20);
        Assert.InRange(sprite.fillAmount, 0.66f, 0.67f);
        Assert.Equal("1,2", Got("stage "));
        Assert.Equal(new Color(1, 1, 0, 1), sprite.color);
        Host.RunFrames(30);
        Assert.Equal("1,2,3", Got("stage "));
        Assert.Equal(new Color(1, 0.1f, 0, 1), sprite.color);
        Host.RunFrames(20);
        Assert.Equal("1,2,3,4", Got("stage "));
        Assert.Equal(0, sprite.fillAmount);
        Assert.Equal(0, sprite.alpha);
    }

    [Fact]
    public void CountdownBarStoppedStaysHiddenAndRestartsVisibleOnlyWithADuration()
    {
        var sprite = Countdown().GetComponent<UISprite>();
        Run("E.StartSpriteFillProgress(G('Bar'), 1, function(s) L('a '..s) end)");
        Host.RunFrames(20);
        // StopSpriteFill clears the fill and alpha at once, keeps alpha at 0 over later frames,
        // and reports no further stage.
        Run("E.StopSpriteFill(G('Bar'))");
        Assert.Equal(0, sprite.fillAmount);
        Assert.Equal(0, sprite.alpha);
        for (int i = 0; i < 5; i++, Host.Frame()) Assert.Equal(0, sprite.alpha);
        Assert.Equal("1,2", Got("a "));
        // A zero duration starts nothing, so no callback runs in 5 frames. A 2-second start
        // reports stage 1 after one frame, with a green colour and the fill still near full.
        Run("E.StartSpriteFillProgressWithCallback(G('Bar'), 0, function(s) L('b '..s) end)");
        Host.RunFrames(5);
        Assert.Equal("", Got("b "));
        Run("E.StartSpriteFillProgressWithCallback(G('Bar'), 2, function(s) L('b '..s) end)");
        Host.Frame();
        Assert.Equal("1", Got("b "));
        Assert.Equal(new Color(0.1f, 1, 0, 1), sprite.color);
        Assert.InRange(sprite.fillAmount, 0.99f, 1f);
    }

    [Fact]
    public void SpriteFillPlaysFromLuaAndStopHidesIt()
    {
        var sprite = Prefab(typeof(UISpriteFill)).GetComponent<UISprite>();
        // A 0.5 s fill reads 0 right after the call, about 0.5 after 15 frames (0.25 s) and 1
        // after 32 frames. Stopping a running fill leaves the amount at 1 but hides the sprite,
        // and playing again shows it.
        Run("E.PlaySpriteFill(G('Bar'), 0.5)");
        Assert.Equal(0, sprite.fillAmount);
        Host.RunFrames(15);
        Assert.InRange(sprite.fillAmount, 0.49f, 0.51f);
        Host.RunFrames(17);
        Assert.Equal(1, sprite.fillAmount);
        Assert.Equal(1, sprite.alpha);
        Run("E.PlaySpriteFill(G('Bar'), 0.5)");
        Host.RunFrames(5);
        Run("E.StopSpriteFill(G('Bar'))");
        Assert.Equal(1, sprite.fillAmount);
        Assert.Equal(0, sprite.alpha);
        Run("E.PlaySpriteFill(G('Bar'), 0.5)");
        Host.RunFrames(15);
        Assert.Equal(1, sprite.alpha);
    }

    [Fact]
    public void SpriteFillPlaysOnEnableAndTreatsNoDurationAsStop()
    {
        // playOnAwake with a 1 s duration starts on activation, so 30 frames give about half.
        // PlaySpriteFill with 0 behaves like a stop: the fill is 1 and alpha 0. Re-enabling resets
        // the fill to 0.
        var go = Prefab(typeof(UISpriteFill), g => { var f = g.GetComponent<UISpriteFill>(); f.playOnAwake = true; f.playDurationOnAwake = 1; });
        var sprite = go.GetComponent<UISprite>();
        Host.RunFrames(30);
        Assert.InRange(sprite.fillAmount, 0.49f, 0.51f);
        Run("E.PlaySpriteFill(G('Bar'), 0)");
        Assert.Equal(1, sprite.fillAmount);
        Assert.Equal(0, sprite.alpha);
        go.SetActive(false);
        go.SetActive(true);
        Assert.Equal(0, sprite.fillAmount);
    }

    [Fact]
    public void ProgressFillMovesTheBarToItsTargetAndCallsLuaOnce()
    {
        var go = Prefab(typeof(UIProgressFillAmount));
        var bar = go.GetComponent<UIProgressBar>();
        // The callback is registered before playing. Over 0.5 s toward 0.8, 15 frames give about
        // 0.4, so the bar starts from 0. After 35 frames the bar is exactly 0.8, "done" has logged
        // once, and the component has disabled itself.
        Run("E.SetFillAmountLuaCallback(G('Bar'), function() L('done') end) E.PlayFillAmountProgress(G('Bar'), 0.5, 0.8, true)");
        Host.RunFrames(15);
        Assert.InRange(bar.value, 0.39f, 0.41f);
        Host.RunFrames(20);
        Assert.Equal(0.8f, bar.value);
        Assert.Single(Logs, "done");
        Assert.False(go.GetComponent<UIProgressFillAmount>().enabled);
    }

    [Fact]
    public void ProgressFillGoesOnFromTheLastValueWrapsForwardAndStops()
    {
        // isAlwaysForward makes the run from 0.8 to 0.3 climb past 0.9, wrap to between 0.05 and
        // 0.2, and settle at 0.3. "done" logs once, because the callback was set only after the
        // first run.
        var go = Prefab(typeof(UIProgressFillAmount), g => g.GetComponent<UIProgressFillAmount>().isAlwaysForward = true);
        var bar = go.GetComponent<UIProgressBar>();
        Run("E.PlayFillAmountProgress(G('Bar'), 0.5, 0.8, true)");
        Host.RunFrames(35);
        Run("E.SetFillAmountLuaCallback(G('Bar'), function() L('done') end) E.PlayFillAmountProgress(G('Bar'), 0.5, 0.3, false)");
        Host.RunFrames(10);
        Assert.InRange(bar.value, 0.9f, 0.99f);
        Host.RunFrames(10);
        Assert.InRange(bar.value, 0.05f, 0.2f);
        Host.RunFrames(15);
        Assert.Equal(0.3f, bar.value);
        Assert.Single(Logs, "done");

        // A run toward 2 is about 0.65 after 15 frames. Stopping sets the bar to 0 on the next
        // frame, logs no second "done", and disables the component.
        Run("E.PlayFillAmountProgress(G('Bar'), 0.5, 2, false)");
        Host.RunFrames(15);
        Assert.InRange(bar.value, 0.64f, 0.66f);
        Run("E.StopFillAmountProgress(G('Bar'))");
        Host.Frame();
        Assert.Equal(0, bar.value);
        Assert.Single(Logs, "done");
        Assert.False(go.GetComponent<UIProgressFillAmount>().enabled);
    }

    [Fact]
    public void FillAmountAnimationFillsEvenlyToFullFromItsBinding()
    {
        var sprite = Prefab(typeof(UISpriteFillAmount)).GetComponent<UISprite>();
        // F is a global so the later chunk can reuse it. Starting at 0.2 over 1 s adds 1/60 per
        // frame: 0.2 + 30/60 = 0.7 after 30 frames, capped at 1 by frame 50. A start value above 1
        // restarts from 0, so one frame later the fill is 1/60.
        Run("F = G('Bar'):GetComponent('UISpriteFillAmount') F:StartFillAmountAnim(0.2, 1)");
        Host.Frame();
        Assert.Equal(0.2f + 1 / 60f, sprite.fillAmount, 4);
        Host.Frame();
        Assert.Equal(0.2f + 2 / 60f, sprite.fillAmount, 4);
        Host.RunFrames(28);
        Assert.Equal(0.7f, sprite.fillAmount, 3);
        Host.RunFrames(20);
        Assert.Equal(1, sprite.fillAmount);
        Run("F:StartFillAmountAnim(1.5, 1)");
        Host.Frame();
        Assert.Equal(1 / 60f, sprite.fillAmount, 4);
    }

    [Fact]
    public void AnimatedFillCopiesItsAmountToTheSpriteEachFrame()
    {
        // A fillAmount set before activation shows on the sprite at once, and later changes are
        // copied on the next frame.
        var go = Prefab(typeof(UIAnimatedFill), g => g.GetComponent<UIAnimatedFill>().fillAmount = 0.3f);
        var sprite = go.GetComponent<UISprite>();
        Assert.Equal(0.3f, sprite.fillAmount);
        go.GetComponent<UIAnimatedFill>().fillAmount = 0.6f;
        Host.Frame();
        Assert.Equal(0.6f, sprite.fillAmount);
    }

    [Fact]
    public void ProgressEffectFollowsTheTipOfTheFillAlongTheBoxEdge()
    {
        // The sprite is 134 by 188 with offsets of 20. The expected tip points fit a box of
        // half-size 57 by 84, that is 67 - 10 and 94 - 10. A fill of 0.75 puts the tip at the
        // right middle, 0.5 at the bottom middle, 0.9 on the top edge and 0.3 on the left edge.
        // Fills of exactly 1 and 0 leave the tip where 0.3 put it.
        GameObject tip = null;
        var go = Prefab(typeof(ProgressEffectMoving), g =>
        {
            var s = g.GetComponent<UISprite>();
            s.width = 134;
            s.height = 188;
            var m = g.GetComponent<ProgressEffectMoving>();
            m.widthOffset = m.heightOffset = 20;
            m.ProgressGo = tip = NewObject("Tip", g.transform);
        });
        var sprite = go.GetComponent<UISprite>();
        Action<float, float, float> at = (fill, x, y) =>
        {
            sprite.fillAmount = fill;
            Host.Frame();
            Assert.Equal(x, tip.transform.localPosition.x, 1);
            Assert.Equal(y, tip.transform.localPosition.y, 1);
        };
        at(0.75f, 57, 0);
        at(0.5f, 0, -84);
        at(0.9f, 41.4f, 84);
        at(0.3f, -57, -27.3f);
        at(1, -57, -27.3f);
        at(0, -57, -27.3f);
    }
}
