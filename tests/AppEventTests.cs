/*
 * Checks that app lifecycle and keyboard events reach the Lua Game table, and that StartView
 * reacts to messenger broadcasts. Lua's handlers log through XDebug, and the test filters their
 * entries out of the shared log to compare their order.
 */
using System.Linq;
using Framework;
using UnityEngine;
using Xunit;

public class AppEventTests : GameTest
{
    [Fact]
    public void PauseResumeEscapeAndQuitReachLua()
    {
        StartGame();
        Lua("local log = Extension.XDebug.Log Game = {} function Game.OnGamePause() log('pause') end function Game.OnGameResume() log('resume') end " +
            "function Game.OnKeyboard(key) log('key ' .. key) end function Game.OnDestroy() log('destroy') end");
        Host.Pause(true);
        Host.Pause(false);
        // Pressing A logs nothing. Only Escape reaches OnKeyboard, with 27, Unity's KeyCode value
        // for Escape, and Quit reaches OnDestroy after a frame.
        Host.PressKey(KeyCode.A);
        Host.Frame();
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Application.Quit();
        Host.Frame();
        Assert.Equal(new[] { "pause", "resume", "key 27", "destroy" }, Logs.Where(l => l == "pause" || l == "resume" || l.StartsWith("key") || l == "destroy"));
    }

    [Fact]
    public void StartViewSwitchesLobbyAndMoreGames()
    {
        StartGame();
        var view = GameObject.Find("StartView").transform;
        GameObject login = view.Find("LoginBackground").gameObject, lobby = view.Find("LobbyBackground").gameObject;
        var more = view.Find("MoreGameBackground");
        var messenger = AppSystem.Instance.Messenger;
        // Entering the lobby turns the login background off and the lobby on. show_more_game hides
        // the lobby by moving it to z 100000 and brings the more-games panel to 0; hide_more_game
        // swaps them back.
        messenger.Broadcast("enter_lobby");
        Assert.Equal(new[] { false, true }, new[] { login.activeSelf, lobby.activeSelf });
        messenger.Broadcast("show_more_game");
        Assert.Equal(new[] { 100000f, 0f }, new[] { lobby.transform.localPosition.z, more.localPosition.z });
        messenger.Broadcast("hide_more_game");
        Assert.Equal(new[] { 0f, 100000f }, new[] { lobby.transform.localPosition.z, more.localPosition.z });
        messenger.Broadcast("exit_lobby");
        Assert.Equal(new[] { true, false }, new[] { login.activeSelf, lobby.activeSelf });
    }
}
