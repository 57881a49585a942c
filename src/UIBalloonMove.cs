/*
 * Moves the object along a sine wave to the right of initPos over `second` seconds, then stops and
 * calls the optional Lua callback once. It starts playing as soon as Update runs. OnEnable snaps
 * it back to initPos, and PlayUpdate restarts the clock and replaces the callback.
 */
using UnityEngine;
using LuaInterface;

public class UIBalloonMove : MonoBehaviour
{
    public Vector2 initPos = new Vector2(-800, 134);
    public float second = 15;
    public float distance = 1600;
    public int curveCount = 8;
    public float curveHeight = 1;
    private float deltaDistance;
    private float m_time = 0;
    private bool isPlay = true;
    private LuaFunction animOnComplete;


    void OnEnable()
    {
        this.transform.localPosition = initPos;
    }

    void Start()
    {
        // Phase runs from 0 to curveCount·π, so x advances by exactly distance. With the defaults,
        // 1600 / (8π) ≈ 63.7 units per radian, and the vertical amplitude is 1600 / 16 ·
        // curveHeight = 100.
        deltaDistance = distance / (curveCount * Mathf.PI);
    }


    void Update()
    {
        if (isPlay == false)
        {
            return;
        }

        m_time += Time.deltaTime;

        if (m_time < second)
        {
            var phase = Mathf.Lerp(0, curveCount * Mathf.PI, m_time / second);
            float mathfSinValue = Mathf.Sin(phase);

            transform.localPosition = new Vector2(this.initPos.x + phase * deltaDistance, this.initPos.y + mathfSinValue * (distance / (curveCount * 2)) * curveHeight);
        }
        else
        {
            isPlay = false;

            if (animOnComplete != null)
            {
                animOnComplete.Call();
            }
        }
    }


    public void PlayUpdate(LuaFunction func = null)
    {
        if (animOnComplete != null) animOnComplete.Dispose();
        this.animOnComplete = func;
        isPlay = true;
        m_time = 0;
    }

    public void StopUpdate()
    {
        isPlay = false;
    }

    void OnDestroy()
    {
        if (animOnComplete != null)
        {
            animOnComplete.Dispose();
            animOnComplete = null;
        }
    }
}
