/*
 * Arranges a list of NGUI widgets in a row or a column around one fixed widget, centres them as a
 * group, or sizes a background from a label's printed size. DoAdaption runs once, 0.05 s after
 * Start when isStartAdaption is set, or whenever it is called. It keeps only active widgets whose
 * local z is below 10000, then picks a pass by adaptionType. The row and column passes work
 * outward from the widget at fixedIndex, and place each widget from its neighbour's position,
 * pivot and size, so the fixed widget's position has to be set first. The centring passes place
 * the first widget, force fixedIndex to 0 and reuse those passes.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAutoLayout : MonoBehaviour
{
    public enum AdaptionType : int
    {
        TopToBottom = 0,        //从上到下
        LeftToRight = 1,      //从左到右
        AdaptionBgSizeByLb = 2,
        CenteredByHorizontal = 3,
        CenteredByVertical = 4,
    }


    /// <summary>
    /// Index into the filtered active list, not into adaptionWidgets, of the widget that keeps its
    /// position.
    /// </summary>
    public int fixedIndex;
    public List<UIWidget> adaptionWidgets;
    public AdaptionType adaptionType;
    /// <summary>
    /// Gap left between the facing edges of neighbouring widgets, in local units.
    /// </summary>
    public float spacing;

    //以下三个属性依次排列在属性面板上，所有UILabel自适应处理
    public UILabel label;
    public UIWidget background;
    public bool isStartAdaption = true;
    /// <summary>
    /// Padding added to the label's printed size when the background is sized.
    /// </summary>
    public Vector2 sizeOffset = Vector2.zero;
    /// <summary>
    /// Position last written by the top-to-bottom pass. Other passes never reset it.
    /// </summary>
    public Vector2 lastItemPos = Vector2.zero;

    void Start()
    {
        if (!isStartAdaption) return;
        // Invoke looks the method up by name, so renaming DoAdaption silently stops the automatic
        // run.
        Invoke("DoAdaption", 0.05f);
    }

    //获取上一个子对子的坐标
    public Vector2 GetLastItemPos()
    {
        return lastItemPos;
    }

    public void DoAdaption()
    {
        // List modes need widgets. The label mode needs both label and background; its own pass
        // does not use the widget list.
        if (adaptionType != AdaptionType.AdaptionBgSizeByLb)
        {
            if (adaptionWidgets.Count == 0)
            {
                Debug.LogError("Please set adaptionWidgets in " + this.gameObject.name);
                return;
            }
        }
        else
        {
            if (label == null || background == null)
            {
                Debug.LogError("Please set UILabel and Background in " + this.gameObject.name);
                return;
            }
        }

        List<UIWidget> activeWidgets = new List<UIWidget>();

        for (int i = 0; i < adaptionWidgets.Count; ++i)
        {
            if (adaptionWidgets[i].gameObject.activeSelf)
            {
                // Widgets at local z of 10000 or more are left out together with inactive ones,
                // and the layout closes up over them.
                if (adaptionWidgets[i].transform.localPosition.z < 10000)
                    activeWidgets.Add(adaptionWidgets[i]);
            }
        }

        // When no widget is active in a list mode, nothing is moved.
        if (activeWidgets.Count == 0 && adaptionType != AdaptionType.AdaptionBgSizeByLb)
            return;

        switch (adaptionType)
        {
            case AdaptionType.LeftToRight:
                {
                    AdaptionLeftToRight(activeWidgets);
                    break;
                }
            case AdaptionType.TopToBottom:
                {
                    AdaptionTopToBottom(activeWidgets);
                    break;
                }
            case AdaptionType.AdaptionBgSizeByLb:
                {
                    AdaptionBgSizeByLb();
                    break;
                }
            case AdaptionType.CenteredByHorizontal:
                {
                    CenteredByHorizontal(activeWidgets);
                    break;
                }
            case AdaptionType.CenteredByVertical:
                {
                    CenteredByVertical(activeWidgets);
                    break;
                }
        }
    }    

    void AdaptionLeftToRight(List<UIWidget> widgetsList)
    {        
        float neighbourPos, neighbourExtent, ownExtent;
        Vector3 pos;
        // Going left from the fixed widget, each one's right edge sits spacing away from its
        // neighbour's left edge; a fixedIndex past the active list fixes its last widget.
        for (int i = Mathf.Min(fixedIndex, widgetsList.Count - 1) - 1; i >= 0; i--)
        {
            neighbourPos = widgetsList[i + 1].transform.localPosition.x;
            neighbourExtent = (widgetsList[i + 1].pivotOffset.x * widgetsList[i + 1].width);
            ownExtent = (1f - widgetsList[i].pivotOffset.x) * widgetsList[i].width;
            pos = widgetsList[i].transform.localPosition;
            // Example: neighbour at x 100, centre pivot, width 40 puts its left edge at 80. A
            // widget with centre pivot and width 20 and a spacing of 10 gets 100 - (20 + 10 + 10)
            // = 60, so its right edge sits at 70.
            pos.x = neighbourPos - (neighbourExtent + ownExtent + spacing);
            widgetsList[i].transform.localPosition = pos;            
        }

        // Going right, each widget's left edge sits spacing past the previous widget's right edge.
        // When fixedIndex is past the list, this loop does nothing.
        for (int i = fixedIndex + 1; i < widgetsList.Count; i++)
        {            
            neighbourPos = widgetsList[i - 1].transform.localPosition.x;
            neighbourExtent = (1f - widgetsList[i - 1].pivotOffset.x) * widgetsList[i - 1].width;
            ownExtent = widgetsList[i].pivotOffset.x * widgetsList[i].width;
            pos = widgetsList[i].transform.localPosition;
            pos.x = neighbourPos + (neighbourExtent + ownExtent + spacing);
            widgetsList[i].transform.localPosition = pos;
        }
    }


    /// <summary>
    /// pivotOffset.y runs from bottom (0) to top (1). Widgets before the fixed one stack upward and
    /// widgets after it stack downward.
    /// </summary>
    void AdaptionTopToBottom(List<UIWidget> widgetsList)
    {
        float neighbourPos, neighbourExtent, ownExtent;
        Vector3 pos;

        
        for (int i = Mathf.Min(fixedIndex, widgetsList.Count - 1) - 1; i >= 0; i--)
        {
            neighbourPos = widgetsList[i + 1].transform.localPosition.y;
            neighbourExtent = (1f - widgetsList[i + 1].pivotOffset.y) * widgetsList[i + 1].height;
            ownExtent = widgetsList[i].pivotOffset.y * widgetsList[i].height;
            pos = widgetsList[i].transform.localPosition;
            // Example: neighbour at y 0, centre pivot, height 40 puts its top at 20. A widget of
            // height 30 with centre pivot and spacing 10 gets 0 + 20 + 15 + 10 = 45, so its bottom
            // sits at 30.
            pos.y = neighbourPos + (neighbourExtent + ownExtent + spacing);
            widgetsList[i].transform.localPosition = pos;
            lastItemPos = pos;
        }

        for (int i = fixedIndex + 1; i < widgetsList.Count; i++)
        {
            neighbourPos = widgetsList[i - 1].transform.localPosition.y;
            neighbourExtent = widgetsList[i - 1].pivotOffset.y * widgetsList[i - 1].height;
            ownExtent = (1f - widgetsList[i].pivotOffset.y) * widgetsList[i].height;
            pos = widgetsList[i].transform.localPosition;
            pos.y = neighbourPos - (neighbourExtent + ownExtent + spacing);
            widgetsList[i].transform.localPosition = pos;
            // After both loops this holds the bottom widget when any widget lies below the fixed
            // one, otherwise the top widget. It stays unchanged when only one widget is laid out.
            lastItemPos = pos;
        }       
    }

    void AdaptionBgSizeByLb()
    {
        // The int cast drops the fraction: a printed width of 101.7 with an offset of 20 gives
        // 121.
        background.width = (int)(label.printedSize.x + sizeOffset.x);
        background.height = (int)(label.printedSize.y + sizeOffset.y);
    }


    //居中横向排版
    void CenteredByHorizontal(List<UIWidget> widgetsList)
    {
        // Total run length is the sum of widths plus one spacing per gap. Example: widths 40 and
        // 60 with spacing 10 give 110, half 55.
        float width = 0;
        for (int i = 0; i < widgetsList.Count; i++)
        {
            width += widgetsList[i].width;
        }

        //宽度的一半
        var halfWidth = (width + spacing * (widgetsList.Count - 1)) / 2;

        Vector3 pos = widgetsList[0].transform.localPosition;
        // Continuing the example, a first widget of width 40 with centre pivot goes to 20 - 55 =
        // -35, so its left edge is at -55 and the run ends at +55.
        pos.x = widgetsList[0].width * widgetsList[0].pivotOffset.x - halfWidth;
        widgetsList[0].transform.localPosition = pos;
        // This overwrites the serialized fixedIndex, and the value stays 0 for later runs in any
        // mode.
        fixedIndex = 0;
        AdaptionLeftToRight(widgetsList);
    }

    //居中纵向排版
    void CenteredByVertical(List<UIWidget> widgetsList)
    {
        float height = 0;
        for (int i = 0; i < widgetsList.Count; i++)
        {
            height += widgetsList[i].height;
        }

        //高度的一半
        var halfHeight = (height + spacing * (widgetsList.Count - 1)) / 2;

        Vector3 pos = widgetsList[0].transform.localPosition;
        // The first widget's top edge goes to +halfHeight, so the column spans from +halfHeight
        // down to -halfHeight.
        pos.y = halfHeight - widgetsList[0].height * (1 - widgetsList[0].pivotOffset.y);
        widgetsList[0].transform.localPosition = pos;
        fixedIndex = 0;
        AdaptionTopToBottom(widgetsList);
    }
}
