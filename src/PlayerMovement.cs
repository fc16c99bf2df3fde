using UnityEngine;

/// <summary>
/// The player's state that the abilities, the pause menu and the level start drive.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    public bool OnFight;
    public bool reviving;
    public GameObject magicPad;
    public GameObject crosshair;
    public AudioSource rollingSource;

    bool dragable = true;
    Vector3 launchPosition;
    Rigidbody2D rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    public Vector3 LaunchPosition
    {
        get { return launchPosition; }
    }

    public void SetDragability(bool value)
    {
        dragable = value;
    }

    public void SetLaunchPosition(Vector3 position)
    {
        launchPosition = position;
    }

    /// <summary>
    /// Adds the force to the player's body; with stopFirst the player is stopped before.
    /// </summary>
    public void PushPlayer(Vector2 force, bool stopFirst)
    {
        if (stopFirst)
            SuddenStop();
        rb.AddForce(force);
    }

    public void SuddenStop()
    {
        rb.velocity = Vector2.zero;
    }

    /// <summary>
    /// The revive that ActiveAbilities.UseMinBoost plays is over.
    /// </summary>
    public void ResDone()
    {
        reviving = false;
    }

    public void Disable()
    {
        enabled = false;
    }

    public void DisableMagicPadAndCrosshair()
    {
        magicPad.SetActive(false);
        crosshair.SetActive(false);
    }

    /// <summary>
    /// After the pause: time runs again, the lava moves and the enemies' pause ends.
    /// </summary>
    public void ResumeGame()
    {
        InmediateResume();
        MoveLava.Instance.canMove = true;
    }

    /// <summary>
    /// Time runs again at once and the enemies' pause ends; the lava is left as it is.
    /// </summary>
    public void InmediateResume()
    {
        Time.timeScale = 1;
        Camera.main.GetComponent<InputManager>().enemyPause = false;
    }

    /// <summary>
    /// Follows the "sfxVolume" preference, as SoundManager.UpdateSources does for the lava.
    /// </summary>
    public void SetRollingVolume()
    {
        rollingSource.volume = PlayerPrefs.GetInt("sfxVolume");
    }
}
