using UnityEngine;

/// <summary>
/// Motion settings filled from Lua; MotionArgsLuaBinding names them target, duration, delay, ease.
/// </summary>
public class MotionArgs
{
    public Vector3 Offset { get; set; }
    public float MoveSpeed { get; set; }
    public float Acceleration { get; set; }
    public int RepeatCount { get; set; }
}
