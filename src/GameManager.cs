using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the run's state for the game scene. It starts disabled in the scene and SocialPlatforms
/// enables it once the save is applied, so the static references are set in Awake, which runs
/// while it is still disabled.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public static GameObject player;
    public static PlayerMovement playerMovement;

    public GameObject playerObject;

    //Ability buttons: 1 is the magnet, 2 the boost
    public Button activeButton1;
    public Button activeButton2;

    public GameObject gameUI;
    public AudioSource jumpPadSource;

    public bool onStore;
    public bool MagnetActivated;
    public bool OnJumpPadJump;
    public bool logoBreaked;
    public int runCoins;

    /// <summary>
    /// Height of the player above the launch position, in world units.
    /// </summary>
    public float altitudeValue;

    void Awake()
    {
        Instance = this;
        player = playerObject;
        playerMovement = player.GetComponent<PlayerMovement>();
    }

    void Update()
    {
        altitudeValue = player.transform.position.y - playerMovement.LaunchPosition.y;
    }

    /// <summary>
    /// At the start of the run (the logo is cut) each ability button shows when PlayerData holds
    /// that ability.
    /// </summary>
    public void InitButtons()
    {
        logoBreaked = true;
        activeButton1.gameObject.SetActive(PlayerData.Instance.activeQuantity[ActiveType.Magnet] > 0);
        activeButton2.gameObject.SetActive(PlayerData.Instance.activeQuantity[ActiveType.Boost] > 0);
    }

    /// <summary>
    /// After a magnet ends, its button is usable again while magnets remain.
    /// </summary>
    public void ActivateMagnetUI()
    {
        if (PlayerData.Instance.activeQuantity[ActiveType.Magnet] > 0)
            activeButton1.interactable = true;
    }

    public void PuaseJumpPadUseSound()
    {
        jumpPadSource.Pause();
    }

    public void ResumeJumPadUseSound()
    {
        jumpPadSource.UnPause();
    }

    public void ShowUI(bool show)
    {
        gameUI.SetActive(show);
    }

    public void CloseStore()
    {
        onStore = false;
    }
}
