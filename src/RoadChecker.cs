/*
 * Tests whether a rectangle overlaps any collider with a given tag. The rectangle is given by two
 * corner offsets in this object's local frame. The offsets are optionally mirrored on x, rotated
 * by the object's z angle and added to its position before the physics query.
 */
using UnityEngine;

public class RoadChecker : MonoBehaviour
{
    public bool CheckRoad(Vector2 corner1, Vector2 corner2, bool isinvert, GameObject exclude = null)
    {
        var collider = GetOverlapped(corner1, corner2, isinvert);
        return DetectTag(collider, "Road", exclude);
    }

    public bool CheckCamera(Vector2 corner1, Vector2 corner2, bool isinvert)
    {
        var collider = GetOverlapped(corner1, corner2, isinvert);
        return DetectTag(collider, "MainCamera");
    }

    private Collider2D[] GetOverlapped(Vector2 corner1, Vector2 corner2, bool isinvert)
    {
        if (isinvert)
        {
            corner1.x *= -1;
            corner2.x *= -1;
        }
        return Physics2D.OverlapAreaAll(transform.position + (Vector3)corner1.Rotate(transform.eulerAngles.z), transform.position + (Vector3)corner2.Rotate(transform.eulerAngles.z));
    }

    private bool DetectTag(Collider2D[] colliders, string tag, GameObject exclude = null)
    {
        for (int i = 0; i < colliders.Length; i++)
        {
            // A null exclude never equals a hit's GameObject, so every tagged collider counts; the
            // first match ends the scan with true.
            if (colliders[i].transform.CompareTag(tag) && colliders[i].gameObject != exclude)
            {
                return true;
            }
        }
        return false;
    }
}
