/**
 * 此脚本位于小球碰撞板，用于小球碰撞检测动作的实现
 */

using UnityEngine;
using LuaInterface;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// The collider on this object acts as a board. Each ball that hits it is pushed by a random force.
/// In Play state, once enough hits have been counted, a ball landing near ballTarget.x is caught,
/// tweened onto ballTarget and reported to the Lua callback.
/// </summary>
public class UIBallCollision : MonoBehaviour
{

    /// <summary>
    /// Bounds for the random force applied on each hit, picked per draw through ForceConfig.
    /// </summary>
    public struct ForceData
    {
        public float mini_x;//刚体最小的 x 方向力
        public float max_x;//刚体最大的 x 方向力
        public float mini_y;//刚体最小的 y 方向力
        public float max_y;//刚体最大的 y 方向力
        public ForceData(float miniX, float maxX, float miniY, float maxY)
        {
            mini_x = miniX;
            max_x = maxX;
            mini_y = miniY;
            max_y = maxY;
        }
    }

    public enum PlayState
    {
        Idle,
        Auto,
        Play,
    }

    /// <summary>
    /// Hits counted in Play state before a catch is allowed; a catch needs more than this many.
    /// </summary>
    const int MIN_HIT_COUNT = 60;
    /// <summary>
    /// Length of the catch move. It is also passed to the callback, so Lua can time its own effects
    /// to it.
    /// </summary>
    const float ANIM_DURATION = 0.5f;

    public PlayState playState;
    public Vector3 ballTarget;
    public Rigidbody2D[] balls;
    public Rigidbody2D topRigidbody; //上边框刚体组件
    Rigidbody2D bottomRigidbody;//人物入口处板子刚体组件
    int collisionCount;
    Rigidbody2D hitBall;
    LuaFunction callback;

    Vector2 randomForce;

    ForceData forceData;
    /// <summary>
    /// Play(draw, ...) looks its draw up here, and the Dictionary indexer throws
    /// KeyNotFoundException for any other key.
    /// </summary>
    Dictionary<string, ForceData> ForceConfig = new Dictionary<string, ForceData>
    {
        {"1",new ForceData(-3, 3, 2, 3)},
        {"10",new ForceData(-4, 4, 2, 4)},
        {"100",new ForceData(-5, 5, 2, 5)},
    };

    void Awake()
    {
        Physics2D.IgnoreLayerCollision(9, 9, true);
        // The board's own Rigidbody2D, which DoPlay switches on together with the top edge and the
        // balls.
        bottomRigidbody = GetComponent<Rigidbody2D>();
    }

    public void Start()
    {
        playState = PlayState.Idle;
        // Auto state begins 0.1 s after Start. Until then collisions are ignored.
        Invoke("StartPlay", 0.1f);
    }

    void StartPlay()
    {
        playState = PlayState.Auto;
        DoPlay(true);
    }

    /// <summary>
    /// Restarts the hit count and picks the force range. The previous Lua callback is disposed
    /// before it is replaced, so only one reference is held.
    /// </summary>
    public void Play(string draw,LuaFunction luaFunc)
    {
        playState = PlayState.Play;
        collisionCount = 0;
        forceData = ForceConfig[draw];
        if (callback != null) callback.Dispose();
        callback = luaFunc;
    }

    public void DoPlay(bool isAutoPlay)
    {
        // Turns simulation on for both edges and every ball.
        topRigidbody.simulated = true;
        bottomRigidbody.simulated = true;
        for (int i = 0; i < balls.Length; i++)
        {
            balls[i].simulated = true;
        }
    }

    /// <summary>
    /// 供参考的方法
    /// </summary>
    [ContextMenu("Play")]
    public void Play()
    {
        // Same as Play(draw, ...) with draw "1", except that the callback is left as it was.
        collisionCount = 0;
        playState = PlayState.Play;

        forceData = ForceConfig["1"];
    }

    [ContextMenu("ResetBall")]
    public void ResetBall()
    {
        for (int i = 0; i < balls.Length; ++i)
        {
            if (hitBall == balls[i])
            {
                var index = i > 0 ? i - 1 : i + 1;
                balls[i].transform.localPosition = balls[index].transform.localPosition;
                balls[i].transform.localEulerAngles = balls[index].transform.localEulerAngles;
                balls[i].GetComponent<Rigidbody2D>().velocity = balls[index].GetComponent<Rigidbody2D>().velocity;
                hitBall = null;
            }
        }
    }

    void OnDestroy()
    {
        if (callback != null)
        {
            callback.Dispose();
            callback = null;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Idle ignores collisions, so balls get no pushes before StartPlay.
        switch (playState)
        {
            case PlayState.Auto:
                AutoPlay(collision);
                break;
            case PlayState.Play:
                PlayIng(collision);
                break;
        }
    }

    void AutoPlay(Collision2D collision)
    {
        // Auto pushes are small: x in [-1, 1], y in [1, 1.5].
        randomForce.x = Random.Range(-1f, 1f);
        randomForce.y = Random.Range(1f, 1.5f);
        collision.rigidbody.AddForce(randomForce);
    }

    //根据最后获得的徽章来进行
    void PlayIng(Collision2D collision)
    {
        var curBallX = collision.transform.localPosition.x;

        // A catch needs at least 61 counted hits and a ball whose local x lies strictly within 10
        // units of the target x. Other hits fall through to the random push.
        if (collisionCount> MIN_HIT_COUNT && curBallX > ballTarget.x -10 && curBallX < ballTarget.x + 10)
        {
            hitBall = collision.rigidbody;
            collision.rigidbody.velocity = Vector2.zero;

            var tweener = collision.transform.DOLocalMove(ballTarget, ANIM_DURATION);
            tweener.SetEase(DG.Tweening.Ease.OutElastic);

            var rotateTween = collision.transform.DOLocalRotate(Vector3.zero, 0.2f);
            rotateTween.OnComplete(() => {
                collision.transform.DOShakeRotation(0.3f, new Vector3(0, 0, 20), 100, 90, true);
            });

            // Going back to Auto right away means later hits get auto pushes and no second catch
            // happens until Play is called again.
            playState = PlayState.Auto;

            if (callback != null)
            {
                callback.Call(collision.gameObject, ANIM_DURATION);
            }
        }
        else
        {
            randomForce.x = Random.Range(forceData.mini_x, forceData.max_x);
            randomForce.y = Random.Range(forceData.mini_y, forceData.max_y);
            collision.rigidbody.AddForce(randomForce);
            // Only pushed hits are counted, so the count measures bounces without a catch.
            collisionCount++;
        }
    }
}
