/*
 * Scrolls a vertical strip of children endlessly by moving the container each frame and recycling
 * children that leave a window around the panel's clip centre. Each child's name holds the real
 * row it shows, as a decimal string, and Move, UpdateItems and Stop parse it back. Play starts
 * Moving. After Stop, LateUpdate runs on to a far target, overshoots at 0.8 speed and runs back at
 * 0.4 speed, then snaps to the start layout and goes Idle. onUpdateItem hears of each start,
 * recycle and stop.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 无缝滚动循环列表节点 ,衔接处双倍刷新
/// </summary>
public class UIEndlessSwapScroll : MonoBehaviour
{
    public delegate void OnUpdateItem(GameObject go, int wrapIndex, int state, int realIndex);

    public enum MoveState
    {
        Idle = 0,
        Moving = 1,
        Stop = 2,
        Stopping1 = 3,
        Stopping2 = 4
    }

    public enum UpdateType
    {
        Start = 0,
        Exchange = 1,
        Stop = 2
    }

    public OnUpdateItem onUpdateItem;

    public int rowSpacing = 100;

    public float runSpeed;

    public UIEndlessSwapScroll.MoveState moveState;

    /// <summary>
    /// Overshoot past the stop target in Stopping1; zero means one rowSpacing.
    /// </summary>
    public float stopping1Offset = 0f;
    
    /// <summary>
    /// Half the strip height, for example 250 for 5 children at rowSpacing 100.
    /// </summary>
    protected float extents;
    
    protected int childCount = 0;
    
    protected List<Transform> mChildren = new List<Transform>();
    
    protected UIPanel mPanel;
    
    protected Vector3 center;
    
    protected Vector3 firstItemPos;

    protected Vector3 initialPos;
    
    protected Vector3 nowPos;

    protected Vector3 stopTargetPos;

    /// <summary>
    /// Start reads mChildren[0], so at least one child is needed, and a UIPanel must be on this
    /// object or a parent.
    /// </summary>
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
        // Rows are laid out from the first child's position, rowSpacing apart going down.
        firstItemPos = mChildren[0].localPosition;
        initialPos = transform.localPosition;

        nowPos = initialPos;
        stopTargetPos = initialPos;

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
        moveState = UIEndlessSwapScroll.MoveState.Moving;

        UpdateItems(UpdateType.Start);
    }

    public void Stop()
    {
        // Integer division truncates toward zero before Abs. With 5 children and a first child
        // named -12, -12/5 = -2, giving 2 + 2 = 4 laps and 4*5*100 = 2000 at rowSpacing 100. This
        // distance is measured from zero, not from the current position.
        int stopRow = Mathf.Abs(int.Parse(mChildren[0].name) / childCount) + 2;
        float stopDistance = stopRow * childCount * rowSpacing;
        // The target lies in the direction of the speed.
        stopTargetPos.y = runSpeed < 0 ? -stopDistance : stopDistance;

        moveState = UIEndlessSwapScroll.MoveState.Stop;
    }
    
    void LateUpdate()
    {
        if (moveState == UIEndlessSwapScroll.MoveState.Idle)
        {
            return;
        }

        if (moveState == UIEndlessSwapScroll.MoveState.Moving)
        {
            // Steps by the frame time, so the speed is in units per second at any frame rate.
            nowPos.y += Time.deltaTime * runSpeed;
            transform.localPosition = nowPos;
        }
        else if (moveState == UIEndlessSwapScroll.MoveState.Stop)
        {
            nowPos.y += Time.deltaTime * runSpeed;

            // Magnitudes are compared, so either direction works; Stop is raised once, at this
            // switch.
            if (Mathf.Abs(nowPos.y) >= Mathf.Abs(stopTargetPos.y))
            {
                moveState = UIEndlessSwapScroll.MoveState.Stopping1;
                UpdateItems(UpdateType.Stop);
            }
            transform.localPosition = nowPos;

        }
        else if (moveState == UIEndlessSwapScroll.MoveState.Stopping1)
        {
            nowPos.y += Time.deltaTime * runSpeed * 0.8f;
            if (Mathf.Abs(nowPos.y) >= Mathf.Abs(stopTargetPos.y) + (stopping1Offset == 0 ? rowSpacing : stopping1Offset))
            {
                moveState = UIEndlessSwapScroll.MoveState.Stopping2;
            }

            transform.localPosition = nowPos;
        }
        else if (moveState == UIEndlessSwapScroll.MoveState.Stopping2)
        {
            // Runs back at 40% speed until inside the target magnitude, then snaps to the start
            // layout without notifying onUpdateItem.
            nowPos.y -= Time.deltaTime * runSpeed * 0.4f;

            if (Mathf.Abs(nowPos.y) < Mathf.Abs(stopTargetPos.y))
            {
                ResetToInitPos();
            }
            else
            {
                transform.localPosition = nowPos;
            }
        }

        Move();
    }

    public virtual void Move()
    {
        // Children are recycled only while Moving or Stop; the overshoot and return move them
        // without swapping.
        if (moveState != UIEndlessSwapScroll.MoveState.Moving && moveState != UIEndlessSwapScroll.MoveState.Stop)
        {
            return;
        }

        for (int i = 0; i < childCount; i++)
        {
            var t = mChildren[i];
            // Child y plus container y places the child in the parent's space. A child below
            // -extents takes a realIndex lower by childCount, which raises its y by
            // childCount*rowSpacing (500 with 5 rows of 100). A child above +extents moves down
            // the same amount.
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
        moveState = UIEndlessSwapScroll.MoveState.Idle;
    }
    
    void SetItemPosition(Transform t, int realIndex, int wrapIndex)
    {
        t.localPosition = new Vector3(firstItemPos.x, firstItemPos.y - realIndex * rowSpacing, 0);
        t.name = realIndex.ToString();
        UpdateItem(t, wrapIndex, (int)UIEndlessSwapScroll.UpdateType.Exchange, realIndex);
    }

    /// <summary>
    /// Tweens to the row over 0.3 seconds with DOTween and raises Stop; the name changes at once.
    /// </summary>
    void MoveItemPosition(Transform t, int realIndex, int wrapIndex)
    {
        t.name = realIndex.ToString();
        t.DOLocalMove(new Vector3(firstItemPos.x, firstItemPos.y - realIndex * rowSpacing, 0), 0.3f);
        UpdateItem(t, wrapIndex, (int)UIEndlessSwapScroll.UpdateType.Stop, realIndex);
    }

    void UpdateItem(Transform item, int wrapIndex, int updateType, int realIndex)
    {
        if (onUpdateItem != null)
        {
            onUpdateItem(item.gameObject, wrapIndex, updateType, realIndex);
        }
    }

    /// <summary>
    /// Moves each listed child in turn to the front of mChildren, stacking each one row higher
    /// above the first item. It then tweens slots 0 through the last listed index onto rows 0
    /// upward. Each index is read against the list as already reordered by earlier moves. The array
    /// needs at least one entry, since its last element bounds the second loop.
    /// </summary>
    public void ResetItemsPos(int[] wrapIndexes)
    {
        Vector3 initPos = this.firstItemPos;
        for (int i = 0; i < wrapIndexes.Length; ++i)
        {
            initPos.y += rowSpacing;
            Transform item = this.mChildren[wrapIndexes[i]];
            this.mChildren.RemoveAt(wrapIndexes[i]);
            this.mChildren.Insert(0, item);
            item.localPosition = initPos;
        }

        for (int i = 0; i <= wrapIndexes[wrapIndexes.Length - 1]; ++i)
        {
            this.MoveItemPosition(this.mChildren[i], i, i);
        }
    }

    void OnDestroy()
    {
        this.onUpdateItem = null;
    }
}
