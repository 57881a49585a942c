/*
 * Coordinates the child UIDragItem cells, which can be rearranged by dragging one onto another or
 * by clicking two in turn. Hovers, selections and swaps go to an optional Lua callback as (kind,
 * source, destination) using sibling indices: kind 0 for hover and selection, kind 1 for a
 * completed swap. A swap exchanges the cells' home positions and sibling indices. The cell list is
 * read once in Start, so cells added later are not included.
 */
using LuaInterface;
using UnityEngine;

class UIDragSwapItem : MonoBehaviour
{
    private UIDragItem[] cells;
    private UIDragItem tmpCell;
    /// <summary>
    /// The last overlap sent to Lua, with -1 meaning none; it lets the same pair be reported only
    /// once while a drag continues.
    /// </summary>
    private int tmpSrc = -1; 
    private int tmpDes = -1;

    LuaFunction _callback;
    public LuaFunction callback
    {
        get { return _callback; }
        set { _callback = value; }
    }

    private void Start()
    {
        cells = GetComponentsInChildren<UIDragItem>();
    }

    public void OnDragCell(UIDragItem cell)
	{
        if (!enabled)
        {
            return;
        }
        int count = cells.Length;
		UIDragItem tempCell;
        UIDragItem desCell = null;
        for (int i = 0;i < count;++i)
		{
			tempCell = cells[i];
			// The first other cell whose box contains the dragged cell becomes the target; when
			// none is found, the destination is reported as -1.
			if (tempCell != cell && tempCell.Contains(cell))
			{
                desCell = tempCell;
                break;
			}
		}
        OverlapCell(cell, desCell);
    }

    public void OnDropCell(UIDragItem cell)
    {
        if (!enabled)
        {
            cell.Reset();
            return;
        }
        int count = cells.Length;
        UIDragItem tempCell;
        for (int i = 0; i < count; ++i)
        {
            tempCell = cells[i];
            if (tempCell != cell && tempCell.Contains(cell))
            {
                SwapCell(cell, tempCell);
                return;
            }
        }
        // A cell dropped on no other cell, or while disabled, tweens back to its home position.
        cell.Reset();
    }

    public void OnClickCell(UIDragItem cell)
    {
        if (!enabled)
        {
            return;
        }
        // A click while a different cell is selected swaps the two; otherwise the clicked cell
        // becomes the selection and Lua gets (0, -1, index), and clicking the selected cell again
        // just resends that.
        if(tmpCell != null && tmpCell != cell)
        {
            SwapCell(cell, tmpCell);
        }
        else
        {
            tmpCell = cell;

            int index = tmpCell.transform.GetSiblingIndex();

            if (_callback != null)
            {
                _callback.Call(0, -1, index);
            }
        }
    }

    public void OverlapCell(UIDragItem c1, UIDragItem c2)
    {
        int src = c1.transform.GetSiblingIndex();
        int des = -1;
        if(c2 != null)
        {
            des = c2.transform.GetSiblingIndex();
        }

        if (src != tmpSrc || des != tmpDes)
        {
            tmpSrc = src;
            tmpDes = des;

            if (_callback != null)
            {
                _callback.Call(0, src, des);
            }
        }
    }
    
    public void SwapCell(UIDragItem c1, UIDragItem c2)
    {
        Vector3 v = c1.position;
        c1.MoveTo(c2.position);
        c2.MoveTo(v);

        // Both old indices are read before either is set, because the first set shifts the cells
        // between them; e.g. with c1 at 0 and c2 at 2, moving c1 to 2 shifts c2 to 1, and moving
        // c2 to the saved 0 completes the swap.
        int old1 = c1.transform.GetSiblingIndex();
        int old2 = c2.transform.GetSiblingIndex();

        c1.transform.SetSiblingIndex(old2);
        c2.transform.SetSiblingIndex(old1);

        if (_callback != null)
        {
            // Lua receives kind 1 with the indices from before the swap, after which all pending
            // hover and selection state is cleared.
            _callback.Call(1, old1, old2);
        }

        tmpSrc = -1;
        tmpDes = -1;
        tmpCell = null;
    }

    /// <summary>
    /// Performs the same exchange as SwapCell for two GameObjects but never calls Lua, and does
    /// nothing unless both carry a UIDragItem.
    /// </summary>
    public void SwapObject(GameObject go1, GameObject go2)
    {
        UIDragItem c1 = go1.GetComponent<UIDragItem>();
        UIDragItem c2 = go2.GetComponent<UIDragItem>();
        if (c1 != null && c2 != null)
        {
            Vector3 v = c1.position;
            c1.MoveTo(c2.position);
            c2.MoveTo(v);

            int old1 = c1.transform.GetSiblingIndex();
            int old2 = c2.transform.GetSiblingIndex();

            c1.transform.SetSiblingIndex(old2);
            c2.transform.SetSiblingIndex(old1);

            tmpSrc = -1;
            tmpDes = -1;
            tmpCell = null;

        }
    }

    /// <summary>
    /// While disabled, drags and clicks are ignored and drops snap back; switching in either
    /// direction also clears any pending selection.
    /// </summary>
    public void SetEnable(bool enable)
    {
        this.enabled = enable;
        tmpSrc = -1;
        tmpDes = -1;
        tmpCell = null;
    }

    void OnDestroy()
    {
        // Disposes of the Lua function reference held by this component when it is destroyed.
        if (_callback !=null)
        {
            _callback.Dispose();
            _callback = null;
        }
    }

}
