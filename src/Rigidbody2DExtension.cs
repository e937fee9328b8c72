/*
 * Applies the same z-only look rotation as the Transform version, but sets it as the Rigidbody2D
 * angle in degrees.
 */
using UnityEngine;

public static class Rigidbody2DExtension
{
    public static void LookAt2D(this Rigidbody2D rb, Transform lookAt)
    {
        Quaternion lookRot = Quaternion.LookRotation(lookAt.position - rb.transform.position, rb.transform.TransformDirection(Vector3.up));
        rb.rotation = new Quaternion(0, 0, lookRot.z, lookRot.w).eulerAngles.z;
    }
}
