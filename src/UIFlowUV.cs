/*
 * Animates a moving light stripe across an NGUI UISprite or UITexture by driving shader properties
 * on a per-object copy of flowUVMaterial. Awake binds the copy to the sprite, or failing that to
 * the texture, sets its static parameters and hooks UpdateMaterial to the widget's onRender. Play
 * records a start time and the sweep range. On each render, UpdateMaterial evaluates
 * animationCurve to set _FlowUVOffset until uvDuration passes, then switches the effect off,
 * raises flowUVCallback and, when looping, schedules Play after playInteval.
 */
using UnityEngine;
using System;



[ExecuteInEditMode]
public class UIFlowUV : MonoBehaviour {

    /// <summary>
    /// 流动光纹的材质
    /// </summary>
    public Material flowUVMaterial;
    /// <summary>
    /// 流动光纹的纹理
    /// </summary>
    public Texture flowUVTexture;
    /// <summary>
    /// 光纹结束回调
    /// </summary>
    public FlowUVCallback flowUVCallback;

    /// <summary>
    /// 流动光纹的参数
    /// </summary>
    public float flowUVProportion = 0.5f;//(0 , 1)
    public float playInteval = 3f;//每次光纹的间隔时间
    [Range(-89.0f, 89.0f)]
    public float angle = 20.0f;//角度 (-89,89)
    public float uvPower = 1.0f;//光纹的强度 0->2
    public Color uvColor = new Color(1, 1, 1, 1);//光纹的颜色
    public bool isLoop = true;//是否循环播放
    public bool isAdditive = true;
    public float uvDuration = 1.5f;//每次光纹的播放时间

