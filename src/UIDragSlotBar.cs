/*
 * Pull-down bar that tracks a vertical drag without moving itself and shows sprite frames bar_01
 * to bar_11 according to how far the pointer has been pulled down. On release, the callback learns
 * whether the pull reached frame 10, and a coroutine steps the frame back down to bar_01.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
class UIDragSlotBar : UIBaseDrag
{
    private Vector3 startPos, nowPos;
    private bool isDragging;

    private UISprite sprite;
    private int spriteIndex = 1;

    private const float perOffset = 12f;
    private const int maxFrame = 11;

    public delegate void OnDragToStart(bool isStart);
    private OnDragToStart _callback;

    public static void Create(GameObject go, OnDragToStart callback)
    {
        var drag = go.GetComponent<UIDragSlotBar>();
        if (drag == null)
        {
            drag = go.AddComponent<UIDragSlotBar>();
        }

        drag.sprite = go.GetComponent<UISprite>();
        drag._callback = callback;
    }

    protected override void OnDragStart()
    {
        isDragging = true;
        startPos = transform.localPosition;
        nowPos = startPos;
    }

    protected override void OnDrag(Vector2 delta)
    {
        if (isEnable)
        {
            nowPos += (Vector3)(delta * mRoot.pixelSizeAdjustment);

            // Only downward pulls change the frame: one frame per 12 units, rounded up and capped
            // at 11; e.g. a 30-unit pull gives ceil(2.5) = 3 and shows bar_03, while 125 units
            // gives 11.
            float offset = startPos.y - nowPos.y;
            if (offset > 0)
            {
                spriteIndex = (int)Mathf.Ceil(offset / perOffset);
                spriteIndex = spriteIndex > maxFrame ? maxFrame : spriteIndex;
                sprite.spriteName = "bar_" + spriteIndex.ToString("D2");
            }
        }
        else
        {
            OnDragEnd();
        }
    }

    protected override void OnDragEnd()
    {
        // isDragging stops a second end event, such as the one raised when a disabled bar receives
        // a drag, from firing the callback twice.
        if (!isDragging)
        {
            return;
        }
        isDragging = false;

        // spriteIndex keeps its last value from the drag, so only a pull of more than 108 units
        // (frame 10 or above) reports true.
        if (spriteIndex >= 10)
        {
            _callback(true);
        }
        else
        {
            _callback(false);
        }

        StartCoroutine(PlayUISpriteAnim());
    }

    IEnumerator PlayUISpriteAnim()
    {
        while (spriteIndex > 1)
        {
            yield return new WaitForSeconds(0.02f);
            spriteIndex--;
            sprite.spriteName = "bar_" + spriteIndex.ToString("D2");
        }
    }

    void Destroy(bool destroy)
    {
        _callback = null;
        if (destroy)
        {
            DestroyImmediate(this);
        }
    }
}
