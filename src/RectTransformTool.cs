/*
 * Turns the touch point (Input.mousePosition, in screen pixels) into a point in the canvas's own
 * space, whose centre is the middle of the screen.
 */
using UnityEngine;

public static class RectTransformTool
{
    public static Vector2 MousePointToCanvasPoint(Transform child, Transform canvas)
    {
        Vector2 size = ((RectTransform)canvas).sizeDelta;
        Vector3 mouse = Input.mousePosition;
        return new Vector2((mouse.x / Screen.width - 0.5f) * size.x, (mouse.y / Screen.height - 0.5f) * size.y);
    }
}
