/*
 * Animates a LineRenderer along a list of vertices, growing one segment at a time over a total
 * duration and calling onFinished when done. Draw reuses or adds the component, InitLineRenderer
 * collapses the line onto the first vertex, and Update moves the current end point each frame
 * until every segment is drawn, then disables itself.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class UILineDrawer : MonoBehaviour
{
    public delegate void OnFinished();//绘制线条结束的回调

    private Vector3[] lineVertexs;    //每条线条顶点
    private float perLineDuration = 1;//每条线条绘制时间=总的绘制时间/线条数
    private float delta;              //每条线条走过的时间
    private int nowDrawLine = 1;      //当前绘制到第几条线
    private int lineNum;              //线条数
    private bool isDraw;              //是否可以开始绘制

    private LineRenderer lineRenderer;
    public OnFinished onFinished;
    public Material[] lineMatList;

    private void InitLineRenderer(Vector3[] lineVertexs, float duration, Color color, int matType)
    {
        lineRenderer = gameObject.GetComponent<LineRenderer>();
        lineRenderer.startColor = color;
        lineRenderer.endColor = color;
        // 0 keeps the renderer's current material; n selects lineMatList[n - 1].
        if (matType > 0)
            lineRenderer.material = lineMatList[matType - 1];

        this.lineVertexs = lineVertexs;

        //线条有2个顶点，但是为了从开始点动画到顶点，需要计算中间的插值点，
        //第一条线条，开始点与中间点一起动画，并且都是开始点，当绘制到第2条线条时候固定开始点位置，让中间点向第二个顶点运动
        //然后第2条线条开始与中间点一起动画，同理当绘制到下一条时候就固定中间点的位置，不再改变，让下条线条的中间点向第三个顶点运动.....
        lineRenderer.positionCount = 2;
        for (int i = 0; i < 2; ++i)
            lineRenderer.SetPosition(i, lineVertexs[0]);//设置起点和中间点，都是0位置的顶点

        lineNum = lineVertexs.Length - 1;//线条条数
        // Every segment gets an equal share: 4 vertices and duration 3 give 3 segments of 1 s
        // each.
        perLineDuration = duration / lineNum; //每条线条绘制时间

        delta = 0;
        nowDrawLine = 1;
    }



    void Update()
    {
        if (isDraw)
            DrawLine();
    }

    protected void DrawLine()
    {
        if (nowDrawLine <= lineNum)
        {
            delta += Time.deltaTime;
            // A finished segment pins its end at the vertex and adds a new end point starting at
            // that vertex; time past perLineDuration is discarded by resetting delta.
            if (delta >= perLineDuration)//一条线走完，切换到下条线
            {
                lineRenderer.SetPosition(nowDrawLine, lineVertexs[nowDrawLine]);//当绘制到下一条线条的时候，固定前一个中间点，但是都是同一个点
                nowDrawLine++;
           
                if (nowDrawLine <= lineNum)
                {
                    lineRenderer.positionCount = nowDrawLine + 1;
                    lineRenderer.SetPosition(nowDrawLine, lineVertexs[nowDrawLine - 1]);//当绘制到下一条线条的时候，中间插值点为前一个线条的顶点，第一条线条，中间插值点为0
                    delta = 0;
                }
            }
            else//中间插值点位置
            {
                //i从1 ~ lineNum - 1 进行插值处理
                lineRenderer.SetPosition(nowDrawLine, Vector3.Lerp(lineVertexs[nowDrawLine- 1], lineVertexs[nowDrawLine], delta / perLineDuration));
            }
        }
        else
        {
            // Reached on the frame after the last segment is pinned.
            if (onFinished != null)
                onFinished();
                
            isDraw = false;
            enabled = false;//关闭update
        }

    }

    /// <summary>
    /// 绘制指定线条
    /// </summary>
    public static UILineDrawer Draw(GameObject go, Vector3[] lineVertexs, float duration, Color color, int matType)
    {
        // Calling Draw again on the same object restarts the animation with the new vertices.
        UILineDrawer _this = go.GetComponent<UILineDrawer>();
        if (_this == null)
        {
            _this = go.AddComponent<UILineDrawer>();
        }
        _this.InitLineRenderer(lineVertexs, duration, color, matType);

        _this.enabled = true;
        _this.isDraw = true;
        return _this;
    }
}
