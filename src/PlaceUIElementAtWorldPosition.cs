/*
 * Places a UI element over the screen point of a world transform, once through SetPositionOnAnchor
 * or again through the inspector button.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[RequireComponent(typeof(RectTransform))]
public class PlaceUIElementAtWorldPosition : MonoBehaviour
{
    RectTransform _rectTransform;
    RectTransform _canvas;
    Vector2 uiOffset;

    public Transform WorldElement;

    bool _isInitialized = false;

    public void SetPositionOnAnchor()
    {
        if(_isInitialized)
        {
            return;
        }

        _isInitialized = true;
        RefreshPositionOnAnchor();
    }

    [Button]
    void RefreshPositionOnAnchor()
    {
        if(_rectTransform == null)
        {
            _rectTransform = GetComponent<RectTransform>();
        }

        if(_canvas == null)
        {
            _canvas = GetComponentInParent<Canvas>().transform as RectTransform;
        }

        Vector2 objScreenPos = Camera.main.WorldToViewportPoint(WorldElement.position);
        objScreenPos.x *= _canvas.sizeDelta.x;
        objScreenPos.y *= _canvas.sizeDelta.y;
        // The 0..1 viewport point is scaled to canvas size and then shifted to the canvas pivot. A
        // 1920x1080 canvas with pivot 0.5 and viewport point (0.75, 0.5) gives (1440, 540), then
        // (480, 0), which is a canvas-local position.
        objScreenPos.x -= _canvas.sizeDelta.x * _canvas.pivot.x;
        objScreenPos.y -= _canvas.sizeDelta.y * _canvas.pivot.y;

        _rectTransform.localPosition = objScreenPos;
    }
}
