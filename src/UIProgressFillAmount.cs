/*
 * Tweens a UIProgressBar's value from fromValue to toValue over a set time and calls an optional
 * Lua function when it arrives. Play enables the component and sets the range; Update interpolates
 * each frame and, once time runs out or the values match, snaps to toValue and disables itself.
 */
using UnityEngine;

[RequireComponent(typeof(UIProgressBar))]
public class UIProgressFillAmount : MonoBehaviour
{
    public bool isAlwaysForward = false;//是否保证UIProgressBar始终光正向渐变，对于顺时针的Radial类型的UIProgressBar需要开启（否则超过一圈的时候有时候会出现反向渐变）

    private float elapsed = 1;
    private float maxDuration;
    private float toValue;      //此瞬间进度条的数值
    private float fromValue;    //上个瞬间进度条的数值
    private UIProgressBar progress;
    private LuaInterface.LuaFunction func;


    void Awake()
    {
        progress = GetComponent<UIProgressBar>();
        // Update runs only between Play and the end of the tween.
        enabled = false;
    }

    /// <summary>
    /// 增加进度条显示过渡时间
    /// </summary>
    public void Play(float time,float toValue,bool isBegin)
    {
        enabled = true;
        elapsed = 0;
        maxDuration = time;
        //判定是否需要从0开始
        if (isBegin)
        {
            // Without isBegin the animation starts from the last value reached: the bar's value
            // while one is running, else fromValue, which the final frame and Stop store.
            fromValue = 0;
        }
        else if (fromValue != this.toValue) fromValue = progress.value;
        this.toValue = Mathf.Clamp(toValue,0,1);//纠正值得范围0--1
    }

    public void SetLuaFunc(LuaInterface.LuaFunction func)
    {
        this.func = func;
    }

    public void Stop()
    {
        // Zeroes the tween; if the component is still enabled, the next Update takes the finishing
        // branch, sets the bar to 0 and disables it, with no callback because func is cleared.
        fromValue = 0;
        toValue = 0;
        maxDuration = 0;
        elapsed = 0;
        if (func != null) func.Dispose();
        func = null;
    }

    /// <summary>
    /// 获得FillAmount的值
    /// </summary>
    public float GetFillAmount()
    {
        return progress.value;
    }

    void Update()
    {
        
        elapsed += Time.deltaTime;
        // With isAlwaysForward, going from 0.9 to 0.3 covers 0.4 forward; halfway gives 0.9 + 0.2
        // = 1.1, wrapped to 0.1.
        if (elapsed < maxDuration && fromValue != toValue)
        {
            //如果向前转并且目标值小于初始值的时候（如：从0.9转到0.3）
            if (isAlwaysForward && toValue < fromValue)
            {
                //首先算出来（此瞬间的进度条的数值=（1-初始值+目标值）*时间比）=（1 - fromValue + toValue）
               //符合最后自然向前转
                progress.value = ((1 - fromValue + toValue) * (elapsed / maxDuration) + fromValue) % 1;
            }
            else//正常情况
            {  //首先算出来（此瞬间的进度条的数值=（目标值-初始值）*时间比）
                progress.value = (toValue - fromValue) * (elapsed / maxDuration) + fromValue;
            }
        }
        else
        {
            fromValue = toValue;
            progress.value = fromValue;
            elapsed = 0;

            // func is kept, so it is called again at the end of each later tween.
            if (func != null) func.Call();
            enabled = false;
        }
        
    }

    void OnDestroy()
    {
        // 释放Lua函数引用，防止内存泄漏,不要放在OnDisable方法中，会导致进度条在切换界面之后，Invoke丢失报错
        if (func != null)
        {
            func.Dispose();
            func = null;
        }
    }
   
}
