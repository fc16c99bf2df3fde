/*
 * Opens and closes the pause menu. Activate freezes time, stops the lava and player movement,
 * pauses enemies through the camera's InputManager, shows the canvas and fades audio to the paused
 * snapshot. DeActivate either resumes play or, when logoBreaked is false, backs out of the credits
 * or calls Exit. The remaining methods flip the music and sfx preferences, stored as 0 or 1 in
 * PlayerPrefs, update the tutorial flag, show the credits, or save and reload the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
// Clase que controla la lógica del Menú de Pausa 
public class PauseMenu : MonoBehaviour
{
    public GameObject challengePanel;
    public GameObject mainMenuBtn;
    public GameObject creditsBtn;
    public Image musicBtn;
    public Image sfxBtn;
    public Toggle toggle;
    public GameObject normalMenu;
    public GameObject creditsMenu;

    public AudioMixerSnapshot paused;
    public AudioMixerSnapshot unpaused;

    public AudioClip buttonpress;

    public void Activate()
    {
        //Detener la simulación y pausar a los enemigos desde el inputManager.
        Time.timeScale = 0;
        MoveLava.Instance.canMove = false;
        GameManager.playerMovement.Disable();
        Camera.main.GetComponent<InputManager>().SetEnemyPause();

        //Activar el canvas del menú de pausa
        GetComponent<Canvas>().enabled = true;
        challengePanel.SetActive(true);
        // logoBreaked picks the button set: when true, only the main menu button shows; when
        // false, the tutorial toggle and credits button show instead.
        mainMenuBtn.SetActive(GameManager.Instance.logoBreaked);
        toggle.gameObject.SetActive(!GameManager.Instance.logoBreaked);
        creditsBtn.SetActive(!GameManager.Instance.logoBreaked);
        // The jump pad sound is paused only while a jump is in progress. DeActivate resumes it
        // under the same check.
        if (GameManager.Instance.OnJumpPadJump)
        {
            GameManager.Instance.PuaseJumpPadUseSound();
        }

        GameManager.playerMovement.DisableMagicPadAndCrosshair();
        // Shows the saved tutorial setting; OnTogglePress writes changes back.
        toggle.isOn = PlayerData.Instance.showTuto;
        // Any stored value below 1 dims the button to 35% grey. This includes a missing key,
        // because PlayerPrefs.GetInt returns 0 by default.
        if (PlayerPrefs.GetInt("musicVolume") < 1)
        {
            musicBtn.color = new Color(0.35f, 0.35f, 0.35f, 1);
        }
        else
        {
            musicBtn.color = new Color(1.0f, 1.0f, 1.0f, 1);
        }

        if (PlayerPrefs.GetInt("sfxVolume") < 1)
        {
            sfxBtn.color = new Color(0.35f, 0.35f, 0.35f, 1);
        }
        else
        {
            sfxBtn.color = new Color(1.0f, 1.0f, 1.0f, 1);
        }

        GetComponent<AudioSource>().Play();
        SoundManager.Instance.TransitionSnapshots(unpaused, paused, 0.5f);
        if (GameManager.Instance.logoBreaked)
        {
            GameManager.player.GetComponent<Animator>().Play("Fly");

        }
    }

    //Al pulsar reanudar o pulsar escape de nuevo.
    public void DeActivate()
    {
        // When logoBreaked is true, gameplay resumes and the canvas hides. Otherwise, a first
        // press leaves the credits for the normal menu, and a press from the normal menu calls
        // Exit.
        if (GameManager.Instance.logoBreaked)
        {
            GameManager.playerMovement.enabled = true;
            GameManager.playerMovement.ResumeGame();
            GetComponent<Canvas>().enabled = false;
            if (GameManager.Instance.OnJumpPadJump)
                GameManager.Instance.ResumeJumPadUseSound();
            challengePanel.SetActive(false);
            SoundManager.Instance.TransitionSnapshots(paused, unpaused, 0.5f);
        }
        else
        {
            if (creditsMenu.activeSelf)
            {
                normalMenu.SetActive(true);
                creditsMenu.SetActive(false);
            }
            else Exit();
        }
    }


    /// <summary>
    /// Restores player movement, keeps the lava stopped, hides the game UI and the pause canvas,
    /// and fades back to the unpaused snapshot.
    /// </summary>
    public void Exit()
    {
        GameManager.playerMovement.enabled = true;
        GameManager.playerMovement.InmediateResume();
        MoveLava.Instance.canMove = false;
        GameManager.Instance.ShowUI(false);
        GetComponent<Canvas>().enabled = false;
        SoundManager.Instance.TransitionSnapshots(paused, unpaused, 0.5f);
    }

    public void ReloadLevel()
    {
        // Time.timeScale persists across scene loads, so it is set back to 1 before the save and
        // the reload of build index 1.
        Time.timeScale = 1;
        PlayerData.Instance.SaveGame();
        SceneManager.LoadScene(1);
    }


    public void ToggleMusicVolume()
    {
        // Only a stored 1 counts as on. Any other value, including a missing key, is switched to
        // 1. UpdateSources is called after the new value is written.
        if (PlayerPrefs.GetInt("musicVolume") == 1)
        {
            musicBtn.color = new Color(0.35f, 0.35f, 0.35f, 1);
            PlayerPrefs.SetInt("musicVolume", 0);
        }
        else
        {
            musicBtn.color = new Color(1.0f, 1.0f, 1.0f, 1);
            PlayerPrefs.SetInt("musicVolume", 1);
        }
        SoundManager.Instance.UpdateSources();
        SoundManager.Instance.PlayOneShot(buttonpress, 1);
    }
    public void ToggleSfxVolume()
    {
        // Same rule as the music toggle, applied to the sfx key.
        if (PlayerPrefs.GetInt("sfxVolume") == 1)
        {
            sfxBtn.color = new Color(0.35f, 0.35f, 0.35f, 1);
            PlayerPrefs.SetInt("sfxVolume", 0);
        }
        else
        {
            sfxBtn.color = new Color(1.0f, 1.0f, 1.0f, 1);
            PlayerPrefs.SetInt("sfxVolume", 1);
        }
        SoundManager.Instance.UpdateSources();
        SoundManager.Instance.PlayOneShot(buttonpress, 1);
    }

    public void OnTogglePress()
    {
        PlayerData.Instance.showTuto = toggle.isOn;
    }

    /// <summary>
    /// DeActivate undoes this when logoBreaked is false.
    /// </summary>
    public void ToggleCredits()
    {
        SoundManager.Instance.PlayOneShot(buttonpress, 1);
        normalMenu.SetActive(false);
        creditsMenu.SetActive(true);
    }
}
