/*
 * Checks NGUI-based scroll views driven through ExtensionUtil and GameObjectExtensions calls from
 * Lua. The checks cover which data indices the recycled items carry, which the items show as their
 * names, where those items sit, and which callbacks they log. The scroll view tests use List: a
 * 300x200 clip centred on the origin with 100-unit items, so an item touching the top edge sits at
 * y 50 and one touching the bottom at -50. The endless and roll tests use Strip instead. Both
 * helpers add the component to an inactive object and activate it only after configuring it, so
 * the component's startup sees the settings. Drags go through UICamera.Drag, and Host frames
 * advance the animations that the asserts sample.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScrollViewTests : GameTest
{
    /// <summary>
    /// Prefix for Lua snippets: binds the list as go and ExtensionUtil as U for the call that
    /// follows.
    /// </summary>
    const string U = "local go = UnityEngine.GameObject.Find('List') local U = Extension.ExtensionUtil ";
    /// <summary>
    /// Items are renamed to their index, so this logs the same number twice, as in "init 5 5".
    /// </summary>
    const string Log = "function(item, i) Extension.XDebug.Log('init ' .. item.name .. ' ' .. i) end";

    // A scroll view as a prefab holds it: a panel (clip 300x200 at the origin) with items of 100x100 that pass drags on.
    static GameObject List<T>(UIScrollView.Movement m, int n, Action<T> set = null) where T : MonoBehaviour
    {
        var go = new GameObject("List");
        // Adding components to an inactive object defers their startup until SetActive(true)
        // below, after set has run.
        go.SetActive(false);
        go.AddComponent<UIScrollView>().movement = m;
        for (int i = 0; i < n; i++) NewObject("Item" + i, go.transform, typeof(UIWidget), typeof(UIDragScrollView));
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        go.SetActive(true);
        return go;
    }

    // A strip that moves itself below a panel: sprites one row apart.
    static GameObject Strip<T>(int n, Action<T> set = null) where T : MonoBehaviour
    {
        // The panel is created as the list's parent.
        var go = NewObject("List", NewObject("Panel", null, typeof(UIPanel)).transform);
        go.SetActive(false);
        for (int i = 0; i < n; i++) NewObject("Item" + i, go.transform, typeof(UISprite)).transform.localPosition = new Vector3(0, -100 * i);
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        go.SetActive(true);
        return go;
    }

    static Transform[] Items(GameObject go) => Enumerable.Range(0, go.transform.childCount).Select(go.transform.GetChild).ToArray();
    /// <summary>
    /// Parses every name as an integer and sorts numerically, so it shows which indices are on
    /// screen regardless of sibling order.
    /// </summary>
    static string Shown(GameObject go) => string.Join(",", Items(go).Select(t => int.Parse(t.name)).OrderBy(i => i));
    static Vector3 At(GameObject go, string name) => go.transform.Find(name).position;
    /// <summary>
    /// The second child is the drag target; its UIDragScrollView passes the drag on to the view.
    /// </summary>
    static void Drag(GameObject go, float x, float y, int steps = 30) => UICamera.Drag(go.transform.GetChild(1).gameObject, new Vector2(x, y), steps);

    [Fact]
    public void ScrollIsBottomOnlyOnceALongListIsScrolledDown()
    {
        StartGame();
        var go = NewObject("List", null, typeof(UIScrollView));
        go.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
        for (int i = 0; i < 6; i++) NewObject("Item" + i, go.transform, typeof(UIWidget)).transform.localPosition = new Vector3(0, -100 * i);
        Lua(@"local E, go = Extension.GameObjectExtensions, UnityEngine.GameObject.Find('List')
local function Say(at) Extension.XDebug.Log(at .. ' ' .. tostring(E.ScrollIsBottom(go))) end
E.ResetScrollToTop(go) Say('top') E.ResetScrollWithPivot(go, 4) Say('middle') E.ResetScrollToBottom(go) Say('bottom')");
        // Only the result lines are compared, so any other log lines are ignored.
        Assert.Equal(new[] { "top false", "middle false", "bottom true" }, Logs.Where(l => l.EndsWith(" true") || l.EndsWith(" false")));
    }

    [Fact]
    public void ClipRegionFromALuaTableMovesThePanelsClip()
    {
        StartGame();
        var panel = NewObject("Panel", null, typeof(UIPanel)).GetComponent<UIPanel>();
        Lua("Extension.GameObjectExtensions.SetClipRegion(UnityEngine.GameObject.Find('Panel'), {x = 10, y = -20, z = 400, w = 300})");
        Assert.Equal(new Vector4(10, -20, 400, 300), panel.baseClipRegion);
    }

    [Fact]
    public void SwapScrollViewRecyclesItemsOnDragUpToMaxIndex()
    {
        StartGame();
        var go = List<UISwapScrollView>(UIScrollView.Movement.Vertical, 6);
        // Six items serve indices 0 to 19.
        Lua(U + "U.SetSwapScrollMaxIndex(go, 19) U.SetSwapScrollInitializeCallback(go, " + Log + ")");
        Host.Frame();
        Assert.Equal("0,1,2,3,4,5", Shown(go));
        // Item 0 at 50 means its top edge lies on the clip's top edge at 100.
        Assert.Equal(50, At(go, "0").y, 2);
        Assert.Contains("init 5 5", Logs);

        Drag(go, 0, 3000);
        Host.RunFrames(200);
        // After a long drag the last six indices are shown, with 19 resting on the bottom edge,
        // and no index past the maximum is ever initialised.
        Assert.Equal("14,15,16,17,18,19", Shown(go));
        Assert.Equal(-50, At(go, "19").y, 2);
        Assert.Contains("init 19 19", Logs);
        Assert.DoesNotContain("init 20 20", Logs);
        Lua(U + "Extension.XDebug.Log('dir ' .. U.GetSwapScrollListBottomDirection(go)) U.UpdateSwapScrollItems(go)");
        Assert.Contains("dir 0", Logs);
        // The update runs the callback again for each shown item, so index 14 is logged once when
        // it was recycled into view and once more here.
        Assert.Equal(2, Logs.Count(l => l == "init 14 14"));
    }

    [Fact]
    public void SwapScrollViewResetsToBottomIndexAndTop()
    {
        StartGame();
        var go = List<UISwapScrollView>(UIScrollView.Movement.Vertical, 6);
        // The callback hides items past max, which matters once max drops to 0 at the end.
        Lua(U + "max = 19 U.SetSwapScrollMaxIndex(go, max) U.SetSwapScrollInitializeCallback(go, function(item, i) item:SetActive(i <= max) end) " +
            "function Dir() Extension.XDebug.Log('dir ' .. U.GetSwapScrollListBottomDirection(go)) end");
        Host.Frame();
        Lua(U + "Dir() U.ResetSwapScrollToBottom(go) Dir()");
        Assert.Equal("14,15,16,17,18,19", Shown(go));
        Assert.Equal(-50, At(go, "19").y, 2);
        Assert.Equal(UIWidget.Pivot.TopLeft, go.GetComponent<UIScrollView>().contentPivot);

        Lua(U + "U.ResetSwapScrollToIndex(go, 5)");
        Assert.Equal(50, At(go, "5").y, 2);
        // Index 5 is placed at the top edge, while the asserts expect items 3 to 8 to be kept.
        Assert.Equal("3,4,5,6,7,8", Shown(go));
        Lua(U + "U.ResetSwapScrollToIndex(go, 19)");
        // Frames must run here because the final state leaves 19 on the bottom edge, not at the
        // top.
        Host.RunFrames(60);
        Assert.Equal(-50, At(go, "19").y, 2);
        Lua(U + "U.ResetSwapScrollPositions(go)");
        Assert.Equal("0,1,2,3,4,5", Shown(go));
        Assert.Equal(50, At(go, "0").y, 2);

        Lua(U + "max = 0 U.SetSwapScrollMaxIndex(go, max) U.ResetSwapScrollPositions(go) Dir()");
        // The expected directions are -1 at the top of the list, 0 after resetting to the bottom,
        // and 1 after shrinking to a single index.
        Assert.Equal(new[] { "dir -1", "dir 0", "dir 1" }, Logs.Where(l => l.StartsWith("dir")));
    }

    [Fact]
    public void SwapScrollViewTakesAnAddedChildAndClosesUpADeletedItem()
    {
        StartGame();
        var go = List<UISwapScrollView>(UIScrollView.Movement.Vertical, 6);
        NewObject("Extra", null, typeof(UIWidget), typeof(UIDragScrollView));
        Lua(U + "U.SetSwapScrollMaxIndex(go, 9) U.SetSwapScrollInitializeCallback(go, " + Log + ")");
        Host.Frame();
        Lua(U + "U.AddSwapScrollChild(go, UnityEngine.GameObject.Find('Extra'))");
        // The added child becomes index 6, one row under item 5: 50 - 6 * 100 = -550.
        Assert.Equal(-550, At(go, "6").y, 2);
        Assert.Contains("init 6 6", Logs);

        Transform deleted = go.transform.Find("2"), next = go.transform.Find("3");
        Lua(U + "U.DeleteSwapScrollItem(go, go.transform:Find('2').gameObject)");
        // The deleted object is reused as the new last item, 6, at -550. Old item 3 takes the name
        // 2 at once but slides to its slot, 50 - 2 * 100 = -150, only over frames.
        Assert.Equal("6", deleted.name);
        Assert.Equal(-550, deleted.position.y, 2);
        Assert.Equal("2", next.name);
        Host.RunFrames(60);
        Assert.Equal(-150, next.position.y, 2);

        Drag(go, 0, 3000);
        Host.RunFrames(200);
        // One index fewer than before the delete: nine indices now exist, so the bottom shows 2 to
        // 8.
        Assert.Equal("2,3,4,5,6,7,8", Shown(go));
        Assert.Equal(-50, At(go, "8").y, 2);
    }

    [Fact]
    public void SwapScrollViewTakesItsChildrenAfreshOnResetAwake()
    {
        StartGame();
        var go = List<UISwapScrollView>(UIScrollView.Movement.Vertical, 6);
        Lua(U + "U.SetSwapScrollMaxIndex(go, 19)");
        Host.Frame();
        NewObject("Item6", go.transform, typeof(UIWidget), typeof(UIDragScrollView));
        Lua(U + "U.ResetSwapScrollAwake(go) U.ResetSwapScrollPositions(go)");
        // Names in sibling order prove that the child added after start was taken in and given the
        // next index.
        Assert.Equal("0,1,2,3,4,5,6", string.Join(",", Items(go).Select(t => t.name)));
        Assert.Equal(-550, At(go, "6").y, 2);
    }

    [Fact]
    public void SwapScrollViewWrapsColumnsOfRanksBothWaysWithoutBounds()
    {
        StartGame();
        // Two ranks fill each column top to bottom; with no maximum index set, indices run both
        // ways.
        var go = List<UISwapScrollView>(UIScrollView.Movement.Horizontal, 8, c => c.maxRanks = 2);
        Host.Frame();
        Assert.Equal(-100, At(go, "0").x, 2);
        Action<int> check = sign =>
        {
            foreach (var t in Items(go))
            {
                int i = int.Parse(t.name);
                // Column floor(i / 2) and row |i % 2|; C# % keeps the sign, so i = -3 gives column
                // -2 (x -200) and row 1 (y -100).
                Assert.Equal(Math.Floor(i / 2.0) * 100, t.localPosition.x, 2);
                Assert.Equal(-Math.Abs(i % 2) * 100, t.localPosition.y, 2);
                // Every item stays within one cell beyond the 300-wide clip.
                Assert.InRange(t.position.x, -200, 200);
                // After the rightward drag only negative indices are shown, and after the long
                // leftward drag only positive ones.
                Assert.True(i * sign > 0, t.name);
            }
        };
        Drag(go, 300, 0);
        Host.RunFrames(100);
        check(-1);
        Drag(go, -1500, 0);
        Host.RunFrames(100);
        check(1);
        Lua(U + "Extension.XDebug.Log('dir ' .. U.GetSwapScrollListBottomDirection(go))");
        Assert.Contains("dir 0", Logs);
    }

    [Fact]
    public void SwapScrollViewPutsNegativeIndicesIntoTheirRanks()
    {
        StartGame();
        var go = List<UISwapScrollView>(UIScrollView.Movement.Vertical, 9, c => c.maxRanks = 3);
        Host.Frame();
        // Dragging down by one row reveals row -1, which holds indices -3 to -1.
        Drag(go, 0, -100);
        Host.RunFrames(100);
        Assert.Contains(Items(go), t => t.name == "-2");
        foreach (var t in Items(go))
        {
            int i = int.Parse(t.name);
            // For i = -2: (-2 % 3 + 3) % 3 = 1, so x is 100, and -floor(-2 / 3.0) = 1 row, so y is
            // 100.
            Assert.Equal(((i % 3 + 3) % 3) * 100, t.localPosition.x, 2);
            Assert.Equal(-Math.Floor(i / 3.0) * 100, t.localPosition.y, 2);
        }
    }

    [Fact]
    public void SwapMoveScrollViewMovesAnItemToTheCentre()
    {
        StartGame();
        var go = List<UISwapMoveScrollView>(UIScrollView.Movement.Horizontal, 6);
        Host.Frame();
        Lua(U + "U.MoveSwapItemToCenter(go, true, 2, 1, 0.5)");
        Host.RunFrames(20);
        // Both ends of the range are excluded, so the list must still be partway through its move
        // after 20 frames.
        Assert.InRange(go.transform.localPosition.x, -799, -101);
        Host.RunFrames(20);
        Assert.Equal(0, At(go, "8").x, 2);
        Host.RunFrames(200);
        // Item 8 must stay centred long after the move ends.
        Assert.Equal(0, At(go, "8").x, 2);
        Lua(U + "U.MoveSwapItemToCenter(go, false, 1, 1, 0.2)");
        Host.RunFrames(20);
        Assert.Equal(0, At(go, "1").x, 2);
    }

    [Fact]
    public void SwapMoveScrollViewStepsByIntervalSnapsDragsToCellsAndMovesBySpeed()
    {
        StartGame();
        var go = List<UISwapMoveScrollView>(UIScrollView.Movement.Horizontal, 6, c => c.moveSpeed = -600);
        Host.RunFrames(150);
        Assert.Equal(UIScrollView.DragEffect.None, go.GetComponent<UIScrollView>().dragEffect);
        // The list steps in whole cells by itself: one cell left after 150 frames, and back at 0
        // after 90 more.
        Assert.Equal(-100, go.transform.localPosition.x, 2);
        Host.RunFrames(90);
        Assert.Equal(0, go.transform.localPosition.x, 2);

        Drag(go, -130, 0, 5);
        Host.RunFrames(60);
        // A 130 drag snaps to the next cell instead of stopping between cells.
        Assert.Equal(-200, go.transform.localPosition.x, 2);
        Drag(go, 4, 0, 2);
        Host.RunFrames(60);
        // A drag of 4 snaps back to the same cell, while the drag of 20 below moves one cell back.
        Assert.Equal(-200, go.transform.localPosition.x, 2);
        Drag(go, 20, 0, 5);
        Host.RunFrames(60);
        Assert.Equal(-100, go.transform.localPosition.x, 2);

        Lua(U + "U.SetSwapMoveType(go, 2)");
        Host.RunFrames(30);
        // Move type 2 keeps moving at moveSpeed, checked here to one decimal place.
        Assert.Equal(-400, go.transform.localPosition.x, 1);
    }

    [Fact]
    public void SwapVariableSpacingScrollViewLaysItemsOutByTheirWidths()
    {
        StartGame();
        var go = new GameObject("List");
        go.SetActive(false);
        go.AddComponent<UIScrollView>();
        // Each item's width is set on its Bg child, which byWidgetName names.
        for (int i = 0; i < 5; i++) NewObject("Bg", NewObject("Item" + i, go.transform).transform, typeof(UIWidget), typeof(UIDragScrollView));
        var c = go.AddComponent<UISwapVariableSpacingScrollView>();
        c.byWidgetName = "Bg";
        c.columnSpacing = 10;
        go.SetActive(true);
        Lua(U + "U.SetSwapScrollMaxIndex(go, 9) U.SetSwapScrollInitializeCallback(go, function(item, i) " +
            "Extension.GameObjectExtensions.SetWidth(Extension.GameObjectExtensions.FindChild(item, 'Bg'), 40 + 20 * (i % 3)) end)");
        Host.Frame();
        Func<string> xs = () => string.Join(",", Enumerable.Range(0, 10).Select(i => go.transform.Find(i.ToString())).Where(t => t != null).Select(t => t.localPosition.x));
        // Centres step by half of each width plus the spacing: 0, then 0 + 20 + 10 + 30 = 60, then
        // 60 + 30 + 10 + 40 = 140, and so on.
        Assert.Equal("0,60,140,210,270", xs());
        // Five drags of -100 move the list by -500, which brings indices 5 to 9 into use.
        for (int k = 0; k < 5; k++) { UICamera.Drag(go.transform.GetChild(2).GetChild(0).gameObject, new Vector2(-100, 0), 10); Host.RunFrames(60); }
        Assert.Equal("350,420,480,560,630", xs());
        // Item 9's local x of 630, less the 500 scrolled, gives 130.
        Assert.Equal(130, At(go, "9").x, 2);
        UICamera.Drag(go.transform.GetChild(2).GetChild(0).gameObject, new Vector2(250, 0), 10);
        Host.RunFrames(60);
        Assert.Equal("60,140,210,270,350", xs());

        Lua(U + "U.DeleteSwapScrollItem(go, go.transform:Find('3').gameObject)");
        // The positions after the delete come from the component's relayout of the items that are
        // left.
        Assert.Equal("60,140,220,300,390", xs());
    }

    [Fact]
    public void SwapOrderRollScrollViewRollsToTheNumberAndResets()
    {
        StartGame();
        var go = Strip<UISwapOrderRollScrollView>(5);
        Host.Frame();
        Lua(U + "U.ResetSwapOrderRollPositions(go) U.SetSwapOrderRollSpeed(go, 2000) U.PlaySwapOrderRoll(go, 3)");
        Host.RunFrames(30);
        // The range proves the roll is still under way after 30 frames.
        Assert.InRange(go.transform.localPosition.y, 900, 1299);
        Host.RunFrames(30);
        // The centre item is the one whose world y is within 1 of the origin.
        Func<string> centre = () => Items(go).First(t => Mathf.Abs(t.position.y) < 1).GetComponent<UISprite>().spriteName;
        Assert.Equal("icon_3", centre());
        Lua(U + "U.PlaySwapOrderRoll(go, 7)");
        Host.RunFrames(100);
        Assert.Equal("icon_7", centre());

        Lua(U + "U.ResetSwapOrderRollPositions(go)");
        // Reset puts the strip back at 0 with icon_0 at the centre.
        Assert.Equal(0, go.transform.localPosition.y);
        Assert.Equal("icon_0", centre());
        Lua(U + "U.SetSwapOrderRollSpeed(go, -2000) U.PlaySwapOrderRoll(go, 4)");
        Host.RunFrames(5);
        Assert.InRange(go.transform.localPosition.y, -200, -100);
        Host.RunFrames(100);
        // A negative speed rolls downward and ends at exactly -1400.
        Assert.Equal(-1400, go.transform.localPosition.y);
        Assert.Equal("icon_4", centre());
    }

    [Fact]
    public void EndlessSwapScrollRunsAndStopsOnWholeLaps()
    {
        StartGame();
        // Frames are 1/50 s apart, which the numbers below rely on: 20 frames at -1500 per second
        // give -600.
        Application.targetFrameRate = 50;
        var go = Strip<UIEndlessSwapScroll>(5);
        // The callback logs its arguments in the order s, w, r.
        Lua(U + "U.SetScrollUpdateItemCallback(go, function(item, w, s, r) Extension.XDebug.Log(s .. ' ' .. w .. ' ' .. r) end)");
        Host.Frame();
        Lua(U + "U.PlayEndlessScroll(go, -1500)");
        // Starting logs state 0 for each of the five items with its own index.
        Assert.Equal(new[] { "0 0 0", "0 1 1", "0 2 2", "0 3 3", "0 4 4" }, Logs.Where(l => l.StartsWith("0 ")));
        Host.RunFrames(20);
        Assert.Equal(-600, go.transform.localPosition.y, 1);
        // The five items carry indices -8 to -4 after moving down by six rows.
        Assert.Equal("-8,-7,-6,-5,-4", Shown(go));
        Assert.Contains("1 2 -8", Logs);

        var w = go.GetComponent<UIEndlessSwapScroll>();
        Lua(U + "U.SetEndlessScrollSpeed(go, -1000) U.StopEndlessScroll(go)");
        Assert.True(Host.RunUntil(() => w.moveState == UIEndlessSwapScroll.MoveState.Stopping1, 100));
        // The first stopping stage is reached at -1500, which is 15 whole rows.
        Assert.Equal(-1500, go.transform.localPosition.y, 1);
        Assert.Contains("2 0 -15", Logs);
        float deepest = 0;
        Assert.True(Host.RunUntil(() => { deepest = Mathf.Min(deepest, go.transform.localPosition.y); return w.moveState == UIEndlessSwapScroll.MoveState.Idle; }, 100));
        // The stop overshoots by 0 to 20 units before settling, and the strip is then reset to 0
        // with item 0 back in place.
        Assert.InRange(deepest, -1620, -1600);
        Assert.Equal(0, go.transform.localPosition.y);
        Assert.Equal("0", Items(go)[0].name);
        Assert.Equal(0, Items(go)[0].position.y);

        var items = Items(go);
        // The asserts expect sibling order 0 to 4 to be renamed 2, 3, 4, 1, 0, with each item
        // placed 100 times its new index below the origin.
        Lua(U + "U.ResetScrollItemsPos(go, {3, 4})");
        Host.RunFrames(30);
        Assert.Equal(new[] { "2", "3", "4", "1", "0" }, items.Select(t => t.name));
        Assert.Equal(new[] { -200f, -300, -400, -100, 0 }, items.Select(t => t.position.y));
    }

    [Fact]
    public void EndlessSwapScrollStopsOnAWholeLapAtAPositiveSpeed()
    {
        StartGame();
        var go = Strip<UIEndlessSwapScroll>(5);
        Host.Frame();
        Lua(U + "U.PlayEndlessScroll(go, 1500)");
        Host.RunFrames(20);
        var w = go.GetComponent<UIEndlessSwapScroll>();
        Lua(U + "U.StopEndlessScroll(go)");
        float highest = 0;
        Assert.True(Host.RunUntil(() => { highest = Mathf.Max(highest, go.transform.localPosition.y); return w.moveState == UIEndlessSwapScroll.MoveState.Idle; }, 300));
        // At a positive speed the overshoot goes upward, to between 1600 and 1620.
        Assert.InRange(highest, 1600, 1620);
        Assert.Equal(0, go.transform.localPosition.y);
    }

    [Fact]
    public void EndlessSwapSmoothScrollStopsWithASpringAndCallsBack()
    {
        StartGame();
        var go = Strip<UIEndlessSwapSmoothScroll>(5, c => c.springOffset = 30);
        Lua(U + "U.SetSmoothScrollUpdateItemCallback(go, function(item, w, s, r) Extension.XDebug.Log(s .. ' ' .. w .. ' ' .. r) end) " +
            "U.SetSmoothScrollStoppedCallback(go, function() Extension.XDebug.Log('stopped ' .. U.GetSmoothScrollMoveState(go)) end)");
        Host.Frame();
        Lua(U + "U.PlaySmoothScroll(go, -1500) Extension.XDebug.Log('state ' .. U.GetSmoothScrollMoveState(go))");
        var w = go.GetComponent<UIEndlessSwapSmoothScroll>();
        Host.RunFrames(30);
        float y = go.transform.localPosition.y;
        Host.Frame();
        // Mid-run the strip moves exactly 30 in one frame.
        Assert.Equal(-30, go.transform.localPosition.y - y, 2);
        Assert.Contains("0 3 -2", Logs);
        Assert.Contains("1 2 -8", Logs);

        // row is ten whole rows below the current row; the stop is expected to land on it.
        float y0 = go.transform.localPosition.y, row = (Mathf.Floor(y0 / 100) - 10) * 100, top = -9999;
        Lua(U + "U.SetSmoothScrollSpeed(go, -1000) U.StopSmoothScroll(go, true) Extension.XDebug.Log('state ' .. U.GetSmoothScrollMoveState(go)) " +
            "Extension.XDebug.Log('dist ' .. U.GetSmoothScrollStopDistance(go))");
        // The last log line is "dist N", so Substring(5) skips "dist " and compares N with the
        // distance left to row.
        Assert.Equal(y0 - row, double.Parse(Logs.Last().Substring(5)), 2);
        Assert.True(Host.RunUntil(() =>
        {
            if (Logs.Any(l => l.StartsWith("stopped"))) return true;
            // Records the highest height seen while moveState is 0 before the stop callback; the
            // assert expects row plus springOffset.
            if (w.moveState == 0) top = Mathf.Max(top, go.transform.localPosition.y);
            return false;
        }, 200));
        Assert.Equal(row + 30, top, 1);
        Assert.Contains(Logs, l => l.StartsWith("2 ") && l.EndsWith(" 0"));
        // Only the "state" and "stopped" lines begin with "st".
        Assert.Equal(new[] { "state 1", "state 3", "stopped 0" }, Logs.Where(l => l.StartsWith("st")));
        Assert.Equal(0, go.transform.localPosition.y);
        // After the stop, every item is initialised again in state 0 just before the final
        // "stopped" line.
        Assert.Equal(new[] { "0 0 0", "0 1 1", "0 2 2", "0 3 3", "0 4 4" }, Logs.Skip(Logs.Count - 6).Take(5));
    }

    // The strip's heights, frame by frame, until Lua logs "stopped".
    System.Collections.Generic.List<float> HeightsUntilStopped(GameObject go)
    {
        var ys = new System.Collections.Generic.List<float>();
        Assert.True(Host.RunUntil(() =>
        {
            if (Logs.Contains("stopped")) return true;
            ys.Add(go.transform.localPosition.y);
            return false;
        }, 200));
        return ys;
    }

    [Fact]
    public void EndlessSwapSmoothScrollStopsOnTheRowWithoutSpringAndCallsBackOnce()
    {
        StartGame();
        var go = Strip<UIEndlessSwapSmoothScroll>(5, c => c.springOffset = 30);
        Lua(U + "U.SetSmoothScrollStoppedCallback(go, function() Extension.XDebug.Log('stopped') end) U.PlaySmoothScroll(go, -1000)");
        Host.RunFrames(40);
        // Without a spring the strip must only fall and end on or up to 20 above this row.
        float row = (Mathf.Floor(go.transform.localPosition.y / 100) - 10) * 100;
        Lua(U + "U.StopSmoothScroll(go)");
        var w = go.GetComponent<UIEndlessSwapSmoothScroll>();
        var ys = HeightsUntilStopped(go);
        Assert.Equal(ys.OrderByDescending(y => y), ys);
        Assert.InRange(ys.Last(), row, row + 20);
        Assert.Equal(0, go.transform.localPosition.y);

        Lua(U + "U.PlaySmoothScroll(go, -1000)");
        Host.RunFrames(40);
        Lua(U + "U.StopSmoothScroll(go)");
        Host.RunFrames(100);
        Assert.Equal(UIEndlessSwapSmoothScroll.MoveState.Idle, w.moveState);
        Assert.Equal(0, go.transform.localPosition.y);
        // The second stop runs without a new callback, and only one "stopped" is logged, so the
        // callback fires once per setting.
        Assert.Single(Logs, "stopped");
    }

    [Fact]
    public void EndlessSwapSmoothScrollStopsAheadAtAPositiveSpeedAndStartsSlowAfterAnEarlyStop()
    {
        StartGame();
        var go = Strip<UIEndlessSwapSmoothScroll>(5);
        Lua(U + "U.SetSmoothScrollStoppedCallback(go, function() Extension.XDebug.Log('stopped') end) U.PlaySmoothScroll(go, 1000)");
        Host.RunFrames(40);
        // At a positive speed the target row is ten rows ahead, above the current height.
        float row = (Mathf.Floor(go.transform.localPosition.y / 100) + 10) * 100;
        Lua(U + "U.StopSmoothScroll(go)");
        var ys = HeightsUntilStopped(go);
        Assert.Equal(ys.OrderBy(y => y), ys);
        Assert.InRange(ys.Last(), row - 20, row);

        // The callback is set again, since it fired during the first stop.
        Lua(U + "U.SetSmoothScrollStoppedCallback(go, function() Extension.XDebug.Log('stopped') end) U.PlaySmoothScroll(go, -1500)");
        Host.RunFrames(3);
        Lua(U + "U.StopSmoothScroll(go)");
        Assert.True(Host.RunUntil(() => Logs.Count(l => l == "stopped") == 2, 200));
        Lua(U + "U.PlaySmoothScroll(go, -1500)");
        Host.Frame();
        // After a stop only three frames into a run, the next run's first frame moves just 1.98.
        Assert.Equal(-1.98, go.transform.localPosition.y, 2);
    }

    [Fact]
    public void EndlessSwapOffsetScrollBlendsItemsBetweenTheirSlots()
    {
        StartGame();
        Application.targetFrameRate = 50;
        var go = Strip<UIEndlessSwapOffsetScroll>(5, c =>
        {
            foreach (var t in Items(c.gameObject))
            {
                t.localPosition += new Vector3(t.GetSiblingIndex() * 10, 0);
                // Each item gets a slot offset of 10 in x and 4 in its first vertex offset per
                // sibling step.
                t.GetComponent<UISprite>().vertsOffset[0] = new Vector2(t.GetSiblingIndex() * 4, 0);
            }
        });
        Host.Frame();
        Lua(U + "U.PlayEndlessScroll(go, -1000)");
        Host.RunFrames(2);
        var item = go.transform.Find("1");
        // Two frames at -1000 per second move 40, which is 0.4 of a row, so item 1 goes from -100
        // to -140.
        Assert.Equal(-140, item.position.y, 2);
        Assert.Equal(14, item.localPosition.x, 2);
        // The blend follows the same 0.4: x = 10 + 0.4 * 10 = 14 and vertex offset = 4 + 0.4 * 4 =
        // 5.6.
        Assert.Equal(5.6, item.GetComponent<UISprite>().vertsOffset[0].x, 2);
    }

    [Fact]
    public void ExpandSwapScrollShiftsTheItemsAfterAnExpandedOne()
    {
        StartGame();
        var go = List<UIExpandSwapScroll>(UIScrollView.Movement.Vertical, 6, c => c.expandSpace = 50);
        Lua(U + "U.SetExpandScrollMaxIndex(go, 19, true) U.SetExpandScrollInitializeCallback(go, " + Log + ")");
        Host.Frame();
        Lua(U + "U.ExpandScrollItem(go, 1, true)");
        // Expanding item 1 adds expandSpace, 50, below it, so every later item drops 50 further
        // than its plain slot.
        Assert.Equal(new[] { 50f, -50, -200, -300, -400, -500 }, Items(go).Select(t => t.position.y));
        Drag(go, 0, 3000);
        Host.RunFrames(200);
        Assert.Equal("14,15,16,17,18,19", Shown(go));
        Assert.Equal(-50, At(go, "19").y, 2);
        Assert.Contains("init 19 19", Logs);

        Lua(U + "U.SetExpandScrollMaxIndex(go, 21, false) U.ResetExpandScrollToBottom(go)");
        Assert.Equal("16,17,18,19,20,21", Shown(go));
        Assert.Equal(-50, At(go, "21").y, 2);
        // Index 16 sits five rows above 21: -50 + 500 = 450.
        Assert.Equal(450, At(go, "16").y, 2);
        Lua(U + "U.ExpandScrollItem(go, 1, false)");
        // Collapsing item 1 lifts the bottom item by the 50 it had added.
        Assert.Equal(0, At(go, "21").y, 2);
        Lua(U + "U.ResetExpandScrollPositions(go)");
        // The reset leaves no expansion: plain 100 steps from 50.
        Assert.Equal(new[] { 50f, -50, -150, -250, -350, -450 }, Items(go).OrderBy(t => int.Parse(t.name)).Select(t => t.position.y));
    }

    [Fact]
    public void ExpandSwapScrollKeepsExpansionsWithTheirItemsWhenOneIsDeleted()
    {
        StartGame();
        var go = List<UIExpandSwapScroll>(UIScrollView.Movement.Vertical, 6, c => c.expandSpace = 50);
        Lua(U + "U.SetExpandScrollMaxIndex(go, 9, true)");
        Host.Frame();
        Lua(U + "U.ExpandScrollItem(go, 1, true) U.ExpandScrollItem(go, 3, true)");
        go.GetComponent<UIExpandSwapScroll>().DeleteItem(go.transform.Find("2"));
        Host.RunFrames(60);
        Func<float[]> ys = () => Items(go).OrderBy(t => int.Parse(t.name)).Select(t => t.localPosition.y).ToArray();
        // Old item 3 becomes 2 and keeps its expansion: 0, -100, then -250 (one added 50), -400
        // (two added 50s), and so on.
        Assert.Equal(new[] { 0f, -100, -250, -400, -500, -600 }, ys());
        Lua(U + "U.ResetExpandScrollPositions(go)");
        Assert.Equal(new[] { 0f, -100, -250, -400, -500, -600 }, ys());
        Lua(U + "U.ExpandScrollItem(go, 8, true) U.SetExpandScrollMaxIndex(go, 9, false) U.ResetExpandScrollToBottom(go)");
        // Only item 8 adds space here, so 9 sits 150 below 8.
        Assert.Equal(new[] { -500f, -600, -700, -800, -900, -1050 }, ys());
    }

    [Fact]
    public void RollingSwapScrollRollsOneRowPerDelay()
    {
        StartGame();
        var go = List<UIRollingSwapScroll>(UIScrollView.Movement.Vertical, 5, c => c.rowSpacing = 40);
        Lua(U + "U.SetRollingScrollInitializeCallback(go, " + Log + ")");
        Host.Frame();
        Lua(U + "U.StartRollingAutoScroll(go, 1)");
        Host.RunFrames(50);
        // Nothing moves until the one-second delay has passed.
        Assert.Equal(0, go.transform.localPosition.y, 2);
        Host.RunFrames(60);
        Assert.Equal(40, go.transform.localPosition.y, 2);
        Host.RunFrames(120);
        // Three rows of 40 after three delays.
        Assert.Equal(120, go.transform.localPosition.y, 2);
        Assert.Equal("1,2,3,4,5", Shown(go));
        // Item 5's slot of 5 * -40 = -200, raised by the 120 scrolled, gives -80.
        Assert.Equal(-80, At(go, "5").y, 2);
        Assert.Contains("init 5 5", Logs);

        // Kept in a Lua global because GameObject.Find does not return inactive objects.
        Lua(U + "hidden = go go:SetActive(false)");
        Host.RunFrames(120);
        Assert.Equal(120, go.transform.localPosition.y, 2);
        Lua("hidden:SetActive(true)");
        Host.RunFrames(50);
        // After reactivation the delay starts again before the next row moves.
        Assert.Equal(120, go.transform.localPosition.y, 2);
        Host.RunFrames(60);
        Assert.Equal(160, go.transform.localPosition.y, 2);
    }
}
