// Stand-in for NGUI (UIInput, UIProgressBar, UISlider): values with NGUI's clamping and stepping, and
// their EventDelegate lists; a drag moves a slider; nothing is drawn and no keyboard is shown.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    // The int values reach Lua.
    public enum InputType { Standard, AutoCorrect, Password }

    // The label that shows the value (found on this object or below when not set).
    public UILabel label;
    public InputType inputType = InputType.Standard;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string mValue = "", mDefaultText = "";
    bool mSelected;

    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? "";
            if (mValue == value) return;
            mValue = value;
            UpdateLabel();
            EventDelegate.Execute(onChange);
        }
    }

    // Shown while the value is empty.
    public string defaultText { get { return mDefaultText; } set { mDefaultText = value ?? ""; UpdateLabel(); } }

    // Shows the value in the label: the default text when empty, '*' per character for Password.
    public void UpdateLabel()
    {
        if (label == null)
        {
            UILabel[] found = GetComponentsInChildren<UILabel>();
            if (found.Length > 0) label = found[0];
        }
        if (label == null) return;
        label.text = mValue.Length == 0 ? mDefaultText : inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
    }

    public void Submit() { EventDelegate.Execute(onSubmit); }

    void OnSelect(bool selected) { mSelected = selected; }

    // Return submits while the input is selected (it was the last object clicked or dragged).
    void Update()
    {
        if (mSelected && Input.GetKeyDown(KeyCode.Return)) Submit();
    }
}

public class UIProgressBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    // Above 1, the value snaps to this many evenly spaced steps.
    public int numberOfSteps;

    float mValue;

    // Clamped to 0..1 (and stepped); onChange runs when the stored value changes.
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Limit(value);
            if (v == mValue) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }

    protected virtual float Limit(float v)
    {
        v = Mathf.Clamp01(v);
        if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
        return v;
    }
}

public class UISlider : UIProgressBar
{
    // Highest value the slider can take.
    public float maxValue = 1f;

    protected override float Limit(float v) { return Mathf.Min(base.Limit(v), maxValue); }

    // A drag (UICamera.Drag) moves the thumb from where it started by delta.x over the width of the
    // slider's widget; the value follows the thumb.
    float mThumb;
    void OnDragStart() { mThumb = value; }
    void OnDrag(Vector2 delta)
    {
        UIWidget w = GetComponent<UIWidget>();
        mThumb += delta.x / (w != null ? w.width : 100);
        value = mThumb;
    }
}
