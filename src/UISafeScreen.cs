/*
 * Narrows a camera's viewport in landscape, trimming part of the screen's unsafe width from one
 * side, and reapplies it whenever the orientation changes.
 */
using UnityEngine;

/// <summary>
/// 刘海屏幕适配（横屏）
/// </summary>
[RequireComponent(typeof(Camera))]
public class UISafeScreen : MonoBehaviour
{
    private Camera _camera;
    private float _safeRate;
    private ScreenOrientation _orientation;

    private Rect _rect;

    private void Start()
    {
        _camera = GetComponent<Camera>();
        // Only half the unsafe width is removed: a 2400-wide screen with a 2200-wide safe area
        // gives 2300 / 2400 ≈ 0.958.
        float safewidth = (Screen.width / 2f) + (Screen.safeArea.width / 2f);
        _safeRate = safewidth / Screen.width;
        _rect = _camera.rect;
        SetSafeArea();
    }

    private void Update()
    {
        if (Screen.orientation != _orientation)
        {
            SetSafeArea();
        }
    }

    private void SetSafeArea()
    {
        _orientation = Screen.orientation;
        switch (_orientation)
        {
            case ScreenOrientation.LandscapeLeft:
                // LandscapeLeft trims the left edge and LandscapeRight the right; other
                // orientations leave the camera rect as it was.
                _rect.x = 1 - _safeRate;
                _rect.width = _safeRate;
                _camera.rect = _rect;
                break;
            case ScreenOrientation.LandscapeRight:
                _rect.x = 0;
                _rect.width = _safeRate;
                _camera.rect = _rect;
                break;
            default:
                break;
        }
    }
}
