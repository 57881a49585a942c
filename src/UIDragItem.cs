/*
 * A draggable cell that reports its drag, drop and click to a parent UIDragSwapItem and remembers
 * a home position to return to. While it is dragged, its widgets are raised by 10 depth so it
 * draws above the other cells, and they are lowered again on release. Moves are tweened over 0.3
 * seconds, and MoveTo also changes the home position.
 */
using DG.Tweening;
using LuaInterface;
using UnityEngine;

[ExecuteInEditMode]
class UIDragItem : UIBaseDrag
{
    public UIDragSwapItem swapView;

    private UIWidget[] _widgets;
    private Vector3 _position;
    public Vector3 position
    {
        get { return _position; }
    }

    protected override void Start()
    {
        base.Start();
        if (swapView == null)
        {
            swapView = GetComponentInParent<UIDragSwapItem>();
        }
        _position = transform.localPosition;

        _widgets = GetComponentsInChildren<UIWidget>();
    }

    protected override void OnDragStart()
    {
        base.OnDragStart();
        SetDepth(10);
    }

    protected override void OnDrag(Vector2 delta)
    {
        base.OnDrag (delta);
        if(swapView != null)
        {
            swapView.OnDragCell(this);
        }
    }
    
    protected override void OnDragEnd()
    {
        base.OnDragEnd();
        SetDepth(-10);
        if (swapView != null)
        {
            swapView.OnDropCell(this);
        }
    }

    protected override void OnClick()
    {
        base.OnClick();
        if(swapView != null)
        {
            swapView.OnClickCell(this);
        }
    }

    public void Reset()
	{
        transform.DOLocalMove(_position, 0.3f);
    }

    public void MoveTo(Vector3 to)
    {
        transform.DOLocalMove(to, 0.3f);
        _position = to;
    }
    
    public bool Contains(UIDragItem cell)
	{
		Vector3 offset = cell.transform.localPosition - transform.localPosition;
		// Overlap test: the other cell's centre lies within this cell's collider box. Offsets are
		// doubled instead of halving the size; e.g. a 100 by 80 collider accepts offsets under 50
		// and 40.
		return Mathf.Abs(offset.x * 2) < mCollider.size.x && Mathf.Abs(offset.y * 2) < mCollider.size.y;
    }

    public void SetDepth(int value)
    {
        int count = _widgets.Length;
        for (int i = 0; i < count; i++)
        {
            _widgets[i].depth += value;
        }
    }
}
