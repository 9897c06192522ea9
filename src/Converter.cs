/*
 * Converts positions and sizes between world, main-camera viewport and screen-fraction spaces; the
 * viewport methods need a camera tagged MainCamera.
 */
using UnityEngine;

public static class Converter
{
    /// <summary>
    /// Viewport coordinates are placed one unit in front of the main camera.
    /// </summary>
    public static Vector3 ToWorldPosition(Vector2 target)
    {
        return Camera.main.ViewportToWorldPoint(new Vector3(target.x, target.y, 1f));
    }

    public static Vector3 ToViewportPosition(Vector3 worldPoint)
    {

        return Camera.main.WorldToViewportPoint(worldPoint);

    }

    /// <summary>
    /// Projects the opposite corners of a box of size worldScale centred on worldPoint; their
    /// difference, with z dropped, is the size in viewport fractions.
    /// </summary>
    public static Vector2 ToViewportSize(Vector3 worldPoint, Vector3 worldScale)
    {
        var min = Camera.main.WorldToViewportPoint(worldPoint - 0.5f * worldScale);

        var max = Camera.main.WorldToViewportPoint(worldPoint + 0.5f * worldScale);

        return max - min;
    }

    public static Vector2 ToCanvasPercentSpace(Transform transform)
    {
        return ToCanvasPercentSpace(new Vector2(transform.position.x, transform.position.y));
    }

    public static Vector2 ToCanvasPercentSpace(Vector3 position)
    {
        return ToCanvasPercentSpace(new Vector2(position.x, position.y));
    }

    /// <summary>
    /// Divides screen pixels by the screen size, so x 960 on a 1920-wide screen gives 0.5;
    /// FromCanvasPercentSpace multiplies back.
    /// </summary>
    public static Vector2 ToCanvasPercentSpace(Vector2 position)
    {
        return new Vector2(position.x / Screen.width, position.y / Screen.height);
    }

    public static Vector2 FromCanvasPercentSpace(Vector2 position)
    {
        return new Vector2(position.x * Screen.width, position.y * Screen.height);
    }
}
