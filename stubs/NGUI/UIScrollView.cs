// Stand-in for NGUI (UIScrollView, UIDragScrollView, SpringPanel): draws nothing. The scroll view moves
// its own transform and the panel's clipOffset the opposite way; its content bounds come from the
// corners of the child widgets in its local space. A drag moves the content along the movement axis
// and builds momentum, which glides on after release and decays over frames; on release the content
// is pulled back inside the clip region (SpringPanel, or at once when dragEffect is None).
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted }
    public enum DragEffect { None, Momentum, MomentumAndSpring }
    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public bool disableDragIfFits;
    // Kept for the callers; drags here start without a threshold, so there is no jump to smooth.
    public bool smoothDragStart = true;
    // Share of the drag carried on as momentum, in percent.
    public float momentumAmount = 35f;
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

    public OnDragNotification onDragStarted, onDragFinished, onMomentumMove, onStoppedMoving;

    Vector3 mMomentum;
    bool mPressed, mDragStarted, mCanDrag, mMoving;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
    public Vector3 currentMomentum { get { return mMomentum; } set { mMomentum = value; } }

    bool horizontal { get { return movement != Movement.Vertical; } }
    bool vertical { get { return movement != Movement.Horizontal; } }

    // Bounds of the enabled child widgets (this object included), in this object's local space.
    public Bounds bounds
    {
        get
        {
            bool any = false;
            Vector3 min = Vector3.zero, max = Vector3.zero;
            foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
            {
                if (!w.enabled) continue;
                foreach (Vector3 wc in w.worldCorners)
                {
                    Vector3 p = transform.InverseTransformPoint(wc);
                    if (!any) { min = max = p; any = true; }
                    min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                    max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    // Bounds are computed on each read, so there is nothing to invalidate.
    public void InvalidateBounds() { }

    // No scroll bars exist in this stand-in.
    public void UpdateScrollbars() { }

    Vector2 ContentOverflow()
    {
        Bounds b = bounds;
        Vector4 clip = panel.finalClipRegion;
        Vector2 soft = panel.clipping == UIDrawCall.Clipping.SoftClip ? panel.clipSoftness * 2f : Vector2.zero;
        return new Vector2(b.size.x + soft.x - clip.z, b.size.y + soft.y - clip.w);
    }

    public bool shouldMoveHorizontally { get { return Mathf.RoundToInt(ContentOverflow().x) > 0; } }
    public bool shouldMoveVertically { get { return Mathf.RoundToInt(ContentOverflow().y) > 0; } }

    bool shouldMove
    {
        get
        {
            if (!disableDragIfFits) return true;
            return horizontal && shouldMoveHorizontally || vertical && shouldMoveVertically;
        }
    }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector2 co = panel.clipOffset;
        panel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
    }

    public void MoveAbsolute(Vector3 absolute)
    {
        MoveRelative(transform.InverseTransformPoint(absolute) - transform.InverseTransformPoint(Vector3.zero));
    }

    // Zero when there is no content.
    Vector3 Constraint()
    {
        Bounds b = bounds;
        if (b.size == Vector3.zero) return Vector3.zero;
        Vector3 c = panel.CalculateConstrainOffset(b.min, b.max);
        if (!horizontal) c.x = 0f;
        if (!vertical) c.y = 0f;
        return c;
    }

    // Moves the content back inside the clip region: at once, or through a SpringPanel.
    public bool RestrictWithinBounds(bool instant)
    {
        Vector3 c = Constraint();
        if (c.sqrMagnitude <= 0.1f) return false;
        if (!instant && dragEffect == DragEffect.MomentumAndSpring)
            SpringPanel.Begin(gameObject, transform.localPosition + c, 8f);
        else
        {
            MoveRelative(c);
            if (Mathf.Abs(c.x) > 0.01f) mMomentum.x = 0f;
            if (Mathf.Abs(c.y) > 0.01f) mMomentum.y = 0f;
        }
        return true;
    }

    // Clip region placement: x 0 = content's left edge at the clip's left .. 1 = right edges aligned;
    // y 0 = top edges aligned .. 1 = bottom edges aligned. Only the movable axes change.
    public void SetDragAmount(float x, float y)
    {
        DisableSpring();
        Bounds b = bounds;
        if (b.size == Vector3.zero) return;
        Vector4 clip = panel.finalClipRegion;
        float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
        float cx = Mathf.Lerp(b.min.x + hx, b.max.x - hx, x);
        float cy = Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);
        MoveRelative(new Vector3(horizontal ? clip.x - cx : 0f, vertical ? clip.y - cy : 0f));
    }

    // Aligns the content with the clip region at contentPivot (read at call time).
    public void ResetPosition()
    {
        Vector2 pv = UIWidget.PivotOffset(contentPivot);
        SetDragAmount(pv.x, 1f - pv.y);
    }

    public void Press(bool pressed)
    {
        if (pressed)
        {
            DisableSpring();
            mMomentum = Vector3.zero;
            mPressed = true;
            mDragStarted = false;
            mCanDrag = shouldMove;
            return;
        }
        mPressed = false;
        if (restrictWithinPanel) RestrictWithinBounds(dragEffect == DragEffect.None);
        if (mDragStarted)
        {
            mDragStarted = false;
            if (onDragFinished != null) onDragFinished();
        }
    }

    // A drag step of delta (UI units, scaled by the UIRoot's pixelSizeAdjustment) while pressed.
    public void Drag(Vector2 delta)
    {
        if (!mPressed || !mCanDrag || !enabled) return;
        if (!mDragStarted)
        {
            mDragStarted = mMoving = true;
            if (onDragStarted != null) onDragStarted();
        }
        UIRoot root = NGUITools.FindInParents<UIRoot>(transform);
        Vector3 offset = delta * (root != null ? root.pixelSizeAdjustment : 1f);
        if (!horizontal) offset.x = 0f;
        if (!vertical) offset.y = 0f;
        if (dragEffect != DragEffect.None)
            mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0.01f * momentumAmount), 0.67f);
        // Pulled past the edge, the content follows the drag at half speed.
        if (restrictWithinPanel && dragEffect == DragEffect.MomentumAndSpring && Constraint().magnitude > 1f)
        {
            offset *= 0.5f;
            mMomentum *= 0.5f;
        }
        MoveRelative(offset);
        if (restrictWithinPanel && dragEffect != DragEffect.MomentumAndSpring) RestrictWithinBounds(true);
    }

    void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }

    // After release the momentum (the distance still to glide) is spent at exp(-9 t).
    void LateUpdate()
    {
        if (mPressed) return;
        if (mMomentum.sqrMagnitude > 0.0001f)
        {
            float keep = (float)System.Math.Exp(-9.0 * Time.deltaTime);
            Vector3 step = mMomentum * (1f - keep);
            mMomentum *= keep;
            MoveRelative(step);
            if (restrictWithinPanel && dragEffect != DragEffect.None && Constraint().sqrMagnitude > 0.1f)
            {
                mMomentum = Vector3.zero;
                RestrictWithinBounds(dragEffect == DragEffect.Momentum);
            }
            if (onMomentumMove != null) onMomentumMove();
            return;
        }
        mMomentum = Vector3.zero;
        SpringPanel spring = GetComponent<SpringPanel>();
        if (mMoving && (spring == null || !spring.enabled))
        {
            mMoving = false;
            if (onStoppedMoving != null) onStoppedMoving();
        }
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    UIScrollView Target()
    {
        if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(transform);
        return enabled && scrollView != null && scrollView.enabled ? scrollView : null;
    }

    void OnPress(bool pressed)
    {
        UIScrollView sv = Target();
        if (sv != null) sv.Press(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        UIScrollView sv = Target();
        if (sv != null) sv.Drag(delta);
    }
}

// Moves a panel's transform (and clipOffset the other way) toward target over frames; onFinished runs
// once on arrival.
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target;
    public float strength = 10f;
    public OnFinished onFinished;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength, OnFinished onFinished = null)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = onFinished;
        sp.enabled = true;
        UIScrollView sv = go.GetComponent<UIScrollView>();
        if (sv != null) sv.currentMomentum = Vector3.zero;
        return sp;
    }

    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - (float)System.Math.Exp(-strength * Time.deltaTime));
        bool arrived = (after - target).sqrMagnitude < 0.01f;
        if (arrived)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
        if (arrived && onFinished != null) onFinished();
    }
}
