/*
 * Tests whether a rectangle overlaps any collider with a given tag. The rectangle is given by two
 * corner offsets in this object's local frame. The offsets are optionally mirrored on x, rotated
 * by the object's z angle and added to its position before the physics query.
 */
using UnityEngine;

public class RoadChecker : MonoBehaviour
{
    public bool CheckRoad(Vector2 posx, Vector2 posy, bool isinvert, GameObject exclude = null)
    {
        var collider = GetOverlapped(posx, posy, isinvert);
        return DetectTag(collider, "Road", exclude);
    }

    public bool CheckCamera(Vector2 posx, Vector2 posy, bool isinvert)
    {
        var collider = GetOverlapped(posx, posy, isinvert);
        return DetectTag(collider, "MainCamera");
    }

    private Collider2D[] GetOverlapped(Vector2 posx, Vector2 posy, bool isinvert)
    {
        if (isinvert)
        {
            posx.x *= -1;
            posy.x *= -1;
        }
        return Physics2D.OverlapAreaAll(transform.position + (Vector3)posx.Rotate(transform.eulerAngles.z), transform.position + (Vector3)posy.Rotate(transform.eulerAngles.z));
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
