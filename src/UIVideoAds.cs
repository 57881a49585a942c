using LuaInterface;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded video over Unity Ads. Create keeps the Lua function, PlayVideoAds shows a video, and
/// the function hears how it ended as a ShowResult number (0 Failed, 1 Skipped, 2 Finished);
/// no ready video counts as Failed.
/// </summary>
public class UIVideoAds
{
    const string GameId = "";
    const string Placement = "rewardedVideo";
    static LuaFunction luaFunc;

    /// <summary>
    /// unityFirst orders Unity Ads before other networks; Unity Ads is the only one here.
    /// </summary>
    public static void Create(LuaFunction func, bool unityFirst)
    {
        StopVideoAds();
        luaFunc = func;
        Advertisement.Initialize(GameId);
    }

    public static void PlayVideoAds()
    {
        if (!Advertisement.IsReady(Placement))
        {
            OnResult(ShowResult.Failed);
            return;
        }
        Advertisement.Show(Placement, new ShowOptions { resultCallback = OnResult });
    }

    /// <summary>
    /// A shown video cannot be stopped; Lua just hears no more results.
    /// </summary>
    public static void StopVideoAds()
    {
        if (luaFunc != null)
        {
            luaFunc.Dispose();
            luaFunc = null;
        }
    }

    static void OnResult(ShowResult result)
    {
        if (luaFunc != null)
        {
            luaFunc.Call((int)result);
        }
    }
}
