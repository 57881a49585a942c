/*
 * Places a fixed set of child items on a grid of maxRanks lines and moves them to new data indices
 * as the NGUI panel scrolls, so a long list is shown with only those children. Awake captures the
 * children, the first item's position and the half-span used for recycling; Start lays them out
 * and hooks OnMove to the panel's clip move. SetItemPosition is where an item is positioned,
 * renamed and handed to onInitializeItem through UpdateItem. lastRealIndex tracks the highest
 * index shown, and maxIndex caps indices, with a negative value meaning no cap. DeleteItem tweens
 * later items back one slot and then re-restricts the scroll view.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Recycles a fixed pool of child items while scrolling; each child's name holds the data index it
/// currently shows, and OnMove, UpdateItems and DeleteItem parse it back.
/// </summary>
[RequireComponent(typeof(UIScrollView))]
public class UISwapScrollView : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int realIndex);
    public OnInitializeItem onInitializeItem;

    /// <summary>
    /// Items per row in vertical mode or per column in horizontal mode. It divides every index, so
    /// it must be positive.
    /// </summary>
    public int maxRanks = 1;
    public int rowSpacing = 100;
    public int columnSpacing = 100;
    /// <summary>
    /// Highest data index. Negative means unbounded and disables DeleteItem.
    /// </summary>
    public int maxIndex = -1;

    protected List<Transform> mChildren = new List<Transform>();
    /// <summary>
    /// Highest index currently shown. The lowest is lastRealIndex - childCount + 1.
    /// </summary>
    protected int lastRealIndex;
    protected int childCount = 0;
    protected Vector2 center;
    /// <summary>
    /// Half the span of all children along the scroll axis. A child farther than this from the clip
    /// centre is recycled. Example: 10 children, maxRanks 2, rowSpacing 100 give ceil(5) · 100 ·
    /// 0.5 = 250.
    /// </summary>
    protected float extents;
    protected UIPanel mPanel;
    protected UIScrollView mScroll;
    protected bool mHorizontal;
    protected Vector3 firstItemPos;
    const float MOVE_TIME = 0.2f;
    const float DELAY_TIME = 0.05f;

    protected virtual void Awake()
    {
        mChildren.Clear();
        childCount = base.transform.childCount;

        for (int i = 0; i < childCount; i++)
        {
            mChildren.Add(base.transform.GetChild(i));
        }
        lastRealIndex = childCount - 1;
        mPanel = GetComponent<UIPanel>();
        mScroll = GetComponent<UIScrollView>();

        mHorizontal = mScroll.movement == UIScrollView.Movement.Horizontal;
        if (childCount > 0)
        {
            firstItemPos = mChildren[0].localPosition;
            int dis = mHorizontal ? columnSpacing : rowSpacing;
            extents = dis * Mathf.Ceil((1.0f * childCount) / maxRanks) * 0.5f;
        }
        // Clip centre in the parent's space, compared against child position plus scroll offset in
        // OnMove.
        center = new Vector2(base.transform.localPosition.x + mPanel.finalClipRegion.x, base.transform.localPosition.y + mPanel.finalClipRegion.y);
    }

    protected virtual void Start()
    {
        ResetChildPositions();
        // Replaces any existing onClipMove handler on the panel.
        mPanel.onClipMove = OnMove;
    }

    /// <summary>
    /// The new child takes the next index after lastRealIndex, and the span is recomputed from the
    /// transform's child count.
    /// </summary>
    public void AddChild(Transform child)
    {
        child.parent = base.transform;
        mChildren.Add(child);
        childCount = base.transform.childCount;
        lastRealIndex++;
        SetItemPosition(child, lastRealIndex);
        if (childCount == 1)
        {
            firstItemPos = mChildren[0].localPosition;
        }
        int dis = mHorizontal ? columnSpacing : rowSpacing;
        extents = dis * Mathf.Ceil((1.0f * childCount) / maxRanks) * 0.5f;
    }

    public void ResetAwake()
    {
        // Re-reads children and cached values but does not lay them out again; ResetChildPositions
        // does that.
        Awake();
    }

    public void ResetChildPositions()
    {
        for (int i = 0; i < childCount; i++)
        {
            Transform t = mChildren[i];
            SetItemPosition(t, i);
        }
        lastRealIndex = childCount - 1;
        mScroll.currentMomentum = Vector3.zero;
        mScroll.ResetPosition();       
    }

    /// <summary>
    /// Shows the last childCount indices ending at maxIndex. Example: maxIndex 20 and 5 children
    /// start at 16, and index 16 goes to child 16 % 5 = 1. This keeps child k on indices congruent
    /// to k, which OnMove's ±childCount steps preserve.
    /// </summary>
    public void ResetPositionsToBottom()
    {
        if (maxIndex < 0) return;
        lastRealIndex = Mathf.Max(maxIndex, childCount - 1);
        int startIndex = Mathf.Max(maxIndex + 1 - childCount, 0);
        for (int i = 0; i < childCount; i++)
        {
            Transform t = mChildren[startIndex % childCount];
            SetItemPosition(t, startIndex);
            startIndex++;
        }

        mScroll.currentMomentum = Vector3.zero;
        UIWidget.Pivot pivot = mScroll.contentPivot;
        // The pivot is set to Bottom only while ResetPosition runs, so the content is aligned by
        // its bottom and the previous pivot is restored.
        mScroll.contentPivot = UIWidget.Pivot.Bottom;
        mScroll.ResetPosition();
        mScroll.contentPivot = pivot;
    }


    /// <summary>
    /// Returns -1 when more indices remain below or the content bottom is more than 2 units under
    /// the clip bottom, 1 when it is more than 2 units above, and 0 otherwise or when unbounded or
    /// horizontal.
    /// </summary>
    public int ListBottomDirectionOfClipBottom()
    {
        if (maxIndex < 0 || mHorizontal)
            return 0;
        if (lastRealIndex < maxIndex)
        {
            return -1;
        }

        mScroll.InvalidateBounds();
        float diff = mScroll.bounds.min.y - (mPanel.finalClipRegion.y - mPanel.finalClipRegion.w / 2);

        if (diff > 2)
            return 1;
        else if (diff < -2)
            return -1;

        return 0;

    }

    public void ResetPositionsToIndex(int startIndex)
    {
        for (int i = 0; i < childCount; i++)
        {
            // Uses the same modulo mapping as ResetPositionsToBottom, and afterwards lastRealIndex
            // becomes startIndex + childCount - 1.
            Transform t = mChildren[startIndex % childCount];
            SetItemPosition(t, startIndex);
            startIndex++;
        }

        lastRealIndex = startIndex - 1;
        mScroll.currentMomentum = Vector3.zero;
        mScroll.ResetPosition();

        RestrictScrollView();
    }

    public virtual void UpdateItems()
    {
        for (int i = 0; i < childCount; i++)
        {
            Transform t = mChildren[i];
            int realIndex;
            // Names that are not numbers, as before any layout, fall back to the child's position
            // in the list.
            if (!int.TryParse(t.name, out realIndex))
                UpdateItem(t, i);
            else
                UpdateItem(t, realIndex);
        }
    }

    protected void RestrictScrollView()
    {
        // A press and release runs the scroll view's release handling, which pulls content back
        // inside the panel when restriction is on.
        mScroll.Press(true);
        mScroll.Press(false);
    }

    protected virtual void OnMove(UIPanel panel)
    {
        // When the list has fewer indices than children, nothing is recycled.
        if (maxIndex > 0 && maxIndex < childCount)
            return;

        if (mHorizontal)
        {
            for (int i = 0; i < childCount; i++)
            {
                Transform t = mChildren[i];
                float distance = t.localPosition.x + transform.localPosition.x - center.x;
                if (distance < -extents)
                {
                    if (maxIndex < 0 || lastRealIndex < maxIndex)
                    {
                        lastRealIndex++;
                        SetItemPosition(t, int.Parse(t.name) + childCount);
                    }
                }
                else if (distance > extents)
                {
                    // lastRealIndex + 1 > childCount means the lowest shown index is above 0, so
                    // there is room to step back.
                    if (maxIndex < 0 || lastRealIndex + 1 > childCount)
                    {
                        lastRealIndex--;
                        SetItemPosition(t, int.Parse(t.name) - childCount);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < childCount; i++)
            {
                Transform t = mChildren[i];
                float distance = t.localPosition.y + transform.localPosition.y - center.y;
                // Indices run downward, so a child far below the centre belongs at the top with
                // index - childCount, and a child far above goes to the bottom with index +
                // childCount.
                if (distance < -extents)
                {
                    if (maxIndex < 0 || lastRealIndex + 1 > childCount)
                    {
                        lastRealIndex--;
                        SetItemPosition(t, int.Parse(t.name) - childCount);
                    }
                }
                else if (distance > extents)
                {
                    if (maxIndex < 0 || lastRealIndex < maxIndex)
                    {
                        lastRealIndex++;
                        SetItemPosition(t, int.Parse(t.name) + childCount);
                    }
                }
            }
        }       
    }

    protected virtual void SetItemPosition(Transform t, int i)
    {
        if (mHorizontal)
        {
            // Floor division and a non-negative remainder keep negative indices on the grid.
            // Example: maxRanks 3 and i = -1 give rank 2 and column -1, one line before the first
            // item.
            int rank = (i % maxRanks + maxRanks) % maxRanks;
            int column = i >= 0 ? i / maxRanks : (i - maxRanks + 1) / maxRanks;

            t.localPosition = new Vector3(firstItemPos.x + column * columnSpacing, firstItemPos.y - rank * rowSpacing, 0);
        }
        else
        {
            int column = i >= 0 ? i / maxRanks : (i - maxRanks + 1) / maxRanks;
            int rank = (i % maxRanks + maxRanks) % maxRanks;
            t.localPosition = new Vector3(firstItemPos.x + rank * columnSpacing, firstItemPos.y - column * rowSpacing, 0);
        }
        // The name is set before UpdateItem, so OnMove, UpdateItems and DeleteItem can read the
        // index back.
        t.name = i.ToString();
        UpdateItem(t, i);
    }

    protected virtual void MoveItemPosition(Transform t, int i, Transform deleteItem)
    {
        t.name = i.ToString();
        if (!t.gameObject.activeSelf)
            return;
        // The tween delay grows with the distance from the deleted index: index 6 after deleting 4
        // waits 2 · 0.05 = 0.1 s. Inactive items are renamed but not moved.
        int offsetIndex = i - int.Parse(deleteItem.name);
        if (mHorizontal)
        {
            int rank = Mathf.Abs(i % maxRanks);
            int column = i >= 0 ? i / maxRanks : (i - maxRanks + 1) / maxRanks;

            var tweener = t.DOLocalMove(new Vector3(firstItemPos.x + column * columnSpacing, firstItemPos.y - rank * rowSpacing, 0), MOVE_TIME);
            tweener.SetDelay(offsetIndex * DELAY_TIME);
        }
        else
        {
            int column = i >= 0 ? i / maxRanks : (i - maxRanks + 1) / maxRanks;
            int rank = Mathf.Abs(i % maxRanks);
            var tweener = t.DOLocalMove(new Vector3(firstItemPos.x + rank * columnSpacing, firstItemPos.y - column * rowSpacing, 0), MOVE_TIME);
            tweener.SetDelay(offsetIndex * DELAY_TIME);
        }
    }

    public virtual void DeleteItem(Transform deleteItem)
    {
        if (maxIndex < 0)
            return;
        var index = int.Parse(deleteItem.name);
        var countDistance = 0;
        // Each child with a higher index shifts down one slot. After the shift no child carries
        // lastRealIndex, so the deleted item is reused there.
        for (int i = 0; i < childCount; i++)
        {
            Transform t = mChildren[i];
            int itemIndex = int.Parse(t.name);
            if (itemIndex > index)
            {
                countDistance += 1;
                itemIndex = itemIndex - 1;
                MoveItemPosition(t, itemIndex, deleteItem); 
            }
        }
        maxIndex -= 1;
        //用于短时间内多个连发协议 DOTween里的动画反复被更新
        DOTween.Kill(deleteItem);
        SetItemPosition(deleteItem, lastRealIndex);
        //计算时间更新
        var invokeTime = (countDistance - 1) * DELAY_TIME + MOVE_TIME;
        // Example: 3 moved items give (3 - 1) · 0.05 + 0.2 = 0.3 s. With none moved the result
        // 0.15 is below MOVE_TIME, so the value becomes 0.
        invokeTime = invokeTime < MOVE_TIME ? 0f : invokeTime;
        // Cancelling first means rapid deletes restrict only once, after the latest batch of
        // tweens.
        CancelInvoke("RestrictScrollView");
        Invoke("RestrictScrollView", invokeTime);
    }

    protected void UpdateItem(Transform item, int realIndex)
    {
        // Restriction is on only when bounded and the shown window touches an end: the last index
        // reached, or index 0 shown because lastRealIndex < childCount.
        mScroll.restrictWithinPanel = maxIndex > 0 && (lastRealIndex >= maxIndex || lastRealIndex - childCount <= -1);
        if (onInitializeItem != null)
            onInitializeItem(item.gameObject, realIndex);
    }

    void OnDestroy()
    {
        // Unhooks the panel handler and the item callback.
        mPanel.onClipMove = null;
        onInitializeItem = null;
    }
}
