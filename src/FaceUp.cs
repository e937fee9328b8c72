/*
 * Resets the rotation to zero once when the object starts.
 */
using UnityEngine;

public class FaceUp : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        transform.eulerAngles = Vector3.zero;
    }
}
