/*
 * Drives the slider and number-label components through the same Lua calls the game makes, then
 * checks label text, slider value, the z of the value and chip objects, and which animations
 * played. Prefab builds each component inactive with a 200-wide sprite, a "Value" label and a
 * "Max" animator, lets a setup delegate wire fields, then activates it. Each test configures the
 * component from Lua, drags with UICamera.Drag, and reads results back from logged lines and
 * labels.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SliderTests : GameTest
{
    /// <summary>
    /// Children made by the last Prefab call; each test builds one prefab, so they belong to it.
    /// </summary>
    GameObject value, max;

    /// <summary>
    /// Prepends locals G and L, bound to GameObject.Find and the log function, so each script can
    /// find the component by name and write lines the assertions read back.
    /// </summary>
    static void Run(string code) => Lua("local G, L = UnityEngine.GameObject.Find, Extension.XDebug.Log\n" + code);
    static float Z(GameObject go) => go.transform.localPosition.z;

    /// <summary>
    /// The setup delegate runs while the object is inactive, so every field is wired before the
    /// object is first activated.
    /// </summary>
    GameObject Prefab(string name, Type component, Action<GameObject> setup)
    {
        StartGame();
        var go = NewObject(name, Root.transform);
        go.SetActive(false);
        go.AddComponent<UISprite>();
        go.AddComponent(component);
        go.GetComponent<UISprite>().width = 200;
        value = NewObject("Value", go.transform, typeof(UILabel));
        max = NewObject("Max", go.transform, typeof(Animator));
        setup(go);
        go.SetActive(true);
        return go;
    }

    GameObject SliderValue() => Prefab("Slider", typeof(UISliderValue), go =>
    {
        var s = go.GetComponent<UISliderValue>();
        s.lbValue = value.GetComponent<UILabel>();
        s.goValue = value;
        s.goMax = max;
    });

    GameObject SliderRange(int chips = 0) => Prefab("Range", typeof(UISliderRange), go =>
    {
        var s = go.GetComponent<UISliderRange>();
        s.lbValue = value.GetComponent<UILabel>();
        s.goMax = max;
        // Chips are plain sprites named Chip0, Chip1 and so on, so Lua can find them by path under
        // UI Root/Range.
        for (int i = 0; i < chips; i++) NewObject("Chip" + i, go.transform, typeof(UISprite));
    });

    string Text => value.GetComponent<UILabel>().text;

    [Fact]
    public void SliderValueDraggedToTheEndShowsTheMaximumAndCallsLua()
    {
        var go = SliderValue();
        // The player's limit equals the 5000 maximum here, so dragging far enough reaches 5000,
        // calls the Lua function with true and shows the Max object.
        Run(@"S = G('Slider'):GetComponent('UISliderValue')
S:SetLuaFunCall(function(full) L('full '..tostring(full)) end)
S:SetRange(1000, 5000, 5000, 0)
L('v '..tostring(S:GetValue()))");
        Assert.Equal("2000", Text);
        UICamera.Drag(go, new Vector2(100, 0));
        Assert.Equal("4000", Text);
        Assert.False(max.activeSelf);
        // A further 150 on top of the earlier 100 takes the value to the maximum and no further.
        UICamera.Drag(go, new Vector2(150, 0));
        Run("L('v '..tostring(S:GetValue()))");
        Assert.Equal("2000,5000", Got("v "));
        Assert.Equal("true", Got("full "));
        Assert.Equal("5000", Text);
        Assert.True(max.activeSelf);
        Assert.Equal(100000, Z(value));
    }

    [Fact]
    public void SliderValueStopsAtThePlayersRangeStepsBetsAndIgnoresChangesWithoutMinimum()
    {
        var go = SliderValue();
        // The third argument 3000 is below the 5000 maximum, so the thumb stops at (3000 - 1000) /
        // (5000 - 1000) = 0.5 even after a 400 drag; Max shows, yet the Lua function is never
        // called.
        Run(@"S = G('Slider'):GetComponent('UISliderValue')
S:SetLuaFunCall(function(full) L('full '..tostring(full)) end)
S:SetRange(1000, 5000, 3000, 0)");
        UICamera.Drag(go, new Vector2(400, 0));
        Assert.Equal(0.5f, go.GetComponent<UISlider>().value);
        Assert.Equal("3000", Text);
        Assert.True(max.activeSelf);
        Assert.Equal("", Got("full "));

        // ClearLuaFun removes the Lua function, so no full line is logged; the new range puts the
        // label back at its minimum of 1000.
        Run("S:SetRange(1000, 16000, 16000, 1) S:ClearLuaFun()");
        Assert.Equal("1000", Text);
        Assert.False(max.activeSelf);
        UICamera.Drag(go, new Vector2(90, 0));
        Assert.Equal("7500", Text);
        // At 16000 the label switches to the short form 16K.
        UICamera.Drag(go, new Vector2(200, 0));
        Assert.Equal("16K", Text);
        Assert.Equal("", Got("full "));

        // With a minimum of 0 the drag still moves the value to 5000, but the label stays at 0.
        Run("S:SetRange(0, 10000, 10000, 1)");
        UICamera.Drag(go, new Vector2(100, 0));
        Run("L('v '..tostring(S:GetValue()))");
        Assert.Equal("0", Text);
        Assert.Equal("5000", Got("v "));
    }

    [Fact]
    public void SlidersKeepAmountsBeyond2Pow53Exact()
    {
        var go = SliderRange();
        // A second object named Slider is needed, since SliderRange builds one named Range and the
        // script finds both by name.
        var other = NewObject("Slider", go.transform.parent, typeof(UISliderValue));
        other.GetComponent<UISliderValue>().lbValue = NewObject("Value", other.transform, typeof(UILabel)).GetComponent<UILabel>();
        // 9007199254740993 is 2^53 + 1, which a double cannot hold, so the amounts go in as LL
        // integer literals and must come back with the same digits.
        Run(@"S = G('Slider'):GetComponent('UISliderValue')
S:SetRange(9007199254740993LL, 45035996273704965LL, 45035996273704965LL, 1)
L('v '..tostring(S:GetValue()))
S:SetValue(45035996273704965LL)
L('v '..tostring(S:GetValue()))
R = G('Range'):GetComponent('UISliderRange')
R:SetRange(9007199254740993LL, 29007199254740993LL, 1000000000000000LL, function() end)");
        // The range spans 2 * 10^16 and this drag moves it by 10^16, to 19007199254740993, which
        // only matches if nothing is rounded through a double.
        UICamera.Drag(go, new Vector2(100, 0));
        Run("L('v '..tostring(R:GetValue()))");
        Assert.Equal("9007199254740993LL,45035996273704965LL,19007199254740993LL", Got("v "));
    }

    [Fact]
    public void SliderRangeStepsByTheUnitCallsLuaAndMarksTheMaximum()
    {
        var go = SliderRange();
        // Unit 100 over 1000..3000 gives (3000 - 1000) / 100 + 1 = 21 steps.
        Run("R = G('Range'):GetComponent('UISliderRange') R:SetRange(1000, 3000, 100, function() L('r '..tostring(R:GetValue())) end)");
        Assert.Equal(21, go.GetComponent<UISlider>().numberOfSteps);
        UICamera.Drag(go, new Vector2(100, 0));
        Assert.Equal("2000", Text);
        // The Lua function runs during the drag as well as at its end, so more than one value is
        // logged.
        Assert.EndsWith("1800,2000", Got("r "));
        UICamera.Drag(go, new Vector2(100, 0));
        Assert.EndsWith(",3000", Got("r "));
        Assert.Equal(100000, Z(value));
        Assert.True(max.activeSelf);
        // Reaching the maximum plays Ani_allin once on the Max animator.
        Assert.Equal(new[] { "Ani_allin" }, max.GetComponent<Animator>().Played);
    }

    [Theory]
    [InlineData(7700, 180, 7900)]
    [InlineData(20000, 80, 4000)]
    [InlineData(20000, 140, 12500)]
    public void SliderRangeSpreadsLargeRangesOverFiftySteps(int range, int drag, int expected)
    {
        var go = SliderRange();
        // These ranges hold more than 50 units of 100 (77 and 200), so per the test name they are
        // spread over fifty steps; each case pins the value a given drag lands on.
        Run($"R = G('Range'):GetComponent('UISliderRange') R:SetRange(1000, {1000 + range}, 100, function() end)");
        UICamera.Drag(go, new Vector2(drag, 0));
        Run("L('v '..tostring(R:GetValue()))");
        Assert.Equal(expected.ToString(), Got("v "));
    }

    [Fact]
    public void SliderRangeStacksChipsUpToTheThumb()
    {
        var go = SliderRange(5);
        var chips = Enumerable.Range(0, 5).Select(i => go.transform.Find("Chip" + i).gameObject).ToArray();
        // bPlayingMaxAnima set to false is why the later drag to the end plays no animation.
        Run(@"R = G('Range'):GetComponent('UISliderRange')
local c = {} for i = 0, 4 do c[i + 1] = G('UI Root/Range/Chip'..i).transform end
R.transChips = c R.frameName = 'chip' R.bPlayingMaxAnima = false
R:SetRange(1000, 3000, 100, function() end)");
        // Right after SetRange every chip has z 100000; frames must run before the first one moves
        // to 0.
        Assert.All(chips, c => Assert.Equal(100000, Z(c)));
        Host.RunFrames(10);
        Assert.Equal(0, Z(chips[0]));
        UICamera.Drag(go, new Vector2(100, 0));
        // After the drag, chip 1 moves at once and gets the chip sprite, while chip 2 moves only
        // after more frames and ends with no sprite name.
        Assert.Equal(new float[] { 0, 0, 100000, 100000, 100000 }, chips.Select(Z));
        Assert.Equal("chip", chips[1].GetComponent<UISprite>().spriteName);
        Host.RunFrames(10);
        Assert.Equal(0, Z(chips[2]));
        Assert.Null(chips[2].GetComponent<UISprite>().spriteName);
        // Dragging back by 40 sends chip 1 back to 100000, leaving only chip 0.
        UICamera.Drag(go, new Vector2(-40, 0));
        Assert.Equal(new float[] { 0, 100000, 100000, 100000, 100000 }, chips.Select(Z));
        UICamera.Drag(go, new Vector2(200, 0));
        Assert.Empty(max.GetComponent<Animator>().Played);
    }

    GameObject Number(UILbNumAnim.NumberType type, string placeholder = null) => Prefab("Number", typeof(UILbNumAnim), go =>
    {
        var n = go.GetComponent<UILbNumAnim>();
        n.numberType = type;
        n.placeholder = placeholder;
    });

    [Fact]
    public void NumberLabelCountsFromLuaUpToItsTargetOverTheDuration()
    {
        var n = Number(UILbNumAnim.NumberType.ByComma).GetComponent<UILbNumAnim>();
        var label = n.GetComponent<UILabel>();
        Assert.Equal("0", label.text);
        // targetNumber is set from Lua and read back there, so the field is reachable from
        // scripts.
        Run("local n = G('Number'):GetComponent('UILbNumAnim') n.targetNumber = 1234567 n.duration = 0.5 L('target ' .. tostring(n.targetNumber))");
        Assert.Contains("target 1234567", Logs);
        // Part way through, the shown number lies between the ends and uses N0 grouping, as
        // ByComma requires.
        Host.RunFrames(15);
        Assert.InRange(n.nowNumber, 400000, 900000);
        Assert.Equal(n.nowNumber.ToString("N0"), label.text);
        Host.RunFrames(16);
        Assert.Equal("1,234,567", label.text);
        Run("G('Number'):GetComponent('UILbNumAnim'):Reset()");
        Assert.Equal("0", label.text);
    }

    /// <summary>
    /// start is the text before any target: FixedTwelveDigits shows nine zeros, the others 0; with
    /// that type 1234567 becomes 00001234K while 999 stays in full.
    /// </summary>
    [Theory]
    [InlineData(UILbNumAnim.NumberType.ByKMB, null, 1234567, "0", "1.23M")]
    [InlineData(UILbNumAnim.NumberType.Placeholder, "000,000,000", 1234, "0", "000,001,234")]
    [InlineData(UILbNumAnim.NumberType.None, null, 1234567, "0", "1234567")]
    [InlineData(UILbNumAnim.NumberType.FixedTwelveDigits, null, 1234567, "000000000", "00001234K")]
    [InlineData(UILbNumAnim.NumberType.FixedTwelveDigits, null, 999, "000000000", "000000999")]
    public void NumberLabelFormatsByItsType(UILbNumAnim.NumberType type, string placeholder, long target, string start, string expected)
    {
        var n = Number(type, placeholder).GetComponent<UILbNumAnim>();
        Assert.Equal(start, n.GetComponent<UILabel>().text);
        n.targetNumber = target;
        // One frame brings these labels to their target, unlike the ByComma case above with its
        // 0.5 duration.
        Host.Frame();
        Assert.Equal(expected, n.GetComponent<UILabel>().text);
    }
}
