using UnityEngine;

/// <summary>
/// The lava below the player, rising at speed units per second while canMove.
/// </summary>
public class MoveLava : MonoBehaviour
{
    public static MoveLava Instance;

    public float speed;
    public bool canMove;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (canMove)
            transform.position += Vector3.up * speed * Time.deltaTime;
    }
}
