/*
 * Keeps the camera at the followed target's position, moved back 10 units on z and raised by
 * offsetY. At start it also sizes a 2D box collider to cover the screen in world units.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField]
    private Transform _follow;
    [SerializeField]
    private BoxCollider2D _colliderCamera;

    private Vector3 pos;
    public float offsetY = 1f;

    // Use this for initialization
    void Start()
    {
        Vector2 min = Vector2.zero;
        Vector2 max = new Vector2(Screen.width, Screen.height);
        // Maps the screen corner pixels through the main camera. For example, an orthographic
        // camera of size 5 at 16:9 gives a box of about 17.8 by 10.
        _colliderCamera.size = new Vector2(Camera.main.ScreenToWorldPoint(max).x - Camera.main.ScreenToWorldPoint(min).x,
                                           Camera.main.ScreenToWorldPoint(max).y - Camera.main.ScreenToWorldPoint(min).y);
    }

    // Update is called once per frame
    void Update()
    {
        pos = _follow.position;
        pos.z -= 10;
        pos.y += offsetY;
        transform.position = pos;
    }
}
