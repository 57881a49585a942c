/*
 * Adds automatic movement to a UISwapScrollView, whose scroll component, spacing and orientation
 * fields come from the base. Update runs one of three modes. BySpacing steps one cell every
 * moveInterval with a SpringPanel and snaps to the grid after a drag. BySpeed pushes the scroll by
 * moveSpeed per second. ByCustom plays a curve-driven move set up by MoveItemToCenter. Nothing
 * runs while a drag or spring is in progress, so the interval timer only counts between moves.
 */
using UnityEngine;

/// <summary>
/// 循环列表移动节点.
/// 要求：设置列表和中间节点之间的移动
/// 注意：
/// 1.仅支持中间那个item随列表移动，用于摩天轮的节点移动方式。
/// 2.要求列表必须是有序的，即列表内的item在移动时需要交换。
/// </summary>
public class UISwapMoveScrollView : UISwapScrollView
{
    public enum MoveType
    {
        Default,
        BySpacing,
        BySpeed,
        ByCustom
    }

    private delegate void OnCustomMove();

    [Header("移动模式")]
    public MoveType moveType = MoveType.BySpacing;

    [Header("移动间隔")]
    public float moveInterval = 3f;

    [Header("移动速度")]
    public float moveStrength = 10f;

    /// <summary>
    /// Both default keys have slope 1, so the custom move is linear unless the curve is changed.
    /// </summary>
    public AnimationCurve moveCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

    public float moveSpeed = 0f;

    private float moveDuration;

    private float moveTotalDuration;

    private OnCustomMove onCustomMove;

    private Vector3 moveRelative = Vector3.zero;

    private Vector3 initPos;

    private Vector3 startDragPos;

    private Vector3 targetPos;

    private float remainTime = 3f;

    private bool isTargetMoving;

    private bool isDrag;

    protected override void Start()
    {
        base.Start();

        mScroll.onDragStarted = OnDragStarted;
        mScroll.onDragFinished = OnDragFinished;

        isDrag = false;

        // A negative maxIndex turns off the drag overshoot effect.
        if (maxIndex < 0)
        {
            mScroll.dragEffect = UIScrollView.DragEffect.None;
        }

        // BySpacing state is set up here only when that mode is selected at Start.
        if (moveType == MoveType.BySpacing)
        {
            remainTime = moveInterval;

            isTargetMoving = false;

            initPos = transform.localPosition;
            targetPos = initPos;

            mScroll.smoothDragStart = false;
        }
    }

    public void SetMoveType(int typeIndex)
    {
        moveType = (MoveType)typeIndex;
    }

    private void OnDragStarted()
    {
        if (moveType == MoveType.BySpacing)
        {
            startDragPos = transform.localPosition;
        }

        isDrag = true;
    }

    private void OnDragFinished()
    {
        if (moveType == MoveType.BySpacing)
        {
            if (mHorizontal)
            {
                // 计算当前的偏移值，移动相应数量格子
                float drag_vx = transform.localPosition.x - startDragPos.x;
                // A drag of 5 units or less keeps the previous target, so the panel springs back.
                // Otherwise the position is rounded to the grid in the drag's direction. With
                // initPos 0, spacing 100 and an end position of 130, a forward drag gives
                // ceil(1.3)*100 = 200 and a backward drag gives 100.
                if (drag_vx > 5f)
                {
                    targetPos.x = initPos.x + Mathf.Ceil((transform.localPosition.x - initPos.x) / columnSpacing) * columnSpacing;
                }
                else if (drag_vx < -5f)
                {
                    targetPos.x = initPos.x + Mathf.Floor((transform.localPosition.x - initPos.x) / columnSpacing) * columnSpacing;
                }
            }
            else
            {
                // 计算当前的偏移值，移动相应数量格子
                float drag_vy = transform.localPosition.y - startDragPos.y;
                // Same rounding on the y axis with rowSpacing.
                if (drag_vy > 5f)
                {
                    targetPos.y = initPos.y + Mathf.Ceil((transform.localPosition.y - initPos.y) / rowSpacing) * rowSpacing;
                }
                else if (drag_vy < -5f)
                {
                    targetPos.y = initPos.y + Mathf.Floor((transform.localPosition.y - initPos.y) / rowSpacing) * rowSpacing;
                }
            }

            MoveToTarget();
        }
        isDrag = false;
    }

