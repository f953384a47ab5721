/*
 * Sets a transform to zero position, identity rotation and unit scale, and the local values set
 * last decide a child's final pose.
 */
using UnityEngine;

public static class TransformExtension
{
    public static void reset(this Transform p_transform)
    {
        p_transform.position = Vector3.zero;
        p_transform.rotation = Quaternion.identity;

        p_transform.localPosition = Vector3.zero;
        p_transform.localRotation = Quaternion.identity;
        p_transform.localScale = Vector3.one;
    }
}
