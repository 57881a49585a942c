/*
 * Rolls a vertical strip of icon sprites to a chosen number, like a lottery reel. Children carry
 * their real row in their names. Move recycles them around the panel's clip centre, and each
 * placed child shows iconPrefix plus its row modulo cycleNumber. PlayScroll adds enough distance
 * to the accumulated stop target to run cycleCount full cycles and land on the number. Update
 * moves at runSpeed until that target is passed, then snaps to it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 摇奖滚动列表.
/// 注意：
/// 1.仅支持中间那个item随列表移动。
/// 2.要求列表必须是有序的，即列表内的item在移动时需要交换。
/// </summary>
public class UISwapOrderRollScrollView : MonoBehaviour
{
    public enum MoveState
    {
        Idle = 0,
        Moving = 1,
        Stop = 2,
    }

    public float runSpeed;

    protected float extents;

    protected int childCount = 0;

    protected List<Transform> mChildren = new List<Transform>();

    protected UIPanel mPanel;

    protected Vector3 center;

    protected Vector3 firstItemPos;

    protected Vector3 initialPos;

    protected Vector3 nowPos;

    protected Vector3 stopTargetPos;

    public int cycleCount = 1;

    public int cycleNumber = 10;

    public int rowSpacing = 100;

    public string iconPrefix = "icon_";

    private MoveState moveState;

    /// <summary>
    /// Length of cycleCount full cycles, fixed in Awake, so later changes to the fields do not
    /// alter it; 1, 10 and 100 give 1000.
    /// </summary>
    private float cyclePosY = 0;

    /// <summary>
    /// Number the reel last stopped on; PlayScroll uses it to get back to a cycle boundary.
    /// </summary>
    private int targetNumber;

    public virtual void Awake()
    {
        targetNumber = 0;

        childCount = transform.childCount;
        cyclePosY = cycleCount * cycleNumber * rowSpacing;
        for (int i = 0; i < childCount; i++)
        {
            Transform item = transform.GetChild(i);
            mChildren.Add(item);
            item.name = i.ToString();
        }
        mPanel = GetComponentInParent<UIPanel>();
    }

    private void Start()
    {
        firstItemPos = mChildren[0].localPosition;
        initialPos = transform.localPosition;

        nowPos = initialPos;
        stopTargetPos = initialPos;

        extents = rowSpacing * childCount * 0.5f;
        center = new Vector2(transform.localPosition.x + mPanel.finalClipRegion.x, transform.localPosition.y + mPanel.finalClipRegion.y);
    }

    /// <summary>
    /// Clears the stored number and target and lays out rows 0..n-1 with their sprites.
    /// </summary>
    public void ResetChildPositions()
    {
        targetNumber = 0;
        nowPos = stopTargetPos = initialPos;
        transform.localPosition = initialPos;

        for (int i = 0; i < childCount; i++)
        {
            Transform item = mChildren[i];
            SetItemPosition(item, i, i);
        }
    }

    private void ResetToInitPos()
    {
        targetNumber = 0;
        nowPos = initialPos;
        transform.localPosition = nowPos;
        stopTargetPos = initialPos;
        for (int i = 0; i < childCount; i++)
        {
            var t = mChildren[i];
            t.localPosition = new Vector3(t.localPosition.x, firstItemPos.y - i * rowSpacing, 0);
            t.name = i.ToString();
            SetItemPosition(t, i, i);
        }
        moveState = MoveState.Idle;
    }

    public void UpdateItems()
    {
        for (int i = 0; i < childCount; i++)
        {
            Transform item = mChildren[i];
            UpdateItem(item, i, int.Parse(item.name));
        }
    }

    public void PlayScroll(int number)
    {
        // Rows from the previous number to the next cycle boundary. After 3 with 10 icons this is
        // (10-3)%10 = 7 rows, so 700. Rolling to 5 then adds 1000 + 500 + 700 = 2200 to the
        // previous target; a previous 0 adds nothing.
        float cycleDistance = (cycleNumber - targetNumber) % cycleNumber * rowSpacing;
        float stopDistance;
        if (runSpeed < 0)
        {
            stopDistance = -(cyclePosY + number * rowSpacing + cycleDistance);
        }
        else
        {
            stopDistance = cyclePosY + number * rowSpacing + cycleDistance;
        }

        targetNumber = number;

        // Targets accumulate from roll to roll until ResetChildPositions puts them back at the
        // start.
        stopTargetPos.y = stopDistance + stopTargetPos.y;
        moveState = MoveState.Moving;
    }

    private void Update()
    {
        if (moveState == MoveState.Moving)
        {
            nowPos.y += Time.deltaTime * runSpeed;
            transform.localPosition = nowPos;
            // Once the magnitude passes the target, the position is clamped onto it so the reel
            // rests exactly on the row; Move still runs this frame.
            if (Mathf.Abs(nowPos.y) >= Mathf.Abs(stopTargetPos.y))
            {
                transform.localPosition = stopTargetPos;
                nowPos = stopTargetPos;
                moveState = MoveState.Stop;
            }
            Move();
        }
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

    private void SetItemPosition(Transform t, int realIndex, int wrapIndex)
    {
        t.localPosition = new Vector3(firstItemPos.x, firstItemPos.y - realIndex * rowSpacing, 0);
        t.name = realIndex.ToString();
        UpdateItem(t, wrapIndex, realIndex);
    }

    private void UpdateItem(Transform item, int wrapIndex, int realIndex)
    {
        UISprite sprite = item.GetComponent<UISprite>();
        // Abs keeps the suffix non-negative for rows above the first: realIndex -13 with 10 icons
        // gives -3, shown as 3.
        sprite.spriteName = iconPrefix + Mathf.Abs(realIndex % cycleNumber);
    }
}
