/*
 * Builds a pause menu by hand on a started scene and checks what opening and closing it does in
 * two states. During a run, time stops and the jump pad pauses. Before the run, the tutorial
 * toggle and the credits button show. The third test covers the volume buttons, the tutorial
 * setting and a level reload that writes the save.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PauseTests : GameTest
{
    /// <summary>
    /// Both are set by BuildMenu, which every test calls first.
    /// </summary>
    GameScene scene;
    PauseMenu menu;

    void BuildMenu()
    {
        scene = StartScene();
        GameObject go = GameScene.Ui("PauseMenu", null);
        // Starts hidden so the test can check that Activate shows it.
        go.AddComponent<Canvas>().enabled = false;
        go.AddComponent<AudioSource>();
        menu = go.AddComponent<PauseMenu>();
        menu.challengePanel = new GameObject("ChallengePanel");
        menu.mainMenuBtn = new GameObject("MainMenuButton");
        menu.creditsBtn = new GameObject("CreditsButton");
        menu.musicBtn = GameScene.Ui("Music", go.transform).AddComponent<Image>();
        menu.sfxBtn = GameScene.Ui("Sfx", go.transform).AddComponent<Image>();
        menu.toggle = GameScene.Ui("Tutorial", go.transform).AddComponent<Toggle>();
        menu.normalMenu = new GameObject("NormalMenu");
        menu.creditsMenu = new GameObject("CreditsMenu");
        // Starts hidden so ToggleCredits has something to switch on.
        menu.creditsMenu.SetActive(false);
        menu.paused = scene.sound.mixer.FindSnapshot("Paused");
        menu.unpaused = scene.sound.mixer.FindSnapshot("Unpaused");
        // Set to true so the test can see the menu turn the lava off.
        MoveLava.Instance.canMove = true;
    }

    static bool Dimmed(Image button)
    {
        // Exact float comparison, so a button counts as dimmed only when its red is set to exactly
        // 0.35f.
        return button.color.r == 0.35f;
    }

    [Fact]
    public void PauseDuringARunAndResume()
    {
        BuildMenu();
        // Marking the logo as broken puts the menu in its during-run state.
        scene.manager.logoBreaked = true;
        scene.manager.OnJumpPadJump = true;
        // 44100 × 5 samples at 44100 Hz make a 5-second clip, long enough to still be playing
        // after the pause and the resume.
        scene.manager.jumpPadSource.clip = AudioClip.Create("JumpPad", 44100 * 5, 1, 44100, false);
        scene.manager.jumpPadSource.Play();

        menu.Activate();

        Assert.Equal(0, Time.timeScale);
        Assert.False(MoveLava.Instance.canMove);
        Assert.False(GameManager.playerMovement.enabled);
        Assert.True(scene.camera.GetComponent<InputManager>().enemyPause);
        Assert.True(menu.GetComponent<Canvas>().enabled && menu.challengePanel.activeSelf);
        Assert.True(menu.mainMenuBtn.activeSelf);
        Assert.False(menu.toggle.gameObject.activeSelf || menu.creditsBtn.activeSelf);
        Assert.False(scene.manager.jumpPadSource.isPlaying);
        Assert.False(GameManager.playerMovement.magicPad.activeSelf);
        Assert.False(Dimmed(menu.musicBtn) || Dimmed(menu.sfxBtn));
        // Time.timeScale is 0 here, so the mixer reaching the snapshot shows that the transition
        // keeps going while paused.
        Run(0.6f);
        Assert.Same(menu.paused, scene.sound.mixer.reachedSnapshot);

        menu.DeActivate();

        Assert.Equal(1, Time.timeScale);
        Assert.True(MoveLava.Instance.canMove && GameManager.playerMovement.enabled);
        Assert.False(scene.camera.GetComponent<InputManager>().enemyPause);
        Assert.False(menu.GetComponent<Canvas>().enabled || menu.challengePanel.activeSelf);
        Assert.True(scene.manager.jumpPadSource.isPlaying);
        Run(0.6f);
        Assert.Same(menu.unpaused, scene.sound.mixer.reachedSnapshot);
    }

    [Fact]
    public void MenuBeforeTheRunShowsCreditsThenExits()
    {
        BuildMenu();
        menu.Activate();
        Assert.False(menu.mainMenuBtn.activeSelf);
        Assert.True(menu.toggle.gameObject.activeSelf && menu.creditsBtn.activeSelf);
        Assert.True(menu.toggle.isOn);

        menu.ToggleCredits();
        Assert.True(menu.creditsMenu.activeSelf);
        Assert.False(menu.normalMenu.activeSelf);

        // With credits open, the first close only returns to the normal menu and leaves the canvas
        // up.
        menu.DeActivate();
        Assert.False(menu.creditsMenu.activeSelf);
        Assert.True(menu.normalMenu.activeSelf && menu.GetComponent<Canvas>().enabled);

        // The second close starts play but leaves the lava still, since the run has not begun.
        menu.DeActivate();
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameManager.playerMovement.enabled);
        Assert.False(MoveLava.Instance.canMove);
        Assert.False(scene.manager.gameUI.activeSelf || menu.GetComponent<Canvas>().enabled);
    }

    [Fact]
    public void VolumeTutorialAndReloadSettings()
    {
        BuildMenu();

        menu.ToggleMusicVolume();
        menu.ToggleSfxVolume();
        Assert.True(Dimmed(menu.musicBtn) && Dimmed(menu.sfxBtn));
        Assert.Equal(0, scene.sound.bgmSource.volume);
        Assert.Equal(0, scene.sound.lavaSource.volume);
        Assert.Equal(0, GameManager.playerMovement.rollingSource.volume);

        menu.ToggleMusicVolume();
        Assert.Equal(1, PlayerPrefs.GetInt("musicVolume"));
        Assert.Equal(0.15f, scene.sound.bgmLayerSource.volume);
        // Reopening reads the stored settings back, so only the sound that is still off stays
        // dimmed.
        menu.Activate();
        Assert.True(Dimmed(menu.sfxBtn));
        Assert.False(Dimmed(menu.musicBtn));

        menu.toggle.isOn = false;
        menu.OnTogglePress();
        Assert.False(PlayerData.Instance.showTuto);

        menu.ReloadLevel();
        Engine.Step(frameTime);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // The match needs the key and value written with no space after the colon.
        Assert.Contains("\"showTuto\":false", System.IO.File.ReadAllText(SaveFilePath()));
    }
}
