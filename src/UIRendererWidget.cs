/*
 * Lets a plain Renderer be clipped by a clipping parent UIPanel. OnEnable gives this object its
 * own material copy and, under clipping, swaps in a clip shader; before each render,
 * UpdateClipRange writes the panel's clip rectangle and softness into that material.
 */
using UnityEngine;

public class UIRendererWidget : UIWidget
{
    private Renderer uiRenderer;
    private UIPanel mPanel;
    private Material materialCopy;


    public Material rendererMaterial;


    protected override void OnEnable()
    {
        base.OnEnable();

        uiRenderer = GetComponent<Renderer>();

        if (rendererMaterial == null)
            rendererMaterial = uiRenderer.sharedMaterial;

        if (materialCopy != null) Destroy(materialCopy);
        // The copy keeps shader and vector changes off the shared asset; an earlier copy is
        // destroyed first so re-enabling doesn't leak one.
        uiRenderer.sharedMaterial = materialCopy = new Material(rendererMaterial);


        mPanel = GetComponentInParent<UIPanel>();

        if (mPanel != null && mPanel.hasClipping)
        {
            if (this.rendererMaterial.shader.name.EndsWith("Additive"))
                uiRenderer.sharedMaterial.shader = Shader.Find("Hidden/Unlit/Transparent Additive ClipRenderer");
            else
                uiRenderer.sharedMaterial.shader = Shader.Find("Hidden/Unlit/Transparent Colored ClipRenderer");
            UpdateClipRange();
        }
    }

    public void SetRenderQueue(int renderqueue)
    {
        if (uiRenderer != null && rendererMaterial != null)
            uiRenderer.sharedMaterial.renderQueue = renderqueue;
    }

    void OnWillRenderObject()
    {
        if (mPanel == null || !mPanel.hasClipping)       //只有有Clipping的Panel添加限制对象
            return;

        UpdateClipRange();
    }

    void UpdateClipRange()
    {
        // A value of 1000 applies when softness is zero, giving a near-hard edge.
        Vector2 softV = new Vector2(1000.0f, 1000.0f);
        Vector4 finalCR = mPanel.drawCallClipRange;
        Vector4 finalSoft = mPanel.clipSoftness;
        // Example: range (0,0,200,100), scale 0.01, position (1,2) gives (1,2,2,1), so _ClipRange0
        // becomes (-0.5,-2,0.5,1).
        finalCR *= mPanel.transform.lossyScale.x;
        finalSoft *= mPanel.transform.lossyScale.x;
        finalCR.x += mPanel.transform.position.x;
        finalCR.y += mPanel.transform.position.y;

        if (finalSoft.x > 0.0)
            softV.x = finalCR.z / finalSoft.x;
        if (finalSoft.y > 0.0)
            softV.y = finalCR.w / finalSoft.y;

        uiRenderer.sharedMaterial.SetVector("_ClipRange0", new Vector4(-finalCR.x / finalCR.z, -finalCR.y / finalCR.w,1.0f / finalCR.z, 1.0f / finalCR.w));
        uiRenderer.sharedMaterial.SetVector("_ClipArgs0", new Vector2(softV.x, softV.y));
    }

    void OnDestroy()
    {
        RemoveFromPanel();
        // Frees the per-instance copy made in OnEnable.
        if (materialCopy != null) Destroy(materialCopy);
        uiRenderer = null;
    }

}
