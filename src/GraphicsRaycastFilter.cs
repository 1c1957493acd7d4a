/*
 * Lets UI raycasts hit this graphic only at points outside every active rect listed in
 * RectTransformsValid.
 */
using UnityEngine;
using System.Collections.Generic;

public class GraphicsRaycastFilter : MonoBehaviour, ICanvasRaycastFilter
{
    public List<RectTransform> RectTransformsValid;

    void OnEnable()
    {

    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // While the component is disabled, every point passes.
        if (!enabled)
            return true;

        var isValid = false;
        foreach (var currrent in RectTransformsValid)
        {
            if (currrent.gameObject.activeSelf)
                isValid |= RectTransformUtility.RectangleContainsScreenPoint(currrent, sp, eventCamera);
        }

        return !isValid;
    }
}
