using System.IO;
using Framework;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstStartExtractsThePackAndSecondStartSkipsIt()
    {
        StartGame();
        Assert.True(File.Exists(DataPath + "game.txt"));
        Assert.True(File.Exists(DataPath + "lua/Version.lua"));
        Assert.Null(GameObject.Find("LoadingView"));

        File.Delete(DataPath + "lua/Version.lua");
        File.WriteAllText(DataPath + "lua/Version.lua", "Version = {} function Version.OnVersion() Extension.ExtensionUtil.GetAppManager():NotifyUpdateComplete() Extension.XDebug.Log('second') end");
        Restart();
        StartGame();
        Assert.Contains("second", Logs);
    }
}
