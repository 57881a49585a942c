/*
 * Drag component that reports drag start and end through a single callback, which fires only when
 * the state actually changes. Create attaches or reuses the component on a GameObject and resets
 * its state; Destroy clears the callback and turns off the collider, optionally removing the
 * component at once.
 */
using DG.Tweening;
using UnityEngine;

class UIDragPoker : UIBaseDrag
{

    public delegate void OnDragState(bool state);
    private OnDragState _callback;
    private bool _dragState;

    public static void Create(GameObject go, OnDragState callback)
    {
        var drag = go.GetComponent<UIDragPoker>();
        if(drag == null)
        {
            drag = go.AddComponent<UIDragPoker>();
        }
        drag._callback = callback;
        drag._dragState = false;
    }

    protected void UpdateState(bool state)
    {
        if (_dragState != state)
        {
            _dragState = state;
            if (_callback != null)
            {
                _callback(_dragState);
            }
        }
    }

    protected override void OnDragStart()
    {
        base.OnDragStart();
        UpdateState(true);
    }
    
    protected override void OnDrag(Vector2 delta)
    {
        base.OnDrag(delta);
    }

    protected override void OnDragEnd()
    {
        base.OnDragEnd();
        UpdateState(false);
    }

    public void Destroy(bool destroy)
    {
        _callback = null;
        // With the collider off, isEnable reports false, so any further drag event turns into a
        // drag end.
        mCollider.enabled = false;
        if (destroy)
        {
            DestroyImmediate(this);
        }
    }
}
