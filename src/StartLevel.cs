/*
 * Starts a level when the player lands on this object. The player is frozen and snapped onto it, a
 * cut animation and sound play, and ResumeMovement later releases the player and launches them
 * upward.
 */
using UnityEngine;

public class StartLevel : MonoBehaviour
{
    private GameObject player;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            GameManager.Instance.InitButtons();
            player = collision.gameObject;
            player.GetComponent<Rigidbody2D>().isKinematic = true;

            player.transform.SetPosX(transform.position.x);
            player.transform.SetPosY(transform.position.y);
            // Disabling the collider keeps the start from firing a second time.
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<Animator>().SetTrigger("Cut");
            GetComponent<AudioSource>().Play();
            GameManager.player.GetComponent<Animator>().SetTrigger("Attack1");
        }
    }

    /// <summary>
    /// Uses the player stored on collision, so it has to run after that. It re-enables camera
    /// follow, pushes the player upward with 3000 and lets the lava move.
    /// </summary>
    public void ResumeMovement()
    {
        Camera.main.GetComponent<SmoothCamera>().enabled = true;
        player.GetComponent<Rigidbody2D>().isKinematic = false;
        player.GetComponent<PlayerMovement>().SetLaunchPosition(transform.position);
        player.GetComponent<PlayerMovement>().PushPlayer(Vector2.up * 3000f, false);
        MoveLava.Instance.canMove = true;
        
        ChallengeNotificationManager.instance.ActivateAnimationNotifications();
    }

    public void Destroy()
    {
        Destroy(this.gameObject);
    }
}
