/*
 * Checks that Lua opens views through the view and game managers, that each view is placed under
 * the camera its call picks, and that closing a view hides it or destroys it. StartWithViews
 * registers prefab bundles in the test resource store. The Tables script defines Lua tables that
 * log their lifecycle, and a CB callback that logs the view and its parent and stores the view in
 * the global <name>Go. Later Lua snippets read those globals, so Tables must run first in the same
 * test.
 */
using Framework;
using UnityEngine;
using Xunit;

public class ViewTests : GameTest
{
    /// <summary>
    /// Each table's Awake, Start and OnDestroy writes a log line, which the asserts use to check
    /// lifecycle order and whether a view was destroyed.
    /// </summary>
    const string Tables = @"local L = Extension.XDebug.Log
for _, n in ipairs({'HallView', 'TipBox', 'Table'}) do
  _G[n] = { Awake = function(go) L(n .. ' awake ' .. go.name) end, Start = function() L(n .. ' start') end, OnDestroy = function() L(n .. ' destroy') end }
end
V, G = Extension.ExtensionUtil.GetViewManager(), Extension.ExtensionUtil.GetGameManager()
function CB(go) L('cb ' .. go.name .. ' ' .. go.transform.parent.name) _G[go.name .. 'Go'] = go end
";

    void StartWithViews()
    {
        StartGame();
        ResourceTests.Put("hallview.ass", "HallView.prefab", "HallView:\n  Title: UILabel\n");
        ResourceTests.Put("tipbox.ass", "TipBox.prefab", "TipBox: LuaBehaviour\n");
        ResourceTests.Put("table.ass", "Table.prefab", "Table:\n");
        ResourceTests.Put("card.ass", "Card.prefab", "Card: UISprite\n");
        // The ghost.ass bundle holds a prefab called Other, so a request for 'Ghost' finds no
        // prefab, which the second test relies on.
        ResourceTests.Put("ghost.ass", "Other.prefab", "Other:\n");
    }

    static GameObject Cam(string tag) => GameObject.FindWithTag(tag);

    [Fact]
    public void ViewsOpenFromLuaWithTheirLuaTableAndCloseAgain()
    {
        StartWithViews();
        Lua(Tables + "V:CreateView('HallView', CB) V:CreateBox('TipBox', CB) G:OpenView('Table', CB)");
        Wait(() => Logs.Contains("cb HallView CameraScene") && Logs.Contains("cb TipBox CameraTips") && Logs.Contains("cb Table Main Camera"));
        // The Awake of the view's Lua table must run before the open callback.
        Assert.True(Logs.IndexOf("HallView awake HallView") < Logs.IndexOf("cb HallView CameraScene"));
        Assert.True(Logs.Contains("HallView start") && Logs.Contains("TipBox start") && Logs.Contains("Table start"));
        var hall = Cam("CameraScene").transform.Find("HallView").gameObject;
        // The HallView prefab description lists no LuaBehaviour, yet the opened view is expected
        // to carry one.
        Assert.NotNull(hall.GetComponent<LuaBehaviour>());
        Assert.NotNull(hall.transform.Find("Title").GetComponent<UILabel>());

        Lua(@"local c = V:CreatePrefab('Card', HallViewGo)
assert(c.name == 'Card' and rawequal(c.transform.parent, HallViewGo.transform))
V:CloseView(HallViewGo, false) V:CloseView(TipBoxGo, true) G:HideOrDestroy(TableGo, false)");
        // A frame must pass before destroyed objects disappear and their OnDestroy logs.
        Host.Frame();
        Assert.False(hall.activeSelf);
        Assert.Null(hall.transform.Find("Card").GetComponent<LuaBehaviour>());
        Assert.Null(Cam("CameraTips").transform.Find("TipBox"));
        Assert.Contains("TipBox destroy", Logs);
        Assert.False(Cam("MainCamera").transform.Find("Table").gameObject.activeSelf);
        Lua("G:HideOrDestroy(TableGo, true)");
        Host.Frame();
        Assert.Null(Cam("MainCamera").transform.Find("Table"));
        Assert.Contains("Table destroy", Logs);
        // Closing with false only hides a view, so HallView's OnDestroy must never run.
        Assert.DoesNotContain("HallView destroy", Logs);
    }

    [Fact]
    public void AnOpenViewIsHandedBackAMissingOneIsNotAndTheSceneCameraSwitches()
    {
        StartWithViews();
        Lua(Tables + "V:CreateView('HallView', CB) V:CreateBox('TipBox', CB) G:OpenView('Table', CB) V:CreateView('Ghost', CB) G:OpenView('Ghost', CB)");
        Wait(() => Logs.Contains("cb Table Main Camera") && Logs.Contains("cb HallView CameraScene") && Logs.Contains("cb TipBox CameraTips"));
        // Reopening a hidden view or an already open table must hand back the same object through
        // the callback instead of making a new one.
        Lua(@"V:CloseView(HallViewGo, false)
V:CreateView('HallView', function(go) assert(rawequal(go, HallViewGo)) Extension.XDebug.Log('same view') end)
G:OpenView('Table', function(go) assert(rawequal(go, TableGo)) Extension.XDebug.Log('same table') end)");
        Host.RunFrames(5);
        Assert.Contains("same view", Logs);
        Assert.Contains("same table", Logs);
        Assert.Single(Logs.FindAll(l => l.StartsWith("HallView awake")));
        Assert.Single(Cam("CameraTips").transform.Find("TipBox").GetComponents<LuaBehaviour>());
        // Neither manager calls back for a name that has no matching prefab.
        Assert.DoesNotContain(Logs, l => l.StartsWith("cb Ghost"));

        var camera = Cam("CameraScene").GetComponent<Camera>();
        var events = Cam("CameraScene").GetComponent<UICamera>();
        Lua("V:SetViewActive(false) V:SetViewEvent(false)");
        Assert.False(camera.enabled);
        Assert.Equal(0, (int)events.eventReceiverMask);
        // Turning events off lasts beyond 140 frames, but the mask is expected to return to 32 on
        // its own later, within Wait's limit.
        Host.RunFrames(140);
        Assert.Equal(0, (int)events.eventReceiverMask);
        Wait(() => events.eventReceiverMask == 32);
        Lua("V:SetViewActive(true) V:SetViewEvent(true)");
        Assert.True(camera.enabled);
        Assert.Equal(32, (int)events.eventReceiverMask);
    }
}
