/*
 * Exercises the drag components (base drag, poker, slot bar and swap grid) by building UI objects
 * under the game root, wiring Lua callbacks through ExtensionUtil and feeding simulated drags and
 * clicks through UICamera. Each Lua callback writes a log line, and Got gathers the lines with a
 * given prefix, so one assertion checks the whole order of callbacks as a comma-joined string. Add
 * starts the game on demand. Grid builds three swap items 150 units apart and registers the swap
 * callback before any test drags them.
 */
using System;
using System.Linq;
using Framework;
using UnityEngine;
using Xunit;

public class DragTests : GameTest
{
    /// <summary>
    /// Finds types by name in the game assembly, so tests can add components such as UIDragItem
    /// without a compile-time reference to them.
    /// </summary>
    static Type GameType(string name) => typeof(GameMain).Assembly.GetType(name);
    /// <summary>
    /// Every script starts with the locals G (find object), L (log) and E (ExtensionUtil); all test
    /// chunks in this class rely on these three names.
    /// </summary>
    static void Run(string code) => Lua("local G, L, E = UnityEngine.GameObject.Find, Extension.XDebug.Log, Extension.ExtensionUtil\n" + code);

    GameObject Add(string name, Transform parent, params Type[] components)
    {
        // Starts the game lazily so Root exists, and a null parent then places the object directly
        // under the root.
        if (Root == null) StartGame();
        return NewObject(name, parent ?? Root.transform, components);
    }

    GameObject[] Grid()
    {
        var grid = Add("Grid", null, GameType("UIDragSwapItem"));
        var items = Enumerable.Range(0, 3).Select(i => Add("Item" + i, grid.transform, typeof(UISprite), GameType("UIDragItem"))).ToArray();
        // Items sit at x = 0, 150 and 300 with 100x100 colliders, so a 150-unit drag of item 0
        // lands exactly on item 1.
        for (int i = 0; i < 3; i++) { items[i].transform.localPosition = new Vector3(150 * i, 0, 0); items[i].GetComponent<BoxCollider>().size = new Vector3(100, 100, 0); }
        Run("E.SetDragSwapItemCallback(G('Grid'), function(k, a, b) L('swap '..k..' '..a..' '..b) end)");
        // One frame lets the components take up the callback before any drag begins.
        Host.Frame();
        return items;
    }

    static float X(GameObject go) => go.transform.localPosition.x;

    [Fact]
    public void BaseDragInAViewMovesTheObjectByTheDragInUIUnits()
    {
        StartGame();
        ResourceTests.Put("cardview.ass", "CardView.prefab", "CardView:\n  Card: UIBaseDrag\n");
        // The test expects this manual height to turn a drag of (50, -20) into a move of (100,
        // -40).
        Root.GetComponent<UIRoot>().manualHeight = 1440;
        Run("E.GetViewManager():CreateView('CardView', function(go) L('opened ' .. go.transform.parent.name) end)");
        // The view opens over later frames, so the test polls the log until the creation callback
        // has run.
        Wait(() => Logs.Contains("opened CameraScene"));
        var card = GameObject.Find("Card");
        UICamera.Drag(card, new Vector2(50, -20));
        Assert.Equal(new Vector3(100, -40, 0), card.transform.localPosition);
    }

    [Fact]
    public void PokerCreatedFromLuaReportsItsDragState()
    {
        var card = Add("Card", null, typeof(UISprite));
        Run("E.CreateDragPoker(G('Card'), function(s) L('poker '..tostring(s)) end)");
        Host.Frame();
        UICamera.Drag(card, new Vector2(100, 0));
        // The callback gets true when the drag starts and false when it ends, and the card follows
        // the full 100 units.
        Assert.Equal("true,false", Got("poker "));
        Assert.Equal(100, X(card));
    }

