/*
 * Recycling scroll view for items of different sizes. Instead of using a fixed grid, it places
 * each item against its neighbour, using the bounds of the child widget named byWidgetName with
 * columnSpacing or rowSpacing as the gap. Items are found by their index names under this
 * transform, so index i is placed after the item named i - 1, or before i + 1 when it is the first
 * shown. OnMove recycles at most one item per call, when an edge item's widget comes inside the
 * clip region. Deleting shifts later items by the deleted widget's size plus spacing, at once and
 * without tweens.
 */
using UnityEngine;
using DG.Tweening;

//左右不等间距滚动条
public class UISwapVariableSpacingScrollView : UISwapScrollView
{
    //用于确定每个Item的间距值依据的Widget的名字
    public string byWidgetName;
    /// <summary>
    /// Scratch field that SetItemPosition and MoveItemPosition overwrite on each call.
    /// </summary>
    UIWidget tempWidget;
    /// <summary>
    /// Looks byWidgetName up under the item and returns its UIWidget, or logs an error and returns
    /// null.
    /// </summary>
    private UIWidget GetWidgetByWidgetName(Transform trans)
    {
        UIWidget widget = null;
        Transform findTrans = trans.transform.Find(byWidgetName);
        if (findTrans != null)
        {
            widget = findTrans.GetComponent<UIWidget>();
        }

        if (widget == null)
        {
            Debug.LogError(string.Format("未找到名字为 {0} 的UIWidget组件", byWidgetName));
        }
        return widget;
    }

    private Vector3 GetWidgetPosition(UIWidget widget,Transform parent)
    {
        // Adds the item's offset to the widget's offset inside it, giving the widget's position in
        // this transform's space.
        return widget.transform.localPosition + parent.localPosition;
    }

    private void SetWidgetPosition(UIWidget widget, Transform parent,Vector3 pos)
    {
        // Inverse of GetWidgetPosition: it moves the item so that its widget ends at pos.
        parent.localPosition = pos - widget.transform.localPosition;
    }

    public override void UpdateItems()
    {

        // Starts at the child holding the lowest shown index, so each item is placed after its
        // predecessor. Example: 5 children and lastRealIndex 7 start at child 3 and walk children
        // 3, 4, 0, 1, 2 for indices 3 to 7.
        var firstIndex = (lastRealIndex - (childCount - 1)) % childCount;
        for (int i = 0; i < childCount; ++i)
        {
            Transform t = mChildren[firstIndex];
            firstIndex = (firstIndex + 1) % childCount;
            int realIndex;
            if (!int.TryParse(t.name, out realIndex))
                SetItemPosition(t, i);
            else
                SetItemPosition(t, realIndex);

        }
    }

    protected override void OnMove(UIPanel panel)
    {
        if (maxIndex > 0 && maxIndex < childCount)
            return;

        // The edge items are found by name: lastRealIndex, and below it the lowest shown index.
        Transform lastTransform = this.transform.Find(lastRealIndex.ToString());
        UIWidget lastWidget = GetWidgetByWidgetName(lastTransform);
        Vector3 lastPos = GetWidgetPosition(lastWidget, lastTransform);

        //从下标找到0，分为子项目的轴向值
        Transform firstTransform = this.transform.Find((lastRealIndex - childCount + 1).ToString());
        UIWidget firstWidget = GetWidgetByWidgetName(firstTransform);
        Vector3 firstPos = GetWidgetPosition(firstWidget, firstTransform);
        
        if (mHorizontal)
        {
            // The last item's right edge (corner 2) and the first item's left edge (corner 0) are
            // taken in the panel's space.
            float self_dis_to_center_left = lastPos.x + lastWidget.localCorners[2].x + transform.localPosition.x;
            float self_dis_to_center_right = firstPos.x + firstWidget.localCorners[0].x + transform.localPosition.x;
            //左侧拽动更新
            if (self_dis_to_center_left < center.x + mPanel.finalClipRegion.z / 2)
            {
                if (maxIndex < 0 || lastRealIndex < maxIndex)
                {
                    lastRealIndex++;
                    SetItemPosition(firstTransform, int.Parse(firstTransform.name) + childCount);
                    // Returning here keeps recycling to one item per clip move, so the other edge
                    // is checked again on the next move.
                    return;
                }
            }
            //右侧拽动更新
            if (self_dis_to_center_right > center.x - mPanel.finalClipRegion.z / 2)
            {
                if (maxIndex < 0 || lastRealIndex + 1 > childCount)
                {
                    lastRealIndex--;
                    SetItemPosition(lastTransform, int.Parse(lastTransform.name) - childCount);
                }
            }
        }
        else
        {
            // Vertically, the last item's bottom (corner 0) and the first item's top (corner 2)
            // are checked against the clip's bottom and top.
            float self_dis_to_center_up = lastPos.y + lastWidget.localCorners[0].y + transform.localPosition.y;
            float self_dis_to_center_down = firstPos.y + firstWidget.localCorners[2].y + transform.localPosition.y;
            //上侧拽动更新
            if (self_dis_to_center_up > center.y - mPanel.finalClipRegion.w / 2)
            {
                if (maxIndex < 0 || lastRealIndex < maxIndex)
                {
                    lastRealIndex++;
                    SetItemPosition(firstTransform, int.Parse(firstTransform.name) + childCount);
                    return;
                }
            }
            //下侧拽动更新
            if (self_dis_to_center_down < center.y + mPanel.finalClipRegion.w / 2)
            {
                if (maxIndex < 0 || lastRealIndex + 1 > childCount)
                {
                    lastRealIndex--;
                    SetItemPosition(lastTransform, int.Parse(lastTransform.name) - childCount);
                }
            }
        }
    }

