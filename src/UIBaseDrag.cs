/*
 * Base draggable UI element: each drag event moves the transform by the screen delta scaled
 * through the UI root, while the click and drag hooks are left empty for subclasses to override.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
class UIBaseDrag : MonoBehaviour {

	public UIRoot mRoot;
	public BoxCollider mCollider;

	public bool isEnable
    {
        get { return mCollider.enabled && enabled; }
        set { 
            mCollider.enabled = value; 
            enabled = value;
        }
    }

    protected virtual void Start()
    {
        mRoot = NGUITools.FindInParents<UIRoot>(transform.parent);
        mCollider = GetComponent<BoxCollider>();
    }

    protected virtual void OnClick()
	{
        
    }

    protected virtual void OnDragStart()
    {
        
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (isEnable)
        {
            transform.localPosition += (Vector3)(delta * mRoot.pixelSizeAdjustment);
        }
        else
        {
            // A drag that arrives while the element is disabled becomes a drag end, so subclasses
            // still get their end hook.
            OnDragEnd();
        }
    }
    
    protected virtual void OnDragEnd()
    {
        
    }
    
}
