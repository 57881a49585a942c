/*
 * Drives GameManager from Lua to check that EnterGame loads a second scene and its view and that
 * ExitGame undoes this, and that object pools spawn under a given parent and hand back the most
 * recently recycled object first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameSceneTests : GameTest
{
    [Fact]
    public void EnterGameLoadsTheSceneAndTheGameViewAndExitGameUndoesIt()
    {
        StartGame();
        ResourceTests.Put("table.ass", "Table.prefab", "Table:\n  Board: UISprite\n");
        var camera = GameObject.FindWithTag("CameraScene").GetComponent<Camera>();
        // The global Table, named like the prefab, receives Awake before the EnterGame callback,
        // which finds the view parented under "Main Camera".
        Lua(@"local L = Extension.XDebug.Log
Table = { Awake = function(go) L('awake ' .. go.name) end, OnDestroy = function() L('destroy') end }
Extension.ExtensionUtil.GetGameManager():EnterGame('Table', function(go) L('entered ' .. go.name .. ' ' .. go.transform.parent.name) end)");
        // The sleep timeout changes as soon as EnterGame is called. While the game is loaded there
        // are two scenes and the scene camera is off, and ExitGame restores all three one frame
        // later.
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Wait(() => Logs.Contains("entered Table Main Camera"));
        Assert.True(Logs.IndexOf("awake Table") < Logs.IndexOf("entered Table Main Camera"));
        Assert.Equal(2, SceneManager.sceneCount);
        Assert.False(camera.enabled);

        Lua("Extension.ExtensionUtil.GetGameManager():ExitGame()");
        Host.Frame();
        Assert.Equal(1, SceneManager.sceneCount);
        Assert.True(camera.enabled);
        Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
    }

    [Fact]
    public void PoolsSpawnUnderTheParentAndTakeBackTheLastRecycledFirst()
    {
        StartGame();
        ResourceTests.Put("chip.ass", "Chip.prefab", "Chip: UISprite\n");
        var table = NewObject("Table", null);
        // Creating the pool builds two inactive instances under GameMain/ObjectPool.
        Lua(@"Extension.ExtensionUtil.GetGameManager():CreatePool('chips', 2, 5, 'Chip')");
        var pool = GameObject.Find("GameMain").transform.Find("ObjectPool");
        Assert.Equal(2, pool.childCount);
        Assert.False(pool.GetChild(0).gameObject.activeSelf);
        table.transform.localScale = new Vector3(2, 2, 2);
        // Three spawns exceed the two prebuilt objects. Each lands under the table with zero
        // position and a local scale of 1, even though the table is scaled by 2. Recycling B twice
        // has no extra effect. Spawns then return C before B. Recycling into the unknown pool
        // "dice" only logs an error and leaves A on the table, so the pool ends empty.
        Lua(@"local g, t = Extension.ExtensionUtil.GetGameManager(), UnityEngine.GameObject.Find('Table')
A, B, C = g:SpawnFromPool('chips', t), g:SpawnFromPool('chips', t), g:SpawnFromPool('chips', t)
assert(A.activeSelf and A.name == 'Chip(Clone)' and t.transform.childCount == 3)
local p = A.transform.localPosition assert(p.x == 0 and p.y == 0 and A.transform.localScale.x == 1)
g:RecycleToPool('chips', B) g:RecycleToPool('chips', B) g:RecycleToPool('chips', C)
assert(not B.activeSelf and t.transform.childCount == 1)
assert(rawequal(g:SpawnFromPool('chips', t), C) and rawequal(g:SpawnFromPool('chips', t), B))
g:RecycleToPool('dice', A)");
        Assert.Equal(3, table.transform.childCount);
        Assert.Equal(0, pool.childCount);
        Assert.Contains("No pool with name: dice", Logs);
    }
}
