using UnityEngine;

/// <summary>
/// On the main camera. While enabled it follows the player up, closing speed × deltaTime of the
/// gap each frame; a boost follows faster.
/// </summary>
public class SmoothCamera : MonoBehaviour
{
    public float normalSpeed = 2;
    public float boostSpeed = 6;

    float speed;

    void Awake()
    {
        speed = normalSpeed;
    }

    void Update()
    {
        float playerY = GameManager.player.transform.position.y;
        if (playerY > transform.position.y)
            transform.SetPosY(Mathf.Lerp(transform.position.y, playerY, speed * Time.deltaTime));
    }

    public void SpeedUpCam()
    {
        speed = boostSpeed;
    }

    public void SpeedReturnToNormal()
    {
        speed = normalSpeed;
    }
}