    //曲线变化
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f, 0.0f, 1.0f), new Keyframe(1.0f, 1.0f, 1.0f, 0.0f));

    private float uvOffset = 0f;//光纹偏移大小
    private float uvStart = 0f;
    private float uvEnd = 1.0f;
    /// <summary>
    /// -1 marks that no sweep is running; Play sets it to the start time.
    /// </summary>
    private float nowTime = -1;
    private bool isStopped;

    private string spriteName = string.Empty;

    private UISprite uiSprite;
    private UITexture uiTexture;
    private Material newFlowUVMaterial;

    void Awake()
    {
        // The copy keeps each object's parameters from changing the shared material asset.
        newFlowUVMaterial = new Material(flowUVMaterial);

        uiSprite =gameObject.GetComponent<UISprite>();
        // A UISprite takes precedence; its atlas rectangle is needed so the shader can map the
        // sprite's sub-area.
        if(uiSprite != null){
            newFlowUVMaterial.mainTexture = uiSprite.mainTexture;
            newFlowUVMaterial.SetTexture("_FlowUVTex", flowUVTexture);
            uiSprite.material = newFlowUVMaterial;
            uiSprite.onRender += this.UpdateMaterial;
            spriteName = uiSprite.spriteName;
            SetSpriteMaterialData();
            return;
        }
        uiTexture = gameObject.GetComponent<UITexture>();
        if(uiTexture != null){
            newFlowUVMaterial.mainTexture = uiTexture.mainTexture;
            newFlowUVMaterial.SetTexture("_FlowUVTex", flowUVTexture);
            uiTexture.onRender += UpdateMaterial;
            uiTexture.material = newFlowUVMaterial;
            // A UITexture covers its whole texture, so rates of 1 and offsets of 0 are used.
            uiTexture.material.SetFloat("_WidthRate", 1);
            uiTexture.material.SetFloat("_HeightRate", 1);
            uiTexture.material.SetFloat("_XOffset", 0);
            uiTexture.material.SetFloat("_YOffset", 0);
            uiTexture.material.SetFloat("_FlowUVProportion", flowUVProportion);
            uiTexture.material.SetColor("_FlowUVColor", uvColor);
            uiTexture.material.SetFloat("_FlowUVPower", uvPower);
            uiTexture.material.SetFloat("_IsAdditive", isAdditive ? 1 : 0);
            uiTexture.material.SetFloat("_Angle", angle);
            uiTexture.material.SetFloat("_IsOpenFlowUV", 0);
        }
    }

    /// <summary>
    /// 设置material的数据
    /// </summary>
    private void SetSpriteMaterialData(){
        // The sprite's rectangle is expressed as fractions of the atlas texture size.
        float widthRate = uiSprite.GetAtlasSprite().width * 1f / uiSprite.atlas.spriteMaterial.mainTexture.width;
        float heightRate = uiSprite.GetAtlasSprite().height * 1f / uiSprite.atlas.spriteMaterial.mainTexture.height;
        float xOffset = uiSprite.GetAtlasSprite().x * 1f / uiSprite.atlas.spriteMaterial.mainTexture.width;
        // Atlas sprite y counts from the top while UV counts from the bottom, so it is flipped: in
        // a 1024-high atlas, a sprite at y 100 with height 50 gets (1024 - 150) / 1024 ≈ 0.854.
        float yOffset = (uiSprite.atlas.spriteMaterial.mainTexture.height - (uiSprite.GetAtlasSprite().y + uiSprite.GetAtlasSprite().height)) * 1f / uiSprite.atlas.spriteMaterial.mainTexture.height;

        uiSprite.material.SetFloat("_WidthRate", widthRate);
        uiSprite.material.SetFloat("_HeightRate", heightRate);
        uiSprite.material.SetFloat("_XOffset", xOffset);

        uiSprite.material.SetFloat("_YOffset", yOffset);
        uiSprite.material.SetFloat("_FlowUVProportion", flowUVProportion);
        uiSprite.material.SetColor("_FlowUVColor", uvColor);
        uiSprite.material.SetFloat("_FlowUVPower", uvPower);
        uiSprite.material.SetFloat("_IsAdditive", isAdditive ? 1 : 0);
        uiSprite.material.SetFloat("_Angle", angle);
        uiSprite.material.SetFloat("_IsOpenFlowUV", 0);

        // Detaching from the panel makes the widget get rebuilt with the changed material.
        uiSprite.RemoveFromPanel();
    }

    void OnEnable()
    {
        // Each enable restarts the sweep from the beginning.
        Play();
    }

    /// <summary>
    /// 更新UIPanel的Material数据，当物体依附的panel接受到该消息的时候，就会触发
    /// </summary>
    void UpdateMaterial(Material mat)
    {
        // There is nothing to animate until Play has set nowTime.
        if (nowTime == -1 || uvDuration< 0)
            return;

        // A sprite swap changes the atlas rectangle, so it is recomputed and this frame is
        // skipped.
        if(uiSprite != null&& uiSprite.spriteName != spriteName){
            spriteName = uiSprite.spriteName;
            SetSpriteMaterialData();
            return;
        }

        float deltaTime = (Time.time - nowTime);
        // With no interval and looping on, the sweep repeats forever. The modulo restarts the
        // curve every uvDuration. After Stop only the end branch runs.
        if (!isStopped && (deltaTime < uvDuration || (playInteval <= 0 && isLoop)))//上次光纹播放未结束，则继续更改UV
        {
            // For example, uvDuration 1.5 with 2.25 s elapsed evaluates the curve at 0.5.
            float curveValue = animationCurve.Evaluate((deltaTime / uvDuration) % 1);
            uvOffset = uvStart + curveValue * (uvEnd - uvStart);

            mat.SetFloat("_FlowUVOffset", uvOffset);//uv光纹的偏移
            mat.SetFloat("_IsOpenFlowUV", 1);//开启UV光纹，比如某些不需要转动光的物体即可禁止
        }
        else
        {
            mat.SetFloat("_IsOpenFlowUV", 0);//关闭UV光纹
            // Resetting nowTime makes later renders return early until Play runs again.
            nowTime = -1;//结束标志
            if (flowUVCallback != null) {
              flowUVCallback();
            }
            if (isLoop && !isStopped)
            {
                Invoke("Play", playInteval);//间隔一定时间开始执行
            }
        }
    }

    /// <summary>
    /// 开始播放
    /// </summary>
    public void Play()
    {
        if (angle >= 0)//流光光线的起始位置
        {
            // The start is pushed back by the stripe width plus tan(angle) so a tilted stripe
            // begins fully outside: angle 20 and proportion 0.5 give about -0.864 to 1. A negative
            // angle extends the end instead, with -20 giving -0.5 to about 1.364.
            uvStart = -flowUVProportion - Mathf.Tan(Mathf.Deg2Rad * angle);
            uvEnd = 1 + 0;
        }
        else
        {
            uvStart = -flowUVProportion - 0;
            uvEnd = 1 - Mathf.Tan(Mathf.Deg2Rad * angle);
        }
        nowTime = Time.time;
        isStopped = false;

        // Drops a Play scheduled by a previous loop so a manual call does not cause a second
        // restart.
        CancelInvoke("Play");
    }

    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
        // The next render takes the end branch once, which ends the sweep and fires the callback;
        // no Play is scheduled until Play is called again.
        nowTime = 0;
        isStopped = true;
        CancelInvoke("Play");
    }

    void OnDestroy()
    {
        if (uiSprite != null)
        {
            uiSprite.onRender -= this.UpdateMaterial;
        }
        if (uiTexture != null)
        {
            uiTexture.onRender -= UpdateMaterial;
        }
        // The copied material belongs to this object and is destroyed with it.
        Destroy(newFlowUVMaterial);
    }

    public delegate void FlowUVCallback();
}
