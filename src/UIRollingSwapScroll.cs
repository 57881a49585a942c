/*
 * Recycles a column of child items as an endless vertical list that can also advance one row at a
 * time on a timer. Each child's name holds its index. OnMove, hooked to the panel's clip movement
 * in Start, moves items that leave a band half the pool's height around the panel by childCount
 * rows. DoAutoScroll starts DoScrollMove, which springs the panel up one row and reschedules
 * itself every delay seconds; ResetChildPositions stops it. Indexes are not bounded, so
 * onInitializeItem may receive negative or ever-growing values.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIScrollView))]
public class UIRollingSwapScroll : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int realIndex);
    public OnInitializeItem onInitializeItem;

    //记录下标
    private int index = 0;
    public int rowSpacing = 35;
    //child数量
    private int childCount;
    //控制物
    private List<Transform> mChildren = new List<Transform>();
    private UIPanel mPanel;
    private UIScrollView mScroll;
    private float extents;
    private bool bIsAuto = false;
    private int delay = 2;
    private Vector3 firstItemPos;

    private void Awake()
    {
        // Gather all children and populate the panel's list of clipped rigidbodies
        childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
            mChildren.Add(transform.GetChild(i));

        mPanel = GetComponent<UIPanel>();
        mScroll = GetComponent<UIScrollView>();
        firstItemPos = mChildren[0].localPosition;
        // Half the pool height: 6 children at rowSpacing 35 give 105.
        extents = rowSpacing * childCount * 0.5f;
    }

    private void Start()
    {
        index = 0;
        ResetChildPositions();
        mPanel.onClipMove += OnMove;
    }

    public void DoAutoScroll(int gaptime)
    {
        delay = gaptime;
        // A new gap always replaces the old one, but the loop is started only once.
        if (!bIsAuto)
        {
            bIsAuto = true;
            CancelInvoke("DoScrollMove");
            DoScrollMove();
        }
    }

    private void DoScrollMove()
    {
        //弹簧移动
        Vector3 v = new Vector3(firstItemPos.x, firstItemPos.y + index * rowSpacing, firstItemPos.z);

        // The target for this step uses the count before incrementing, so the first step springs
        // to firstItemPos itself and each later one a further rowSpacing higher.
        index++;

        // Strength 10 sets how quickly the panel springs to the target.
        SpringPanel.Begin(gameObject, v, 10, null);
        Invoke("DoScrollMove", delay);
    }

    /// <summary>
    /// 重新整理循环列表
    /// </summary>
    public void ResetChildPositions()
    {
        bIsAuto = false;
        CancelInvoke("DoScrollMove");
        index = 0;
        for (int i = 0; i < childCount; ++i)
        {
            Transform t = mChildren[i];
            SetItemPosition(t, i);
        }
        mScroll.currentMomentum = Vector3.zero;
        mScroll.ResetPosition();
    }

    public void UpdateItems()
    {
        for (int i = 0; i < childCount; ++i)
        {
            Transform t = mChildren[i];
            int index;
            if (int.TryParse(t.name, out index))
            {
                UpdateItem(t, index);
            }
        }
    }

    private void OnMove(UIPanel panel)
    {
        for (int i = 0; i < childCount; ++i)
        {
            Transform t = mChildren[i];
            // The item's height plus the panel's offset gives its position relative to the panel's
            // parent, which the band is measured against.
            float distance = t.localPosition.y + transform.localPosition.y;
            // An item below the band takes the index childCount earlier and moves to the top; one
            // above takes the index childCount later and moves to the bottom.
            if (distance < -extents)
            {
                SetItemPosition(t, int.Parse(t.name) - childCount);
            }
            else if (distance > extents)
            {
                SetItemPosition(t, int.Parse(t.name) + childCount);
            }
        }
    }

    private void SetItemPosition(Transform t, int i)
    {
        t.localPosition = new Vector3(firstItemPos.x, firstItemPos.y - i * rowSpacing, 0);
        t.name = i.ToString();
        UpdateItem(t, i);
    }

    private void UpdateItem(Transform item, int realIndex)
    {
        if (onInitializeItem != null)
        {
            onInitializeItem(item.gameObject, realIndex);
        }
    }

    void OnEnable()
    {
        // Resumes the timer after re-enabling; the first step waits a full delay.
        if (bIsAuto)
        {
            Invoke("DoScrollMove", delay);
        }
    }

    void OnDisable()
    {
        // Pending steps are cancelled while disabled.
        CancelInvoke("DoScrollMove");
    }

    void OnDestroy()
    {
        index = 0;
        bIsAuto = false;
        CancelInvoke("DoScrollMove");
        onInitializeItem = null;
        mPanel.onClipMove -= OnMove;
    }
}
