// Stand-in for NGUI (UIPanel): draws nothing. The clip region lives in the panel's local space:
// finalClipRegion is baseClipRegion (centre x,y, size z,w) shifted by clipOffset; a scroll moves the
// panel's transform one way and clipOffset the other, so the clip stays still in the world.
using UnityEngine;

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    // Called on every change of clipOffset or baseClipRegion.
    public OnClippingMoved onClipMove;

    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Texture2D clipTexture { get; set; }
    public Vector2 clipSoftness { get; set; } = new Vector2(4f, 4f);
    public int depth { get; set; }

    float mAlpha = 1f;
    Vector2 mClipOffset;
    Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public bool hasClipping { get { return clipping == UIDrawCall.Clipping.SoftClip || clipping == UIDrawCall.Clipping.TextureMask; } }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (Mathf.Abs(mClipOffset.x - value.x) < 0.001f && Mathf.Abs(mClipOffset.y - value.y) < 0.001f) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; if (onClipMove != null) onClipMove(this); }
    }

    public Vector4 finalClipRegion
    {
        get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
    }

    // Clip centre and half size, in the panel's local space (what clipping shaders take).
    public Vector4 drawCallClipRange
    {
        get { Vector4 r = finalClipRegion; return new Vector4(r.x, r.y, r.z * 0.5f, r.w * 0.5f); }
    }

    public Vector2 GetViewSize() { return new Vector2(mClipRange.z, mClipRange.w); }

    // Bottom-left, top-left, top-right, bottom-right of the clip region, in world space.
    public Vector3[] worldCorners
    {
        get
        {
            Vector4 r = finalClipRegion;
            float x0 = r.x - r.z * 0.5f, y0 = r.y - r.w * 0.5f, x1 = x0 + r.z, y1 = y0 + r.w;
            Transform t = transform;
            return new[] { t.TransformPoint(new Vector3(x0, y0)), t.TransformPoint(new Vector3(x0, y1)),
                t.TransformPoint(new Vector3(x1, y1)), t.TransformPoint(new Vector3(x1, y0)) };
        }
    }

    // The move that brings the rectangle [min, max] (panel space) inside the clip region (less the
    // softness when soft-clipped); a rectangle larger than the region is moved until it covers it.
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 r = finalClipRegion;
        Vector2 soft = clipping == UIDrawCall.Clipping.SoftClip ? clipSoftness : Vector2.zero;
        float hx = r.z * 0.5f - soft.x, hy = r.w * 0.5f - soft.y;
        return new Vector3(Constrain(min.x, max.x, r.x - hx, r.x + hx), Constrain(min.y, max.y, r.y - hy, r.y + hy), 0f);
    }

    static float Constrain(float min, float max, float areaMin, float areaMax)
    {
        if (max - min > areaMax - areaMin)
        {
            if (min > areaMin) return areaMin - min;
            if (max < areaMax) return areaMax - max;
            return 0f;
        }
        if (min < areaMin) return areaMin - min;
        if (max > areaMax) return areaMax - max;
        return 0f;
    }
}
