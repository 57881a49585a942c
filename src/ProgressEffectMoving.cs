/*
 * Keeps ProgressGo on the border of a rectangle sized from this UISprite, at the point that
 * matches the sprite's current fillAmount, so it tracks the edge of a radial fill. Awake measures
 * the rectangle once. FixedUpdate then repositions the object only while the fill is partial.
 */
using UnityEngine;

public class ProgressEffectMoving : MonoBehaviour
{
    public GameObject ProgressGo;
    UISprite sprite = null;
    float wid = 114;
    float hei = 168;
    float fill = 0;
    public float deltafill;
    public float widthOffset;
    public float heightOffset;

    // Use this for initialization
    void Awake()
    {
        sprite = GetComponent<UISprite>();
        // Overwrites the 114 and 168 defaults, so those defaults only apply if Awake is skipped.
        wid = sprite.width - widthOffset;
        hei = sprite.height - heightOffset;
    }

    void FixedUpdate()
    {
        fill = sprite.fillAmount;
        if (fill > 0 && fill < 1)
        {
            SetPosition(fill);
        }
    }

    void SetPosition(float fill)
    {
        // The angle is (1 - fill + deltafill)·2π, measured from the top. For wid=100, hei=200,
        // fill=0.75 and deltafill=0 it is π/2, so pos = (100, 0), onwidth = (50, 0), and the
        // object lands at the middle of the right edge.
        Vector3 pos = new Vector3(wid * Mathf.Sin((1 - fill + deltafill) * 2 * Mathf.PI), hei * Mathf.Cos((1 - fill + deltafill) * 2 * Mathf.PI), 0);
        Vector3 onwidth = new Vector2(wid / 2, pos.y / pos.x * wid / 2);
        Vector3 onheight = new Vector2(pos.x / pos.y * hei / 2, hei / 2);
        Vector3 goalPos;
        // Uses the side edge when the ray meets it within the half height, otherwise the top or
        // bottom edge. When pos.x is 0, the slope is infinite, which forces the top or bottom
        // branch with x = 0.
        if (Mathf.Abs(onwidth.y) <= hei / 2)
        {
            if (pos.x > 0)
            {
                goalPos = onwidth;
            }
            else
            {
                goalPos = -onwidth;
            }
        }
        else
        {
            if (pos.y > 0)
            {
                goalPos = onheight;
            }
            else
            {
                goalPos = -onheight;
            }
        }
        ProgressGo.transform.localPosition = goalPos;
    }
}
