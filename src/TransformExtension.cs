/*
 * Depth-first, pre-order search of descendants for the first name match; the starting transform
 * itself is never compared, and null means none was found.
 */
using UnityEngine;

public static class TransformExtension
{
    public static Transform FindChildRecursively(this Transform transform, string childName)
    {
        Transform result = null;
        for (int i = 0; i < transform.childCount && result == null; i++)
        {
            var child = transform.GetChild(i);
            if (child.name == childName)
            {
                return child;
            }

            result = child.FindChildRecursively(childName);
        }

        return result;
    }
}