    [Fact]
    public void PokerDragEndsOnceWhenItsColliderGoesOffAndDestroyStopsIt()
    {
        var card = Add("Card", null, typeof(UISprite));
        Run(@"E.CreateDragPoker(G('Card'), function(s) L('old') end)
E.CreateDragPoker(G('Card'), function(s) L('poker '..tostring(s)) if s then Extension.GameObjectExtensions.SetBoxColliderEnabled(G('Card'), false) end end)");
        Host.Frame();
        UICamera.Drag(card, new Vector2(100, 0));
        Assert.Equal("true,false", Got("poker "));
        Assert.Equal("", Got("old"));
        Assert.Equal(0, X(card));
        Assert.Single(card.GetComponents<MonoBehaviour>(), c => c.GetType() == GameType("UIDragPoker"));

        // DestroyDragPoker with false stops the poker without removing it: the next drag logs
        // nothing new, and the collider, re-enabled here, is found disabled again.
        Run("Extension.GameObjectExtensions.SetBoxColliderEnabled(G('Card'), true) E.DestroyDragPoker(G('Card'), false)");
        UICamera.Drag(card, new Vector2(100, 0));
        Assert.Equal("true,false", Got("poker "));
        Assert.Equal(0, X(card));
        Assert.False(card.GetComponent<BoxCollider>().enabled);
        Run("E.DestroyDragPoker(G('Card'), true)");
        Assert.Null(card.GetComponent(GameType("UIDragPoker")));
    }

    [Fact]
    public void SlotBarPulledToTheEndReportsTrueAndSpringsBack()
    {
        var bar = Add("Bar", null, typeof(UISprite));
        Run("E.CreateDragSlotBar(G('Bar'), function(s) L('bar '..tostring(s)) end)");
        Host.Frame();
        // A 132-unit downward pull reaches the last sprite, bar_11, and reports true. The bar's
        // position stays at zero because only the sprite frame changes. It then springs back over
        // frames: bar_06 after 10 frames and bar_01 after 22.
        UICamera.Drag(bar, new Vector2(0, -132));
        var sprite = bar.GetComponent<UISprite>();
        Assert.Equal("bar_11", sprite.spriteName);
        Assert.Equal("true", Got("bar "));
        Assert.Equal(Vector3.zero, bar.transform.localPosition);
        Host.RunFrames(10);
        Assert.Equal("bar_06", sprite.spriteName);
        Host.RunFrames(12);
        Assert.Equal("bar_01", sprite.spriteName);
    }

    [Fact]
    public void SlotBarNeedsTenFramesOfPullAndIgnoresPushingUp()
    {
        var bar = Add("Bar", null, typeof(UISprite));
        Run("E.CreateDragSlotBar(G('Bar'), function(s) L('bar '..tostring(s)) end)");
        Host.Frame();
        var sprite = bar.GetComponent<UISprite>();
        // A 100-unit pull stops at bar_09 and reports false. A 200-unit push upward leaves bar_01
        // and also reports false. A 120-unit pull reaches bar_10 and reports true.
        UICamera.Drag(bar, new Vector2(0, -100));
        Assert.Equal("bar_09", sprite.spriteName);
        Host.RunFrames(20);
        UICamera.Drag(bar, new Vector2(0, 200));
        Assert.Equal("bar_01", sprite.spriteName);
        UICamera.Drag(bar, new Vector2(0, -120));
        Assert.Equal("bar_10", sprite.spriteName);
        Assert.Equal("false,false,true", Got("bar "));
    }

    [Fact]
    public void SwapItemDraggedOntoAnotherSwapsThemAndTellsLua()
    {
        var items = Grid();
        UICamera.Drag(items[0], new Vector2(150, 0));
        // Each swap callback logs "k a b"; this single drag produces three entries, and the last
        // one is "1 0 1".
        Assert.Equal("0 0 -1,0 0 1,1 0 1", Got("swap "));
        Host.RunFrames(30);
        // After 30 frames, items 0 and 1 have exchanged both positions and sibling indices, and
        // item 0's sprite depth is 0.
        Assert.Equal(new[] { 150f, 0f, 300f }, items.Select(X));
        Assert.Equal(new[] { 1, 0, 2 }, items.Select(i => i.transform.GetSiblingIndex()));
        Assert.Equal(0, items[0].GetComponent<UISprite>().depth);
    }

    [Fact]
    public void SwapItemSelectsByClickReturnsDropsOnNothingAndCanBeTurnedOff()
    {
        var items = Grid();
        // Each of the two clicks on item 0 logs "0 -1 0". The click on item 2 then swaps items 0
        // and 2, logged as "1 2 0".
        UICamera.Click(items[0]);
        UICamera.Click(items[0]);
        UICamera.Click(items[2]);
        Assert.Equal("0 -1 0,0 -1 0,1 2 0", Got("swap "));
        Host.RunFrames(30);
        Assert.Equal(new[] { 300f, 150f, 0f }, items.Select(X));

        // Dropping item 1 on empty space logs "0 1 -1", and item 1 animates back to x = 150.
        UICamera.Drag(items[1], new Vector2(0, 200));
        Assert.EndsWith("1 2 0,0 1 -1", Got("swap "));
        Host.RunFrames(30);
        Assert.Equal(new Vector3(150, 0, 0), items[1].transform.localPosition);

        // With the grid disabled, clicks and drags move nothing. SwapDragObjects still swaps items
        // 0 and 1 directly and adds no callback entry, so the log still ends the same way.
        Run("E.SetDragSwapItemEnable(G('Grid'), false)");
        UICamera.Click(items[1]);
        UICamera.Drag(items[1], new Vector2(150, 0));
        Host.RunFrames(30);
        Assert.Equal(150, X(items[1]));
        Run("E.SwapDragObjects(G('Grid'), G('Item0'), G('Item1'))");
        Host.RunFrames(30);
        Assert.Equal(new[] { 150f, 300f, 0f }, items.Select(X));
        Assert.Equal(new[] { 1, 2, 0 }, items.Select(i => i.transform.GetSiblingIndex()));
        Assert.EndsWith("1 2 0,0 1 -1", Got("swap "));
    }
}
