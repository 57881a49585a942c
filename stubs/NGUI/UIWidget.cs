// Stand-in for NGUI (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UIAtlas, UIDrawCall,
// AnimatedAlpha): a stand-in that draws nothing; sizes, pivots, corners, colours and sprite data are kept
// and computed from the transform so the project's components read real numbers.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    // Called after the object was moved under another parent: the rect finds its panel again.
    public virtual void ParentHasChanged() { }
}

public class UIWidget : UIRect
{
    // The int values reach Lua: TopLeft 0, Top 1, TopRight 2, Left 3, Center 4, Right 5, BottomLeft 6, Bottom 7, BottomRight 8.
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public delegate void OnDimensionsChanged();
    public delegate void OnPostFillCallback(UIWidget widget, int bufferOffset, List<Vector3> verts, List<Vector2> uvs, List<Color> cols);
    public delegate bool HitCheck(Vector3 worldPos);

    // Called with the widget's material each frame (LateUpdate), where NGUI's draw call renders it.
    public UIDrawCall.OnRenderCallback onRender;

    protected int mWidth = 100, mHeight = 100, mDepth;
    protected Color mColor = Color.white;
    protected Material mMaterial;
    UIPanel mPanel;

    public Pivot pivot { get; set; } = Pivot.Center;
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); MarkAsChanged(); } }
    public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); MarkAsChanged(); } }
    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    // (0,0) bottom-left .. (1,1) top-right, from the pivot.
    public Vector2 pivotOffset { get { return PivotOffset(pivot); } }
    internal static Vector2 PivotOffset(Pivot p) { return new Vector2((int)p % 3 * 0.5f, 1f - (int)p / 3 * 0.5f); }

    // Bottom-left, top-left, top-right, bottom-right, in the widget's local space.
    public Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < 4; i++) c[i] = transform.TransformPoint(c[i]);
            return c;
        }
    }

    public UIPanel panel { get { if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(transform); return mPanel; } }

    public virtual Material material { get { return mMaterial; } set { mMaterial = value; } }
    public virtual Texture mainTexture { get { Material m = material; return m != null ? m.mainTexture : null; } set { } }

    protected virtual void MarkAsChanged() { }
    public virtual void MakePixelPerfect() { }
    public override void ParentHasChanged() { mPanel = null; }
    public void RemoveFromPanel() { mPanel = null; }

    protected virtual void OnEnable() { mPanel = null; }

    void LateUpdate()
    {
        if (onRender != null && material != null) onRender(material);
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    float mFill = 1f;
    public Flip flip { get; set; }
    public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

[System.Serializable]
public class UISpriteData
{
    public string name;
    public int x, y, width, height;
}

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial;
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        return string.IsNullOrEmpty(name) ? null : spriteList.Find(s => s.name == name);
    }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas { get; set; }
    public string spriteName { get; set; }
    // Per-corner vertex offsets (bottom-left, top-left, top-right, bottom-right).
    public Vector2[] vertsOffset = new Vector2[4];

    public void SetVertexOffset(int index, Vector2 offset) { vertsOffset[index] = offset; }

    public UISpriteData GetAtlasSprite() { return atlas != null ? atlas.GetSprite(spriteName) : null; }

    public override Material material
    {
        get { return mMaterial != null ? mMaterial : atlas != null ? atlas.spriteMaterial : null; }
        set { mMaterial = value; }
    }

    public override Texture mainTexture
    {
        get
        {
            Material m = atlas != null && atlas.spriteMaterial != null ? atlas.spriteMaterial : mMaterial;
            return m != null ? m.mainTexture : null;
        }
    }

    // The widget takes the size of its sprite in the atlas.
    public override void MakePixelPerfect()
    {
        UISpriteData sp = GetAtlasSprite();
        if (sp != null) { width = sp.width; height = sp.height; }
    }
}

public class UITexture : UIBasicSprite
{
    Texture mTexture;
    public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    public override Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

    // The widget takes the size of its texture.
    public override void MakePixelPerfect()
    {
        if (mTexture != null) { width = mTexture.width; height = mTexture.height; }
    }
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, TextureMask, SoftClip }
    public delegate void OnRenderCallback(Material mat);
}

// Applies its alpha to the UIWidget and the UIPanel on the same object each frame.
public class AnimatedAlpha : MonoBehaviour
{
    public float alpha = 1f;

    void LateUpdate()
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.alpha = alpha;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.alpha = alpha;
    }
}