    private void MoveToTarget()
    {
        isTargetMoving = true;
        // The spring's completion clears the busy flag and restarts the interval timer. Until
        // then, Update skips every mode.
        SpringPanel.Begin(gameObject, targetPos, Mathf.Abs(moveStrength),
            delegate
            {
                isTargetMoving = false;
                remainTime = moveInterval;
            });
    }

    public void MoveItemToCenter(bool isForward, int swapIndex, int cycle, float duration)
    {
        moveType = MoveType.ByCustom;
        moveDuration = 0f;
        moveTotalDuration = duration;

        // swapIndex moves by cycle laps, then into the lap of lastRealIndex. With childCount 8,
        // lastRealIndex 19, swapIndex 3 and cycle 2 forward: 3+16 = 19, plus 19-3 = 16, gives 35.
        int targetIndex = isForward ? swapIndex + cycle * childCount : swapIndex - cycle * childCount;
		targetIndex += lastRealIndex - lastRealIndex % childCount;

        // These locals shadow the fields of the same name and are what the delegate captures, so
        // the BySpacing target is untouched.
        Vector3 initPos = transform.localPosition;
        Vector3 targetPos = transform.localPosition;
        if (mHorizontal)
        {
            // Subtracting maxRanks-1 before dividing makes negative indexes round down: -1 with
            // maxRanks 3 gives -3/3 = -1 rather than 0.
            int index = targetIndex >= 0 ? (targetIndex / maxRanks) : ((targetIndex - maxRanks + 1) / maxRanks);
            float tx = firstItemPos.x + index * columnSpacing;
            // The container goes to the negated item position, bringing that column or row to the
            // origin.
            targetPos.x = -tx;
        }
        else
        {
            int index = targetIndex >= 0 ? (targetIndex / maxRanks) : ((targetIndex - maxRanks + 1) / maxRanks);
            float ty = firstItemPos.y - index * rowSpacing;
            targetPos.y = -ty;
        }

        // Runs once per frame from Update while the mode is ByCustom. Each step moves by the gap
        // between the curve point and the current position. The last step lands exactly on the
        // target and removes itself.
        onCustomMove = delegate ()
        {
            moveDuration += Time.deltaTime;
            if (moveDuration < moveTotalDuration)
            {
                float evaluateTime = moveCurve.Evaluate(moveDuration / moveTotalDuration);
                mScroll.MoveRelative(Vector3.Lerp(initPos, targetPos, evaluateTime) - transform.localPosition);
            }
            else
            {
                mScroll.MoveRelative(targetPos - transform.localPosition);
                onCustomMove = null;
            }
        };
    }

    private void Update()
    {
        if (isDrag || isTargetMoving)
            return;

        switch (moveType)
        {
            case MoveType.BySpacing:
                // The timer is not reset here; the spring's completion restarts it.
                remainTime -= Time.deltaTime;
                if (remainTime <= 0f)
                {
                    if (mHorizontal)
                    {
                        // The sign of moveStrength gives the step direction; zero leaves the
                        // target unchanged.
                        if (moveStrength > 0)
                        {
                            targetPos.x += columnSpacing;
                        }
                        else if (moveStrength < 0)
                        {
                            targetPos.x -= columnSpacing;
                        }

                    }
                    else
                    {
                        if (moveStrength > 0)
                        {
                            targetPos.y += rowSpacing;
                        }
                        else if (moveStrength < 0)
                        {
                            targetPos.y -= rowSpacing;
                        }
                    }

                    MoveToTarget();
                }
                break;
            case MoveType.BySpeed:
                if (moveSpeed != 0)
                {
                    // moveSpeed is in units per second along the scroll axis only.
                    moveRelative.x = mHorizontal ? moveSpeed * Time.deltaTime : 0f;
                    moveRelative.y = mHorizontal ? 0f : moveSpeed * Time.deltaTime;
                    mScroll.MoveRelative(moveRelative);
                }
                break;
            case MoveType.ByCustom:
                if (onCustomMove != null)
                {
                    onCustomMove();
                }
                break;
            default:
                break;
        }
    }

    private void OnDestroy()
    {
        // Detaches the drag callbacks set in Start.
        mScroll.onDragStarted = null;
        mScroll.onDragFinished = null;
    }
}
