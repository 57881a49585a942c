// Stand-in for NGUI (UICamera, UIEventListener, UIButton, UIRoot): no raycasts. The host delivers input
// to an object with UICamera.Click and UICamera.Drag, which send NGUI's event messages to its scripts.
// An object receives events when its layer is in the eventReceiverMask of the nearest UICamera above
// it, or, outside any UICamera's hierarchy, of some enabled UICamera (or when no UICamera is enabled).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    // Called with the clicked object on every click.
    public static VoidDelegate onClick;
    // World position of the last event: the centre of the object the host clicked or dragged.
    public static Vector3 lastWorldPosition;
    static GameObject selectedObject;

    static readonly List<UICamera> list = new List<UICamera>();

    public LayerMask eventReceiverMask = -1;

    static UICamera()
    {
        Host.OnReset += () => { onClick = null; lastWorldPosition = Vector3.zero; selectedObject = null; list.Clear(); };
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    static bool Receives(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        int bit = 1 << go.layer;
        UICamera cam = NGUITools.FindInParents<UICamera>(go.transform);
        if (cam != null) return cam.enabled && (cam.eventReceiverMask.value & bit) != 0;
        return list.Count == 0 || list.Exists(c => (c.eventReceiverMask.value & bit) != 0);
    }

    static void Notify(GameObject go, string message, object arg = null)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(message, arg);
    }

    static void Press(GameObject go)
    {
        lastWorldPosition = go.transform.position;
        if (selectedObject != go)
        {
            GameObject old = selectedObject;
            selectedObject = go;
            Notify(old, "OnSelect", false);
            Notify(go, "OnSelect", true);
        }
        Notify(go, "OnPress", true);
    }

    // Press and release on go, then OnClick and the onClick delegates (UICamera.onClick first).
    public static void Click(GameObject go)
    {
        if (!Receives(go)) return;
        Press(go);
        Notify(go, "OnPress", false);
        if (onClick != null) onClick(go);
        Notify(go, "OnClick");
    }

    // Press on go, OnDragStart, OnDragOver(go), OnDrag(delta / steps) steps times, OnDragEnd, release.
    // No click follows a drag.
    public static void Drag(GameObject go, Vector2 delta, int steps = 5)
    {
        if (!Receives(go)) return;
        Press(go);
        Notify(go, "OnDragStart");
        Notify(go, "OnDragOver", go);
        for (int i = 0; i < steps; i++) Notify(go, "OnDrag", delta / steps);
        Notify(go, "OnDragEnd");
        Notify(go, "OnPress", false);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public BoolDelegate onPress, onSelect;
    public VectorDelegate onDrag;
    public VoidDelegate onDragOver;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener l = go.GetComponent<UIEventListener>();
        return l != null ? l : go.AddComponent<UIEventListener>();
    }

    void OnPress(bool pressed) { if (onPress != null) onPress(gameObject, pressed); }
    void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
    void OnDragOver(GameObject dragged) { if (onDragOver != null) onDragOver(gameObject); }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}

public class UIRoot : MonoBehaviour
{
    // Height of the virtual screen the UI is laid out for.
    public int manualHeight = 720;

    // Screen pixels to UI units.
    public float pixelSizeAdjustment { get { return Screen.height > 0 ? (float)manualHeight / Screen.height : 1f; } }
}