    /// <summary>
    /// Renames first, then places the item next to a neighbour found by name. The grid layout of
    /// the base class is used when that neighbour does not exist.
    /// </summary>
    protected override void SetItemPosition(Transform t, int i)
    {
        t.name = i.ToString();
        UpdateItem(t, i);

        // When OnMove moves the last item to the front, lastRealIndex has already dropped, so i
        // equals the new lowest shown index.
        if (i == lastRealIndex - childCount + 1)
        {
            Transform nextTransform = this.transform.Find((i + 1).ToString());
            if (nextTransform == null)
            {
                base.SetItemPosition(t, i);
                return;
            }
            UIWidget nextWidget = GetWidgetByWidgetName(nextTransform);
            Vector3 nextPos = GetWidgetPosition(nextWidget, nextTransform);
            tempWidget = GetWidgetByWidgetName(t);
            if (mHorizontal)
                nextPos.x = nextPos.x + nextWidget.localCorners[0].x - columnSpacing - tempWidget.localCorners[2].x;
            else
                nextPos.y = nextPos.y + nextWidget.localCorners[2].y + rowSpacing - tempWidget.localCorners[0].y;
            SetWidgetPosition(tempWidget, t, nextPos);
        }
        else
        {
            Transform lastTransform = this.transform.Find((i - 1).ToString());
            if (lastTransform == null)
            { 
                base.SetItemPosition(t, i);
                return; 
            }
            UIWidget lastWidget = GetWidgetByWidgetName(lastTransform);
            Vector3 lastPos = GetWidgetPosition(lastWidget, lastTransform);
            tempWidget = GetWidgetByWidgetName(t);
            if (mHorizontal)
                lastPos.x = lastPos.x + lastWidget.localCorners[2].x + columnSpacing - tempWidget.localCorners[0].x;
            else
                lastPos.y = lastPos.y + lastWidget.localCorners[0].y - rowSpacing - tempWidget.localCorners[2].y;
            SetWidgetPosition(tempWidget, t, lastPos);
        }
        
    }

    /// <summary>
    /// Shifts the item back by the deleted item's widget width or height plus spacing. Inactive
    /// items are renamed only.
    /// </summary>
    protected override void MoveItemPosition(Transform t, int i, Transform deleteItem)
    {
        t.name = i.ToString();
        if (!t.gameObject.activeSelf)
            return;
        var pos = t.localPosition;
        tempWidget = GetWidgetByWidgetName(deleteItem);
        if (mHorizontal)
        {
            pos.x -= (tempWidget.width + columnSpacing);
            t.localPosition = pos;
        }
        else
        {
            pos.y += (tempWidget.height + rowSpacing);
            t.localPosition = pos;
        }
    }

    /// <summary>
    /// Like the base delete, but items move instantly and the scroll view is not restricted
    /// afterwards. The deleted item is reused at lastRealIndex and placed after the item now named
    /// lastRealIndex - 1.
    /// </summary>
    public override void DeleteItem(Transform deleteItem)
    {
        if (maxIndex < 0)
            return;
        var index = int.Parse(deleteItem.name);
        for (int i = 0; i < childCount; i++)
        {
            Transform t = mChildren[i];
            int itemIndex = int.Parse(t.name);
            if (itemIndex > index)
            {
                itemIndex = itemIndex - 1;
                MoveItemPosition(t, itemIndex, deleteItem);
            }
        }
        maxIndex -= 1;
        //用于短时间内多个连发协议 DOTween里的动画反复被更新
        DOTween.Kill(deleteItem);
        SetItemPosition(deleteItem, lastRealIndex);
    }
}
