using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// Sets only the x coordinate of the world position.
    /// </summary>
    public static void SetPosX(this Transform transform, float x)
    {
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
    }

    /// <summary>
    /// Sets only the y coordinate of the world position.
    /// </summary>
    public static void SetPosY(this Transform transform, float y)
    {
        transform.position = new Vector3(transform.position.x, y, transform.position.z);
    }
}
