/*
 * Drives UI widgets both from C# and from Lua (through L, F, Log and U) and checks their results
 * through Logs, frame stepping and component state. The widgets are ball collision physics, a
 * progressive line drawer, atlas and sprite helpers, custom prefab holders, a web view bridge and
 * video ads. The helpers Board, Bounce and Kick build a collision board and measure the velocity
 * change that each simulated bounce applies.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class WidgetTests : GameTest
{

    /// <summary>
    /// The board stays inactive while its fields are assigned, so UIBallCollision only starts once
    /// ballTarget, topRigidbody and balls are set. Ball i sits at local (ballX[i], -50), is turned
    /// 40 degrees and moves at (i, 1). For example, Board(60, 4) gives Ball1 at x=4 with velocity
    /// (1, 1).
    /// </summary>
    static UIBallCollision Board(params float[] ballX)
    {
        var board = new GameObject("Board");
        board.SetActive(false);
        board.AddComponent<Rigidbody2D>().simulated = false;
        var c = board.AddComponent<UIBallCollision>();
        c.ballTarget = new Vector3(0, 100, 0);
        c.topRigidbody = NewObject("Top", board.transform, typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
        c.topRigidbody.simulated = false;
        c.balls = new Rigidbody2D[ballX.Length];
        for (int i = 0; i < ballX.Length; i++)
        {
            c.balls[i] = NewObject("Ball" + i, board.transform, typeof(Rigidbody2D)).GetComponent<Rigidbody2D>();
            c.balls[i].transform.localPosition = new Vector3(ballX[i], -50, 0);
            c.balls[i].transform.localEulerAngles = new Vector3(0, 0, 40);
            c.balls[i].velocity = new Vector2(i, 1);
        }
        board.SetActive(true);
        return c;
    }

    static void Bounce(UIBallCollision c, int ball, int times = 1)
    {
        // Each pass reports one collision between the board and the chosen ball to the physics
        // host.
        for (int i = 0; i < times; i++) Physics2D.Collide(c.gameObject, c.balls[ball]);
    }

    static Vector2 Kick(UIBallCollision c, int ball)
    {
        var v = c.balls[ball].velocity;
        Bounce(c, ball);
        // Gives the velocity change of one bounce divided by the fixed step. For example, (0,1)
        // becoming (0.01,1.025) with a step of 0.02 yields (0.5,1.25).
        return (c.balls[ball].velocity - v) / Time.fixedDeltaTime;
    }

    [Fact]
    public void BallCollisionCatchesTheDrawnBallAndTellsLua()
    {
        StartGame();
        var c = Board(60, 4);
        Host.RunFrames(10);
        L(@"U.PlayBallCollision(F('Board'), '10', function(ball, t)
            Log('caught ' .. ball.name .. ' ' .. t) end)");
        // Ball0 at x=60 is bounced 61 times without being caught, while Ball1 near the centre is
        // caught on its first bounce and reported with 0.5.
        Bounce(c, 0, 61);
        Bounce(c, 1);
        Assert.Contains("caught Ball1 0.5", Logs);
        // A caught ball is stopped at once, and over the next 60 frames it moves to ballTarget.
        Assert.Equal(Vector2.zero, c.balls[1].velocity);
        Host.RunFrames(60);
        Assert.Equal(c.ballTarget, c.balls[1].transform.localPosition);
        Bounce(c, 1, 70);
        // Further bounces of the caught ball must not report a second catch.
        Assert.Single(Logs.FindAll(l => l.StartsWith("caught")));
    }

    [Fact]
    public void BallCollisionForcesFollowTheStateAndTheDrawAndResetReturnsTheBall()
    {
        var c = Board(60, 4, -30);
        Assert.False(c.topRigidbody.simulated);
        // Before any frame runs, physics is off, so a bounce leaves Ball0's starting velocity
        // (0,1) unchanged.
        Bounce(c, 0);
        Assert.Equal(new Vector2(0, 1), c.balls[0].velocity);
        Host.RunFrames(10);
        Assert.True(c.topRigidbody.simulated && c.GetComponent<Rigidbody2D>().simulated);
        // In the idle state each bounce pushes upward by 1 to 1.5 and sideways by at most 1.
        for (int i = 0; i < 50; i++) { var d = Kick(c, 0); Assert.InRange(d.x, -1, 1); Assert.InRange(d.y, 1, 1.5f); }
        c.Play();
        Bounce(c, 1, 60);
        // After Play the push grows to 2 to 3 upward and up to 3 sideways.
        for (int i = 0; i < 50; i++) { var d = Kick(c, 2); Assert.InRange(d.x, -3, 3); Assert.InRange(d.y, 2, 3); }
        Bounce(c, 1);
        Assert.Equal(UIBallCollision.PlayState.Auto, c.playState);
        var lost = c.balls[1];
        Host.RunFrames(60);
        c.balls[0].velocity = new Vector2(7, 8);
        // ResetBall copies the position and velocity of Ball0 onto the lost ball. The second call
        // leaves the ball where the test moved it, so the reset happens only once.
        c.ResetBall();
        Assert.Equal(c.balls[0].transform.localPosition, lost.transform.localPosition);
        Assert.Equal(new Vector2(7, 8), lost.velocity);
        lost.transform.localPosition = Vector3.zero;
        c.ResetBall();
        Assert.Equal(Vector3.zero, lost.transform.localPosition);
    }

    [Fact]
    public void LineDrawerDrawsSegmentByVertexAndCallsLuaWhenDone()
    {
        StartGame();
        var go = NewObject("Line", null, typeof(LineRenderer));
        L(@"local d = UILineDrawer.Draw(F('Line'), {{x=0,y=0,z=0},{x=10,y=0,z=0},{x=10,y=20,z=0}}, 1, {r=1,g=0,b=0,a=1}, 0)
            d.onFinished = function() Log('drawn') end");
        var lr = go.GetComponent<LineRenderer>();
        Assert.Equal(new Color(1, 0, 0, 1), lr.startColor);
        Host.RunFrames(15);
        Assert.Equal(2, lr.positionCount);
        // After 15 frames the moving end is halfway along the first segment, at x=5 of 10.
        Assert.Equal(5, lr.GetPosition(1).x, 3);
        Host.RunFrames(30);
        Assert.Equal(3, lr.positionCount);
        Assert.Equal(new Vector3(10, 0, 0), lr.GetPosition(1));
        // After 45 frames the first vertex is fixed and the end is halfway up the 20-long second
        // segment.
        Assert.Equal(10, lr.GetPosition(2).y, 3);
        Wait(() => Logs.Contains("drawn"));
        Assert.Equal(new Vector3(10, 20, 0), lr.GetPosition(2));
        Host.RunFrames(10);
        // onFinished fires once and is not repeated on later frames.
        Assert.Single(Logs, "drawn");
    }

    [Fact]
    public void LineDrawerRestartsOnTheSameObjectWithTheChosenMaterial()
    {
        var go = NewObject("Line", null, typeof(LineRenderer));
        var mats = new[] { new Material((Shader)null), new Material((Shader)null) };
        var d = UILineDrawer.Draw(go, new[] { Vector3.zero, Vector3.one }, 0.1f, Color.white, 0);
        int done = 0;
        d.onFinished = () => done++;
        d.lineMatList = mats;
        Host.RunFrames(10);
        Assert.Equal(1, done);
        Assert.False(d.enabled);
        // Drawing again on the same object reuses the finished drawer and enables it again.
        Assert.Same(d, UILineDrawer.Draw(go, new[] { Vector3.one, Vector3.zero, Vector3.one }, 0.1f, Color.white, 2));
        var lr = go.GetComponent<LineRenderer>();
        // Passing 2 as the last argument makes the renderer use mats[1].
        Assert.Same(mats[1], lr.sharedMaterial);
        // A restart begins with both positions at the first new point and then grows toward the
        // second.
        Assert.Equal(new[] { Vector3.one, Vector3.one }, new[] { lr.GetPosition(0), lr.GetPosition(1) });
        Host.RunFrames(10);
        Assert.Equal(2, done);
        Assert.Equal(Vector3.zero, lr.GetPosition(1));
    }

    [Fact]
    public void AtlasCallsSwitchABundledViewsSpritesToTheAtlasOfAnotherBundle()
    {
        StartGame();
        ResourceTests.Put("cardview.ass", "Cards.prefab", "Cards: UIAtlas(spriteList=ace|king)\n");
        ResourceTests.Put("cardview.ass", "CardView.prefab", "CardView:\n  Icon: UISprite(atlas=Cards,spriteName=ace)\n  Back: UISprite(atlas=Cards)\n");
        ResourceTests.Put("symbols.ass", "Symbols.prefab", "Symbols: UIAtlas(spriteList=heart|spade)\n");
        L("U.GetViewManager():CreateView('CardView', function(go) Log('opened') end)");
        Wait(() => Logs.Contains("opened"));
        UISprite icon = GameObject.Find("Icon").GetComponent<UISprite>(), back = GameObject.Find("Back").GetComponent<UISprite>();
        // The view's sprites start on the Cards atlas from their own bundle.
        Assert.Equal("Cards ace", icon.atlas.name + " " + icon.spriteName);
        // GetAtlasSpriteNames returns a C# array, so Lua reads its Length and indexes it from 0.
        L(@"local E, names = Extension.GameObjectExtensions, Extension.GameObjectExtensions.GetAtlasSpriteNames('Symbols')
Log('names ' .. names.Length .. ' ' .. names[0] .. ' ' .. names[1])
E.SetSpriteName(F('Icon'), 'Symbols', 'spade')
Log('try ' .. tostring(E.TrySetSprite(F('Icon'), 'ace')) .. ' ' .. tostring(E.TrySetSprite(F('Icon'), 'heart', false)))
E.SetAtlas(F('Back'), 'Symbols')");
        Assert.Contains("names 2 heart spade", Logs);
        // TrySetSprite is expected to return false for a name missing from the current atlas and
        // true for one it holds.
        Assert.Contains("try false true", Logs);
        Assert.Equal("Symbols heart", icon.atlas.name + " " + icon.spriteName);
        // SetAtlas gives Back the same atlas object that SetSpriteName loaded for Icon.
        Assert.Same(icon.atlas, back.atlas);
    }

    [Fact]
    public void CustomPrefabOfABundledViewMakesItsTargetOnceForLua()
    {
        StartGame();
        ResourceTests.Put("slotview.ass", "Reward.prefab", "Reward: UIWidget\n  Icon: UISprite\n");
        ResourceTests.Put("slotview.ass", "SlotView.prefab", "SlotView:\n  Slot: UICustomPrefab(prefab=Reward)\n");
        L("U.GetViewManager():CreateView('SlotView', function(go) Log('opened') end)");
        Wait(() => Logs.Contains("opened"));
        var holder = GameObject.Find("Slot");
        holder.transform.localScale = new Vector3(2, 2, 2);
        L(@"local go = F('Slot')
            local t = U.InstantiatePrefab(go, false)
            Log(t.name .. ' ' .. tostring(t.activeSelf) .. ' ' .. tostring(t == U.InstantiatePrefab(go)))");
        // The target is made inactive when false is passed, and a second call hands back the same
        // object instead of making a new one.
        Assert.Contains("Reward(Clone) false true", Logs);
        var t = holder.transform.GetChild(0);
        Assert.Equal(1, holder.transform.childCount);
        // The clone keeps unit local scale even though its holder is scaled by 2.
        Assert.Equal(Vector3.one, t.localScale);
        Assert.NotNull(t.Find("Icon").GetComponent<UISprite>());
        UnityEngine.Object.Destroy(holder);
        Host.Frame();
        // Destroying the holder destroys the clone with it, which Unity's overloaded null check
        // shows.
        Assert.True(t == null);
    }

    /// <summary>
    /// The web view lives on an object with Unity's default name for an unnamed GameObject.
    /// </summary>
    static UIUniWebView View() { return GameObject.Find("New Game Object").GetComponent<UIUniWebView>(); }

    [Fact]
    public void WebViewSendsPageMessagesToLuaAndClosesOnce()
    {
        StartGame();
        L(@"NativeAgent = { OnWebMessage = function(m) Log('web ' .. m) end }
            U.OpenWebUrl('http://127.0.0.1/notice', function() Log('closed') end)");
        var v = View();
        Assert.True(v.IsShown);
        Assert.Equal("http://127.0.0.1/notice", v.Url);
        Assert.True(v.DeliverMessage("game://share?title=Hi%20all&id=3"));
        Assert.Contains("web {\"func\":\"share\",\"title\":\"Hi all\",\"id\":\"3\"}", Logs);
        Assert.False(v.IsShown);
        v.DeliverClose();
        // The close callback runs once per open.
        Assert.Single(Logs, "closed");
        L(@"NativeAgent = { OnWebMessage = function(m) Log('title ' .. require('cjson').decode(m).title) end }
            U.OpenWebUrl('http://127.0.0.1/notice', nil)");
        Assert.True(v.IsShown);
        // The title holds a quote, a brace and a backslash, which must be escaped in the JSON for
        // cjson to decode them back.
        v.DeliverMessage("game://share?title=%22a%22%7D%5C&id=3");
        Assert.Contains("title \"a\"}\\", Logs);
    }

    [Fact]
    public void WebViewIsReusedClosesWithoutMessageAndSendsStoreLinksOut()
    {
        StartGame();
        L(@"NativeAgent = { OnWebMessage = function(m) Log('web ' .. m) end }
            function Closed(n) return function() Log('closed ' .. n) end end
            U.OpenWebUrl('http://127.0.0.1/a', Closed(1))");
        var v = View();
        v.DeliverMessage("game://Close");
        Assert.Contains("closed 1", Logs);
        L("U.OpenWebUrl('http://127.0.0.1/b', Closed(2))");
        Assert.Same(v, View());
        // A link without the game scheme is not consumed and leaves the view open.
        Assert.False(v.DeliverMessage("http://127.0.0.1/c"));
        Assert.True(v.IsShown);
        v.DeliverClose();
        Assert.False(v.IsShown);
        // A message sent after closing must produce no web log.
        v.DeliverMessage("game://share?id=1");
        L("U.OpenWebUrl('market://details?id=x', Closed(3)) U.OpenWebUrl('')");
        Assert.Equal(new[] { "closed 1", "closed 2" }, Logs.FindAll(l => l.StartsWith("closed") || l.StartsWith("web")));
        Assert.Equal(new[] { "market://details?id=x" }, Application.OpenedURLs);
        Assert.False(v.IsShown);
    }

    [Fact]
    public void VideoAdsTellLuaHowTheVideoEnded()
    {
        StartGame();
        L(@"U.ShowVideoAds(function(r) Log('ad ' .. r) end)
            U.PlayVideoAds()");
        // With no ad ready, the callback gets 0 at once.
        Assert.Contains("ad 0", Logs);
        Advertisement.TestSetReady(true, ShowResult.Skipped);
        L("U.PlayVideoAds()");
        Host.Frame();
        // A skipped ad reports 1 after a frame, using the rewardedVideo placement.
        Assert.Contains("ad 1", Logs);
        Assert.Equal(new[] { "rewardedVideo" }, Advertisement.Shown);
        L("U.PlayVideoAds() U.StopVideoAds()");
        Host.Frame();
        L("U.PlayVideoAds()");
        Host.Frame();
        // After StopVideoAds, later plays no longer reach the callback.
        Assert.Equal(2, Logs.FindAll(l => l.StartsWith("ad ")).Count);
    }
}
