/*
 * Raycaster whose sort priority comes from an explicitly assigned canvas. In both screen-space
 * render modes it reports that canvas's sortingOrder; in world space it uses the inherited
 * priority. The canvas field must be assigned, otherwise reading the priority throws.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CustomGraphicRaycaster : GraphicRaycaster
{
    public Canvas canvas;

    public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
    {
        base.Raycast(eventData, resultAppendList);
    }

    public override int sortOrderPriority
    {
        get
        {
            if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
            {
                return canvas.sortingOrder;
            }
            else if (canvas.renderMode == RenderMode.ScreenSpaceCamera)
            {
                return canvas.sortingOrder;
            }

            return base.sortOrderPriority;
        }
    }
}
