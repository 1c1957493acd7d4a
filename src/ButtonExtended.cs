/*
 * A selectable whose Pressed event fires on a valid pointer release.
 */
using Assets.Code.Manager;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonExtended : SelectableExtended
{
    public UnityEvent Pressed;

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        // Fires only when the release is over this object and does not end a drag, so sliding off
        // or dragging cancels the press.
        if (IsInteractable() && Pressed != null && eventData.hovered.Contains(gameObject) && !eventData.dragging)
        {
            Pressed.Invoke();
        }
    }
}
