/*
 * Runs an endless vertical strip on the fixed timestep, with an acceleration ramp on start and a
 * DOTween glide onto a chosen row on stop. Children carry their real row in their names, and Move
 * recycles them around the panel's clip centre. Stop fixes stoppedRow and two targets. FixedUpdate
 * then runs Stop until the first target and Stopping1 until the second, and MoveToInitPos hands
 * over to a tween. The tween's completion, MoveEnd, restores the start layout and fires
 * stoppedCallback once. Indexes sent to onUpdateItem are offset by stoppedRow.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using LuaInterface;
/// <summary>
/// 无缝滚动循环列表节点 ,衔接处双倍刷新
/// </summary>
public class UIEndlessSwapSmoothScroll : MonoBehaviour
{
    public delegate void OnUpdateItem(GameObject go, int wrapIndex, int state, int realIndex);

    public enum MoveState
    {
        Idle = 0,
        Starting = 1,
        Moving = 2,
        Stop = 3,
        Stopping1 = 4,
        Stopping2 = 5
    }

    public enum UpdateType
    {
        Start = 0,
        Exchange = 1,
        Stop = 2
    }

    public OnUpdateItem onUpdateItem;

    public int rowSpacing = 100;

    public int stoppingCircle = 1;      //停止时最少走n圈
    public int stoppedCircle = 2;       //停止时与目标位置相差n圈

    public float runSpeed;

    public bool isSpring;           //是否回弹
    public int springOffset;        //回弹距离 运动方向的反方向有效

    public MoveState moveState;

    /// <summary>
    /// Row the strip comes to rest on. It is also subtracted from every reported realIndex, so the
    /// resting row reports 0.
    /// </summary>
    public int stoppedRow;
    public LuaFunction stoppedCallback;

    protected float extents;
    
    protected int childCount = 0;

    protected List<Transform> mChildren = new List<Transform>();
    
    protected UIPanel mPanel;
    
    protected Vector3 center;
    
    protected Vector3 firstItemPos;

    protected Vector3 initialPos;
    
    protected Vector3 nowPos;

    protected Vector3 stoppingTargetPos;
    protected Vector3 stoppedTargetPos;

    /// <summary>
    /// Ramped speed used in Starting; reset to 1 on reaching full speed and in Stop.
    /// </summary>
    protected float startSpeed = 1f;

    public virtual void Awake()
    {
        childCount = transform.childCount;
        for(int i = 0; i < childCount; i++)
        {
            Transform item = transform.GetChild(i);
            mChildren.Add(item);
            item.name = i.ToString();
        }
        mPanel = GetComponentInParent<UIPanel>();
    }

    void Start()
    {
        firstItemPos = mChildren[0].localPosition;
        initialPos = transform.localPosition;

        nowPos = initialPos;
        stoppingTargetPos = initialPos;
        stoppedTargetPos = initialPos;

        extents = rowSpacing * childCount * 0.5f;
        center = new Vector2(transform.localPosition.x + mPanel.finalClipRegion.x, transform.localPosition.y + mPanel.finalClipRegion.y);
    }

    public void ResetChildPositions()
    {
        nowPos = initialPos;
        transform.localPosition = initialPos;
        for (int i = 0; i < childCount; i++)
        {
            Transform item = mChildren[i];
            SetItemPosition(item, i, i);
        }
    }
        
    public void UpdateItems(UpdateType updateType)
    {
        for (int i = 0; i < childCount; i++)
        {
            Transform item = mChildren[i];
            UpdateItem(item, i, (int)updateType, int.Parse(item.name));
        }
    }
    
    public void Play(int speed)
    {
        runSpeed = speed;
        moveState = UIEndlessSwapSmoothScroll.MoveState.Starting;

        UpdateItems(UpdateType.Start);
    }

    public void Stop()
    {
        // Row count the strip has moved. stoppedRow is placed stoppedCircle laps further along in
        // the direction of the speed, so with y=-1230, 5 children and 2 laps it is -13-10 = -23.
        float rowsMoved = nowPos.y / rowSpacing;
        int direction = runSpeed < 0 ? -1 : 1;
        
        stoppedRow = Mathf.FloorToInt(rowsMoved) + direction * stoppedCircle * childCount;

        // Minimum run before the final stretch: stoppingCircle laps of childCount rows beyond the
        // current position, for example 1*5*100 = 500 with 5 rows of 100.
        stoppingTargetPos.y = nowPos.y + direction * stoppingCircle * childCount * rowSpacing;
        stoppedTargetPos.y = stoppedRow * rowSpacing;

        startSpeed = 1f;
        moveState = UIEndlessSwapSmoothScroll.MoveState.Stop;
    }

    void FixedUpdate()
    {
        if (moveState == UIEndlessSwapSmoothScroll.MoveState.Idle)
        {
            return;
        }
        
        if(moveState == UIEndlessSwapSmoothScroll.MoveState.Starting)
        {
            // Grows by a fifteenth of runSpeed each fixed step. At runSpeed 600 it goes 41, 81 and
            // so on, passing 600 on step 15.
            startSpeed += runSpeed / 15f;
            nowPos.y += Time.fixedDeltaTime * startSpeed;
            
            transform.localPosition = nowPos;

            if(Mathf.Abs(startSpeed) >= Mathf.Abs(runSpeed))
            {
                moveState = UIEndlessSwapSmoothScroll.MoveState.Moving;
                startSpeed = 1f;
            }
        }
        else if (moveState == UIEndlessSwapSmoothScroll.MoveState.Moving)
        {
            nowPos.y += Time.fixedDeltaTime * runSpeed;
            transform.localPosition = nowPos;
        }
        else if (moveState == UIEndlessSwapSmoothScroll.MoveState.Stop)
        {
            nowPos.y += Time.fixedDeltaTime * runSpeed;
            transform.localPosition = nowPos;

            // Magnitudes are compared, so the test holds for either direction when the target lies
            // further from zero than the current position.
            if (Mathf.Abs(nowPos.y) >= Mathf.Abs(stoppingTargetPos.y))
            {
                moveState = UIEndlessSwapSmoothScroll.MoveState.Stopping1;
            }
        }
        else if (moveState == UIEndlessSwapSmoothScroll.MoveState.Stopping1)
        {
            nowPos.y += Time.fixedDeltaTime * runSpeed;
            transform.localPosition = nowPos;

            // Once the stop row's position is reached, a tween takes over; returning here skips
            // Move for this step.
            if (Mathf.Abs(nowPos.y) >= Mathf.Abs(stoppedTargetPos.y))
            {
                MoveToInitPos();
                return;
            }
        }

        // Move has no state check here, so children are recycled in every non-Idle state that
        // reaches this line.
        Move();
    }

    public virtual void Move()
    {
        for (int i = 0; i < childCount; i++)
        {
            var t = mChildren[i];
            var distance = t.localPosition.y + transform.localPosition.y - center.y;
            
            if (distance < -extents)
            {
                SetItemPosition(t, int.Parse(t.name) - childCount, i);
                
            }
            else if (distance > extents)
            {
                SetItemPosition(t, int.Parse(t.name) + childCount, i);
            }
        }
    }

    void ResetToInitPos()
    {
        nowPos = initialPos;
        transform.localPosition = nowPos;
        for (int i = 0; i < childCount; i++)
        {
            var t = mChildren[i];
            t.localPosition = new Vector3(t.localPosition.x, firstItemPos.y - i * rowSpacing, 0);
            t.name = i.ToString();
        }
        moveState = UIEndlessSwapSmoothScroll.MoveState.Idle;
    }

    void MoveToInitPos()
    {
        moveState = UIEndlessSwapSmoothScroll.MoveState.Idle;
        // Idle is set first so FixedUpdate stops driving the position while the tween runs.
        // Duration is remaining distance over speed: target -2300, y -2280 and runSpeed -600 give
        // about 0.033 seconds.
        float duration = Mathf.Abs((stoppedRow * rowSpacing - transform.localPosition.y) / runSpeed);

        if (isSpring)
        {
            // With spring on, the strip goes past the row by springOffset, then returns in 0.1
            // seconds.
            transform.DOLocalMoveY(stoppedRow * rowSpacing + springOffset, duration).OnComplete(() =>
            {
                transform.DOLocalMoveY(stoppedRow * rowSpacing, 0.1f).OnComplete(MoveEnd);
            });
        }
        else
        {
            transform.DOLocalMoveY(stoppedRow * rowSpacing, duration).SetEase(Ease.InSine).OnComplete(MoveEnd);
        }
    }

    void MoveEnd()
    {
        // Cleared before the relayout so the indexes reported are plain 0..n-1. With moveState
        // Idle, they are reported as Start.
        stoppedRow = 0;
        nowPos = initialPos;
        transform.localPosition = initialPos;
        for (int i = 0; i < childCount; i++)
        {
            Transform item = mChildren[i];
            SetItemPosition(item, i, i);
        }

        if (stoppedCallback != null)
        {
            // Cleared after one call, so each stop needs a new callback.
            stoppedCallback.Call();
            stoppedCallback = null;
        }
    }

    void SetItemPosition(Transform t, int realIndex, int wrapIndex)
    {
        t.localPosition = new Vector3(firstItemPos.x, firstItemPos.y - realIndex * rowSpacing, 0);
        t.name = realIndex.ToString();
        UpdateItem(t, wrapIndex, null, realIndex);
    }

    void UpdateItem(Transform item, int wrapIndex, int? updateType, int realIndex)
    {
        if (onUpdateItem != null)
        {
            // For example, real row -21 with stoppedRow -23 reports 2.
            realIndex -= stoppedRow;
            
            if (updateType != null)
            {
                onUpdateItem(item.gameObject, wrapIndex, (int)updateType, realIndex);
            }else if (moveState <= MoveState.Starting)
            {
                onUpdateItem(item.gameObject, wrapIndex, (int)UpdateType.Start, realIndex);
            }else if (moveState <= MoveState.Moving)
            {
                onUpdateItem(item.gameObject, wrapIndex, (int)UpdateType.Exchange, realIndex);
            }
            else
            {
                onUpdateItem(item.gameObject, wrapIndex, (int)UpdateType.Stop, realIndex);
            }
        }
    }

    /// <summary>
    /// Distance still to travel to the stop row's position as set by the last Stop.
    /// </summary>
    public float GetStopDistance()
    {
        return Mathf.Abs(transform.localPosition.y - stoppedTargetPos.y);
    }

    void OnDestroy()
    {
        this.onUpdateItem = null;
    }
}
