/*
 * Depth-first search below a transform for the first descendant with the given name, checking each
 * child before that child's own children; the transform itself is never matched, and null means no
 * match.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static Transform FindChildRecursively(this Transform transform, string name)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            if (child.name == name)
            {
                return child;
            }

            var found = child.FindChildRecursively(name);
            if (found != null)
            {
                return found;
            }
        }

        return null;
    }
}
