/*
 * Turns a pointer press on the background into a physics raycast from the main camera. It forwards
 * the press only to a CardUI on the nearest hit collider. If the nearest hit is not a card,
 * nothing is forwarded, even when a card lies behind it.
 */
using Assets.Code.Model.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class InteractableBackground : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        Ray ray = Camera.main.ScreenPointToRay(eventData.pointerCurrentRaycast.screenPosition);
        LayerMask layerMask = LayerMask.GetMask("Default");
        // Only Default-layer colliders within 1000 units are hit, and trigger colliders are
        // included.
        RaycastHit[] hitinfos = Physics.RaycastAll(ray.origin, ray.direction, 1000, layerMask, QueryTriggerInteraction.Collide);
        // RaycastAll returns hits in no particular order, so they are sorted by distance before
        // the first one is taken.
        System.Array.Sort(hitinfos, (hit1, hit2) => hit1.distance.CompareTo(hit2.distance));
        if(hitinfos.Length > 0)
        {
            CardUI cardUI = hitinfos[0].collider.GetComponent<CardUI>();
            if(cardUI != null)
            {
                cardUI.OnPointerDown(eventData);
            }
        }
    }

}
