/*
 * Lays out a fixed pool of child items as a grid and recycles them so they can show a much longer
 * list, with each item's realIndex stored as its GameObject name. Awake captures the children and
 * the grid origin. Start positions them and subscribes OnMove to the panel's clip movement. OnMove
 * takes items that drift more than half the pool's length from the panel centre, moves them by
 * childCount indexes to the other end, and adjusts lastRealIndex. In vertical mode, expands and
 * offsets push items below an expanded one down by expandSpace. SetMaxIndex fills both tables and
 * must run before ExpandItem or DeleteItem reads them. onInitializeItem fills an item whenever it
 * gets an index.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 循环流动的可展开列表，作用类似二维数组的滚动条
/// </summary>
[RequireComponent(typeof(UIScrollView))]
public class UIExpandSwapScroll : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int realIndex);
    public OnInitializeItem onInitializeItem;

    /// <summary>
    /// Items per row in a vertical list, or per column in a horizontal one; index i sits in row i /
    /// maxRanks in vertical mode and in column i / maxRanks in horizontal mode.
    /// </summary>
    public int maxRanks = 1;
    public int rowSpacing = 100;
    public int columnSpacing = 100;
    public int expandSpace = 0;
    /// <summary>
    /// Highest realIndex of the data; OnMove stops moving items forward once lastRealIndex reaches
    /// it.
    /// </summary>
    public int maxIndex;
    /// <summary>
    /// Highest realIndex currently held by a pooled item; each forward wrap adds one and each
    /// backward wrap subtracts one.
    /// </summary>
    public int lastRealIndex;

    private int childCount;
    private List<Transform> mChildren = new List<Transform>();
    private UIPanel mPanel;
    private UIScrollView mScroll;
    private bool mHorizontal;
    private float extents;
    private Vector3 firstItemPos;
    private const float MOVE_TIME = 0.2f;
    private const float DELAY_TIME = 0.05f;

    /// <summary>
    /// 展开的信息(realIndex为key)
    /// </summary>
    private Dictionary<int, bool> expands = new Dictionary<int, bool>();
    /// <summary>
    /// 偏移的信息(realIndex为key)
    /// </summary>
    private Dictionary<int, int> offsets = new Dictionary<int, int>();

    private void Awake()
    {
        // Gather all children and populate the panel's list of clipped rigidbodies
        childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
            mChildren.Add(transform.GetChild(i));

        mPanel = GetComponent<UIPanel>();
        mScroll = GetComponent<UIScrollView>();

        mHorizontal = mScroll.movement == UIScrollView.Movement.Horizontal;
        // The first child's position is the grid origin that every index is laid out from, so the
        // object needs at least one child.
        firstItemPos = mChildren[0].localPosition;
        float space = mHorizontal ? columnSpacing : rowSpacing;

        // Half the length the pool covers along the scroll axis, in whole rows or columns; for
        // example 10 children, maxRanks 2 and rowSpacing 100 give 5 rows and extents 250.
        extents = space * Mathf.Ceil((float)childCount / maxRanks) * 0.5f;
    }

    private void Start()
    {
        // Items are placed before the OnMove subscription, so the first clip callback sees indexes
        // 0 to childCount - 1.
        ResetChildPositions();
        mPanel.onClipMove += OnMove;
    }

    /// <summary>
    /// 重新整理循环列表
    /// </summary>
    public void ResetChildPositions()
    {
        for (int i = 0; i < childCount; ++i)
        {
            Transform t = mChildren[i];
            SetItemPosition(t, i);
        }

        lastRealIndex = childCount - 1;
        // Clearing momentum keeps an earlier drag from carrying the reset content away.
        mScroll.currentMomentum = Vector3.zero;
        mScroll.ResetPosition();
    }

    /// <summary>
    /// 重新设置循环列表到最底部
    /// </summary>
    public void ResetPositionsToBottom()
    {
        // Starts the pool at the last childCount indexes; with maxIndex 49 and 10 children,
        // indexes 40 to 49 go to mChildren[0] to [9], so each child's index % childCount equals
        // its slot. Short lists start at 0.
        int realIndex = Mathf.Max(maxIndex + 1 - childCount, 0);

        for (int i = 0; i < childCount; ++i)
        {
            Transform t = mChildren[realIndex % childCount];
            SetItemPosition(t, realIndex);
            realIndex++;
        }

        lastRealIndex = Mathf.Max(maxIndex, childCount - 1);
        mScroll.currentMomentum = Vector3.zero;

        UIWidget.Pivot pivot = mScroll.contentPivot;
        // ResetPosition aligns the content to the scroll view's contentPivot, so a Bottom pivot is
        // set for this call and the previous pivot is restored afterwards.
        mScroll.contentPivot = UIWidget.Pivot.Bottom;

        mScroll.ResetPosition();
        mScroll.contentPivot = pivot;
    }

    public void UpdateItems()
    {
        for (int i = 0; i < childCount; ++i)
        {
            Transform t = mChildren[i];
            int index;
            // Item names hold their realIndex, so a child renamed elsewhere cannot be refreshed.
            if (int.TryParse(t.name, out index))
            {
                UpdateItem(t, index);
            }
            else
            {
                Debug.LogError("The name of the item is illegal");
            }
        }
    }

    private void OnMove(UIPanel panel)
    {
        Vector3[] corners = mPanel.worldCorners;

        for (int i = 0; i < 4; ++i)
        {
            Vector3 v = corners[i];
            v = transform.InverseTransformPoint(v);
            corners[i] = v;
        }

        // Panel corners are converted into this object's space so the centre can be compared with
        // the items' local positions.
        Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);

        if (mHorizontal)
        {
            for (int i = 0; i < childCount; ++i)
            {
                Transform t = mChildren[i];
                float distance = t.localPosition.x - center.x;

                // An item left of the centre by more than half the pool jumps childCount indexes
                // forward to the right end, unless the last data index is already shown.
                if (distance < -extents)
                {
                    if (lastRealIndex < maxIndex)
                    {
                        lastRealIndex++;
                        SetItemPosition(t, int.Parse(t.name) + childCount);
                    }
                }
                else if (distance > extents)
                {
                    // An item too far right moves back childCount indexes, but only when the pool
                    // does not already start at index 0 (lastRealIndex >= childCount).
                    if (lastRealIndex + 1 > childCount)
                    {
                        lastRealIndex--;
                        SetItemPosition(t, int.Parse(t.name) - childCount);
                    }
                }
            }
        }
        else
        {
            // Summed expansion of the childCount highest shown indexes; items below the centre may
            // lie that much further down before they are recycled upward.
            int moveoffset = 0;
            //根据最后一个item是否展开计算位移
            for (int i = lastRealIndex - childCount + 1; i <= lastRealIndex; i++)
            {
                moveoffset += (expands.ContainsKey(i) && expands[i]) ? expandSpace : 0;
            }

            for (int i = 0; i < childCount; ++i)
            {
                Transform t = mChildren[i];
                int realIndex = int.Parse(t.name);

                // An expanded item is pushed down by expandSpace, so the upper threshold is
                // widened by its own expansion.
                int offset = (expands.ContainsKey(realIndex) && expands[realIndex]) ? expandSpace : 0;
                float distance = t.localPosition.y - center.y;
                //向下循环
                if (distance < -extents - moveoffset)
                {
                    // An item far below the centre, while scrolling toward the start, takes the
                    // index childCount earlier, as long as the pool does not already begin at 0.
                    if (lastRealIndex + 1 > childCount)
                    {
                        lastRealIndex--;
                        SetItemPosition(t, realIndex - childCount);
                    }
                }
                else if (distance > extents + offset)
                {
                    // An item far above the centre takes the index childCount later while data
                    // remains past lastRealIndex.
                    if (lastRealIndex < maxIndex)
                    {
                        lastRealIndex++;
                        SetItemPosition(t, realIndex + childCount);
                    }
                }
            }
        }
    }

    private void SetItemPosition(Transform t, int i, bool updateItem = true)
    {
        // A negative index is logged, and the item keeps its place and name.
        if (i < 0)
        {
            Debug.LogError("Negative index is not supported");
            return;
        }
        if (mHorizontal)
        {
            // Horizontal grids fill columns first: with maxRanks 3, index 7 is row 1, column 2.
            int row = i % maxRanks;
            int column = i / maxRanks;
            t.localPosition = new Vector3(firstItemPos.x + column * columnSpacing, firstItemPos.y - row * rowSpacing, 0);
        }
        else
        {
            // Vertical grids fill rows first and subtract the index's cumulative expansion offset;
            // with maxRanks 3, index 7 is row 2, column 1.
            int row = i / maxRanks;
            int column = i % maxRanks;

            int offset = offsets.ContainsKey(i) ? offsets[i] : 0;
            t.localPosition = new Vector3(firstItemPos.x + column * columnSpacing, firstItemPos.y - row * rowSpacing - offset, 0);
        }
        // The name is the only record of the item's index; OnMove, UpdateItems, ExpandItem and
        // DeleteItem parse it back.
        t.name = i.ToString();
        // ExpandItem passes false so only positions change and the callback does not refill
        // content.
        if (updateItem)
        {
            UpdateItem(t, i);
        }
    }

    /// <summary>
    /// Tweened version of positioning used by deletion. Vertical layouts add the expand offset as
    /// SetItemPosition does, and inactive items only get renamed.
    /// </summary>
    private void MoveItemPosition(Transform t, int i, int indexOffset)
    {
        if (i < 0)
        {
            Debug.LogError("Negative index is not supported");
            return;
        }
        // Renaming happens before the active check so inactive items still carry the shifted
        // index.
        t.name = i.ToString();

        if (!t.gameObject.activeSelf)
            return;

        if (mHorizontal)
        {
            int row = i % maxRanks;
            int column = i / maxRanks;
            // Each tween is delayed by the item's distance from the deleted index, 0.05 s per
            // step, so items close up one after another.
            t.DOLocalMove(new Vector3(firstItemPos.x + column * columnSpacing, firstItemPos.y - row * rowSpacing, 0), MOVE_TIME).
                SetDelay(indexOffset * DELAY_TIME);
        }
        else
        {
            int row = i / maxRanks;
            int column = i % maxRanks;

            int offset = offsets.ContainsKey(i) ? offsets[i] : 0;
            t.DOLocalMove(new Vector3(firstItemPos.x + column * columnSpacing, firstItemPos.y - row * rowSpacing - offset, 0), MOVE_TIME).
                SetDelay(indexOffset * DELAY_TIME);
        }
    }

    /// <summary>
    /// 将列表中的某个元素删除
    /// </summary>
    public void DeleteItem(Transform deleteItem)
    {
        int id = int.Parse(deleteItem.name);

        // The expansion and offset tables close up over the deleted index as the items do.
        int shift = expands[id] ? expandSpace : 0;
        for (int i = id; i < maxIndex; ++i)
        {
            expands[i] = expands[i + 1];
            // Later offsets lose the deleted entry's expansion: with expandSpace 50 and id
            // expanded, an offset of 150 becomes 100 one slot earlier.
            offsets[i] = offsets[i + 1] - shift;
        }
        // After the shift, the last slot duplicates its predecessor and is dropped.
        expands.Remove(maxIndex);
        offsets.Remove(maxIndex);

        int cnt = 0;
        for (int i = 0; i < childCount; ++i)
        {
            Transform t = mChildren[i];

            int index = int.Parse(t.name);

            // Items after the deleted one slide back one index.
            if (index > id)
            {
                cnt++;
                index--;
                MoveItemPosition(t, index, index - id);
            }
            else if (index == id)
            {
                // The pool item that showed the deleted entry is reused at lastRealIndex, the slot
                // left after the others close up; maxIndex shrinks first so UpdateItem sees the
                // new length.
                maxIndex--;
                // Stops any running tween so it cannot drag the item away from its new slot.
                t.DOKill();
                SetItemPosition(t, lastRealIndex);
            }
        }

        //停止已经启动的协程
        float invokeTime = (cnt - 1) * DELAY_TIME + MOVE_TIME;
        // Restriction waits until the tweens should have finished: cnt 4 gives 3 × 0.05 + 0.2 =
        // 0.35 s, while with no moved items the value falls below 0.2 and becomes 0. Any pending
        // call is cancelled, so repeated deletions restrict once.
        invokeTime = invokeTime < MOVE_TIME ? 0 : invokeTime;
        CancelInvoke("RestrictScrollView");
        Invoke("RestrictScrollView", invokeTime);
    }

    /// <summary>
    /// 重新约束ScrollView
    /// </summary>
    private void RestrictScrollView()
    {
        // A press followed by a release makes the scroll view run its release handling, which
        // pulls content back inside its bounds when restriction is on.
        mScroll.Press(true);
        mScroll.Press(false);
    }

    /// <summary>
    /// Dragging is restricted only when the pool shows the start (lastRealIndex &lt; childCount) or
    /// the end (lastRealIndex &gt;= maxIndex) of the data; in between, content may move past the
    /// pooled items so OnMove can recycle them. With 10 children and maxIndex 49, lastRealIndex 9
    /// or 49 restricts and 20 does not.
    /// </summary>
    private void UpdateItem(Transform item, int realIndex)
    {
        //只有当数据长度足够时，才能约束可拖动的范围
        mScroll.restrictWithinPanel = lastRealIndex >= maxIndex || !((lastRealIndex - childCount) > -1);

        if (onInitializeItem != null)
        {
            onInitializeItem.Invoke(item.gameObject, realIndex);
        }
    }

    /// <summary>
    /// 设置最大下标
    /// </summary>
    public void SetMaxIndex(int maxIndex, bool reset)
    {
        this.maxIndex = maxIndex;

        if (reset)
        {
            expands.Clear();
            offsets.Clear();
        }    

        // Missing entries are filled for 0..maxIndex. A new offset is its predecessor's plus that
        // one's expansion, so offsets stay cumulative.
        for (int i = 0; i <= maxIndex; i++)
        {
            // Only missing keys are filled, so without reset the existing expansion states and
            // offsets survive and only new indexes are appended.
            if (!expands.ContainsKey(i))
            {
                expands[i] = false;
            }
            if (!offsets.ContainsKey(i))
            {
                // With expandSpace 50 and only index 0 expanded, offsets run 0, 50, 50, 50.
                offsets[i] = i > 0 ? offsets[i - 1] + (expands[i - 1] ? expandSpace : 0) : 0;
            }
        }
    }

    /// <summary>
    /// 展开/折叠某个item
    /// </summary>
    /// <param name="realIndex">展开/折叠的realindex</param>
    /// <param name="isExpand">数组中对应的位置是否展开</param>
    public void ExpandItem(int realIndex, bool isExpand)
    {
        expands[realIndex] = isExpand;

        // The post-increment compares the old index, so offsets from realIndex + 1 through
        // maxIndex change: realIndex 3 with maxIndex 5 updates 4 and 5.
        while (realIndex++ < maxIndex)
        {
            offsets[realIndex] += isExpand ? expandSpace : -expandSpace;        
        }

        for (int i = 0; i < childCount; ++i)
        {
            Transform t = mChildren[i];
            // Items move to their new offsets without calling onInitializeItem.
            SetItemPosition(t, int.Parse(t.name), false);
        }
    }

    private void OnDestroy()
    {
        onInitializeItem = null;
        // Unsubscribes so the panel no longer calls into a destroyed component.
        mPanel.onClipMove -= OnMove;
    }
}
