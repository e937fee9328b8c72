/*
 * Turns a transform about z only toward a target by building a look rotation and keeping just its
 * z and w components.
 */
using UnityEngine;

public static class TransformExtension 
{
    public static void LookAt2D(this Transform transform, Transform lookAt)
    {
        Quaternion lookRot = Quaternion.LookRotation(lookAt.position - transform.position, transform.TransformDirection(Vector3.up));
        transform.rotation = new Quaternion(0, 0, lookRot.z, lookRot.w);
    }
}
