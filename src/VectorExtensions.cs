/*
 * Projects a vector onto the horizontal plane by zeroing its y component.
 */
using UnityEngine;

public static class VectorExtensions
{
    public static Vector3 To2D(this Vector3 vector)
    {
        return new Vector3(vector.x, 0, vector.z);
    }
}
