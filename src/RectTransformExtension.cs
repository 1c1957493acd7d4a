/*
 * Counts the children that come before child in sibling order and are activeSelf; the child itself
 * is not counted.
 */
using UnityEngine;

public static class RectTransformExtension
{
    public static int CountActiveChildrenBefore(this RectTransform rectTransform, Transform child)
    {
        int countActiveChildrenBefore = 0;
        for (int i = 0; i < rectTransform.childCount; ++i)
        {
               Transform curChild = rectTransform.GetChild(i);
               if (curChild == child)
               {
                   return countActiveChildrenBefore;
               }
               if (curChild.gameObject.activeSelf)
               {
                   countActiveChildrenBefore++;
               }
        }

        // If child is not a direct child, every active child is counted.
        return countActiveChildrenBefore;
    }
}
