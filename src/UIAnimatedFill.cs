/*
 * Copies fillAmount onto the required UIBasicSprite in every LateUpdate, in edit mode too, so
 * animating or editing this field drives the sprite's fill.
 */
using UnityEngine;

[RequireComponent(typeof(UIBasicSprite))]
[ExecuteInEditMode]
public class UIAnimatedFill : MonoBehaviour
{
    private UIBasicSprite mBasicSprite;

    [Range(0, 1)]
    public float fillAmount = 1;

    void OnEnable()
    {
        mBasicSprite = GetComponent<UIBasicSprite>();
        LateUpdate();
    }

    void LateUpdate()
    {
        mBasicSprite.fillAmount = fillAmount;
    }

}
