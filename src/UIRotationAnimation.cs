/*
 * Spins a transform around Z from its current angle to a target angle in a chosen direction,
 * adding whole extra turns, with progress shaped by animationCurve over maxDuration. Play computes
 * the start and end angles and sets the Rotating state. Update interpolates until time runs out,
 * then snaps to the target and returns to Idle; calls to Play while rotating are ignored.
 */
using UnityEngine;

/// <summary>
/// UI的旋转特效
/// </summary>
public class UIRotationAnimation : MonoBehaviour
{
    /// <summary>
    /// 旋转方向
    /// </summary>
    public enum RotationDirection
    {
        /// <summary>
        /// 顺时针
        /// </summary>
        Clockwise,
        /// <summary>
        /// 逆时针
        /// </summary>
        Anticlockwise
    }
    protected enum RotationState
    {
        Idle,
        Rotating
    }

    protected RotationState rotationState = RotationState.Idle;
    /// <summary>
    /// 方向
    /// </summary>
    public RotationDirection rotationDirection;
    /// <summary>
    /// 旋转圈数
    /// </summary>
    public int cycleCount = 1;
    /// <summary>
    /// 最大变化时间
    /// </summary>
    public float maxDuration = 4f;
    protected float targetZ;
    protected float startZ;
    protected float nowDuration;
    /// <summary>
    /// 曲线变化
    /// </summary>
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f, 0.0f, 1.0f), new Keyframe(1.0f, 1.0f, 1.0f, 0.0f));
    protected Vector3 nowRotation = Vector3.zero;

    [ContextMenu("Play")]
    public void Play()
    {
        // The Play context menu spins to 36 degrees.
        Play(36);
    }
    /// <summary>
    /// 动画
    /// </summary>
    /// <param name="targetRotationZ">目标角度</param>
    public void Play(float targetRotationZ)
    {
        if (rotationState != RotationState.Idle)
            return;

        nowDuration = 0;

        nowRotation = transform.localEulerAngles;

        //目标角度
        targetZ = targetRotationZ % 360;

        //旋转方向
        //如果顺时针旋转
        if (rotationDirection == RotationDirection.Clockwise)
        {
            // Clockwise decreases Z, so both angles are mapped into -360..0 and the target is made
            // lower than the start: from 90 to 36 becomes -270 to -324, a 54 degree turn; from 30
            // it becomes -330 to -684, since -324 is not below -330.
            targetZ = targetZ <= 0 ? targetZ : targetZ - 360;//计算出目标角度

            nowRotation.z = nowRotation.z <= 0 ? nowRotation.z : nowRotation.z - 360;//规范化原始角度（-360--0）

            startZ = nowRotation.z;//起始角度

            if (targetZ >= startZ)//基于原始角度，计算出目标角度
            {
                targetZ -= 360;
            }

            // Each cycle beyond the first adds a full 360 degree turn.
            targetZ -= (cycleCount - 1) * 360;//加上圈数
        }
        else//逆时针旋转
        {
            // Anticlockwise mirrors this in 0..360, with the target kept above the start.
            targetZ = targetZ >= 0 ? targetZ : 360 + targetZ;//计算出目标角度
            nowRotation.z = nowRotation.z >= 0 ? nowRotation.z : 360 + nowRotation.z;//规范化原始角度（0--360）

            startZ = nowRotation.z;//起始角度

            if (targetZ <= startZ)//基于原始角度，计算出目标角度
            {
                targetZ += 360;
            }

            targetZ += (cycleCount - 1) * 360;//加上圈数
        }
        rotationState = RotationState.Rotating;
    }

    void Update()
    {
        if (rotationState == RotationState.Idle)
            return;

        if (rotationState == RotationState.Rotating)
        {
            nowDuration += Time.deltaTime;

            float curveValue = animationCurve.Evaluate(nowDuration / maxDuration);//根据时间比利用曲线计算百分比
            nowRotation.z = Mathf.Lerp(startZ, targetZ, curveValue);

            transform.localEulerAngles = nowRotation;

            // The final frame's curve value may not reach 1, so the exact target is applied.
            if (maxDuration - nowDuration <= 0)
            {
                rotationState = RotationState.Idle;

                nowRotation.z = targetZ;
                transform.localEulerAngles = nowRotation;
            }
        }
    }
}
