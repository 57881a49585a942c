// Stand-in for NGUI (UIWrapContent, UIGrid): layout of child objects. UIWrapContent lays its children
// out itemSize apart along the scroll axis of the UIScrollView above it and, as the panel's clip
// moves, moves a child that falls more than half the pool's span from the clip centre to the other
// end, telling onInitializeItem which data index it now shows.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    // Range of data indices (realIndex = position / itemSize, growing rightwards or downwards);
    // minIndex == maxIndex means no limit.
    public int minIndex, maxIndex;
    public OnInitializeItem onInitializeItem;

    readonly List<Transform> mChildren = new List<Transform>();
    UIPanel mPanel;
    UIScrollView mScroll;

    bool horizontal { get { return mScroll != null && mScroll.movement == UIScrollView.Movement.Horizontal; } }

    void Start()
    {
        SortBasedOnScrollMovement();
        if (mPanel != null) mPanel.onClipMove += OnMove;
    }

    void OnDestroy()
    {
        if (mPanel != null) mPanel.onClipMove -= OnMove;
    }

    void OnMove(UIPanel panel) { if (enabled) WrapContent(); }

    bool Find()
    {
        mPanel = NGUITools.FindInParents<UIPanel>(transform);
        mScroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
        mChildren.Clear();
        for (int i = 0; i < transform.childCount; i++) mChildren.Add(transform.GetChild(i));
        return mScroll != null;
    }

    void SortBasedOnScrollMovement()
    {
        if (!Find()) return;
        Sort(horizontal ? mChildren.OrderBy(t => t.localPosition.x) : mChildren.OrderBy(t => -t.localPosition.y));
    }

    void Sort(IEnumerable<Transform> order)
    {
        var list = order.ToList();
        mChildren.Clear();
        mChildren.AddRange(list);
        ResetChildPositions();
    }

    // Orders the children by name, lays them out from index 0 and wraps them into the clip.
    public void SortAlphabetically()
    {
        if (!Find()) return;
        Sort(mChildren.OrderBy(t => t.name, System.StringComparer.Ordinal));
    }

    void ResetChildPositions()
    {
        for (int i = 0; i < mChildren.Count; i++)
        {
            Transform t = mChildren[i];
            t.localPosition = horizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
            UpdateItem(t, i);
        }
        WrapContent();
    }

    public void WrapContent()
    {
        if (mPanel == null || mScroll == null) return;
        float extents = itemSize * mChildren.Count * 0.5f;
        Vector3[] corners = mPanel.worldCorners;
        Vector3 center = Vector3.Lerp(transform.InverseTransformPoint(corners[0]), transform.InverseTransformPoint(corners[2]), 0.5f);
        bool allWithinRange = true;
        for (int i = 0; i < mChildren.Count; i++)
        {
            Transform t = mChildren[i];
            Vector3 pos = t.localPosition;
            float distance = horizontal ? pos.x - center.x : pos.y - center.y;
            if (distance >= -extents && distance <= extents) continue;
            float shift = distance < -extents ? extents * 2f : -extents * 2f;
            if (horizontal) pos.x += shift; else pos.y += shift;
            int realIndex = RealIndex(pos);
            if (minIndex == maxIndex || minIndex <= realIndex && realIndex <= maxIndex)
            {
                t.localPosition = pos;
                UpdateItem(t, i);
            }
            else allWithinRange = false;
        }
        if (minIndex != maxIndex) mScroll.restrictWithinPanel = !allWithinRange;
    }

    int RealIndex(Vector3 pos) { return Mathf.RoundToInt(horizontal ? pos.x / itemSize : -pos.y / itemSize); }

    void UpdateItem(Transform item, int wrapIndex)
    {
        if (onInitializeItem != null) onInitializeItem(item.gameObject, wrapIndex, RealIndex(item.localPosition));
    }
}

// Arranges the active children into cells, in child order, at once.
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    // Cells per row (Horizontal) or column (Vertical); 0 means one line.
    public int maxPerLine;
    public float cellWidth = 200f, cellHeight = 200f;
    public bool hideInactive = true;

    public void Reposition()
    {
        int x = 0, y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (hideInactive && !t.gameObject.activeSelf) continue;
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
    }
}
