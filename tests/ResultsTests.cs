/*
 * Plays the results screen after a run and checks what it shows, how it leaves for scene 1 and
 * when ads appear. RunUntilTapAwaited steps until the tap prompt becomes visible.
 * RunUntilSceneLoads sends a tap or no tap, then steps until scene 1 is active. Both are capped at
 * 20 seconds of frames. Separate tests cover completed challenges, the multiplier and the ticket's
 * flight to the HUD.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ResultsTests : GameTest
{
    /// <summary>
    /// Runs the results screen until it waits for a tap, sending the keys animation's end as its
    /// event the frame after the keys show. Returns the time at which the tap was awaited.
    /// </summary>
    static float RunUntilTapAwaited(GameScene scene)
    {
        scene.results.SetActive(true);
        // 60 × 20 = 1200 frames caps the wait at 20 seconds. The loop ends as soon as the tap
        // text's alpha leaves 0.
        for (int frame = 0; frame < 60 * 20 && scene.tapText.color.a == 0; frame++)
        {
            // This check comes before the step, so DoIt is sent the frame after the keys appear.
            if (scene.keys.activeSelf)
                scene.keys.SendMessage("DoIt");
            Engine.Step(frameTime);
        }
        return Time.time;
    }

    static void RunUntilSceneLoads(bool tap)
    {
        // Only this first frame carries the tap.
        Engine.Step(frameTime, tap);
        for (int frame = 0; frame < 60 * 20 && SceneManager.GetActiveScene().buildIndex != 1; frame++)
            Engine.Step(frameTime);
    }

    [Fact]
    public void TapLeavesForTheMainMenuWithTheSaveWritten()
    {
        GameScene scene = StartScene();
        PlayerData.Instance.altitude = 742;
        PlayerData.Instance.maxAltitude = 900;
        PlayerData.Instance.coins = 77;

        RunUntilTapAwaited(scene);

        LoadMainGame results = scene.resultsScreen;
        Assert.Equal("742", results.currentScoreText.text);
        Assert.Equal("High score: 900", results.highScoreText.text);
        Assert.Equal(-470, results.resultsFrame.anchoredPosition.y);
        Assert.Equal(-1281, results.leftHand.localPosition.x);
        Assert.Equal(1, results.buddaLight.color.a);
        Assert.Equal(730, ((RectTransform)scene.banners[0].transform.GetChild(0)).sizeDelta.x);
        // The first challenge is shown with its goal of 10 coins.
        Assert.Equal("Pick up 10 coins [bar 0]", scene.BannerShown(0));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

        RunUntilSceneLoads(true);

        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // Leaving counts one play.
        Assert.Equal(1, PlayerData.Instance.numberOfPlays);
        // Leaving moves the frame, the hand and the challenge group back to their hidden places.
        Assert.Equal(600, results.resultsFrame.anchoredPosition.y);
        Assert.Equal(new Vector3(-870, -393, 0).ToString(), results.leftHand.localPosition.ToString());
        Assert.Equal(0, results.challengesGroup.GetComponent<CanvasGroup>().alpha);
        // The save has been written by the time the scene changes, and it holds this run's coins.
        Assert.Contains("\"coins\":77", File.ReadAllText(SaveFilePath()));
    }

    [Fact]
    public void EverySecondPlayShowsTheInterstitialBeforeLeaving()
    {
        GameScene scene = StartScene();
        // Set to 1 so this run is the second play, which shows an ad and resets the count to 0.
        PlayerData.Instance.numberOfPlays = 1;
        RunUntilTapAwaited(scene);

        string shown = Output(() => RunUntilSceneLoads(true));

        Assert.Contains("Interstitial ad shown and closed", shown);
        Assert.Equal(0, PlayerData.Instance.numberOfPlays);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void WithoutATapTheVideoAdLeavesFiveSecondsLater()
    {
        GameScene scene = StartScene();
        PlayerData.Instance.numberOfPlays = 1;
        float settled = RunUntilTapAwaited(scene);

        string shown = Output(() => RunUntilSceneLoads(false));

        Assert.Contains("Video ad video shown to the end", shown);
        // The load comes 5 to 5.5 seconds after the prompt showed; the extra half second covers
        // frame steps.
        Assert.InRange(Time.time - settled, 5, 5.5f);
        Assert.Equal(0, PlayerData.Instance.numberOfPlays);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(File.Exists(SaveFilePath()));
    }

    [Fact]
    public void CompletedChallengesMoveToTheNextOneWithOneTicketEach()
    {
        GameScene scene = StartScene();
        // Progress starts at 9, so the one coin picked below makes 10, the goal of the first coin
        // challenge.
        PlayerData.Instance.currentType1ChallengeProgress = 9;
        ChallengesCounter.Instance.CoinPicked();
        // One use here completes the current second-type challenge, which moves it from 0 to 1.
        ChallengesCounter.Instance.AddUse("Boost");

        RunUntilTapAwaited(scene);

        Assert.Equal(1, PlayerData.Instance.currentType1Challenge);
        Assert.Equal(0, PlayerData.Instance.currentType1ChallengeProgress);
        Assert.Equal(1, PlayerData.Instance.currentType2Challenge);
        Assert.Equal("Pick up 50 coins [bar 0]", scene.BannerShown(0));
        Assert.Equal("Use a magnet [bar 0]", scene.BannerShown(1));
        Assert.Equal("Change your look [bar 0]", scene.BannerShown(2));
        // Each update ends only when its banner has opened again.
        Assert.Equal(730, ((RectTransform)scene.banners[0].transform.GetChild(0)).sizeDelta.x);
        Assert.Equal(730, ((RectTransform)scene.banners[1].transform.GetChild(0)).sizeDelta.x);
        // Two completed challenges, one ticket each, leave the multiplier at 1.2, checked to 4
        // decimal places.
        Assert.Equal(1.2f, PlayerData.Instance.multiplier, 4);
        Assert.Equal("x1.2", scene.multiplierText.text);
        Assert.False(scene.keys.activeSelf);
    }

    [Fact]
    public void TicketFliesToTheHudAndPulsesItsChildren()
    {
        // The HUD is built by hand, with no started scene.
        GameObject hud = GameScene.Ui("TicketHUD", null);
        hud.transform.position = new Vector3(300, 900, 0);
        GameScene.Ui("TicketImage", hud.transform);
        Text[] counters = { GameScene.Ui("Count1", hud.transform).AddComponent<Text>(), GameScene.Ui("Count2", hud.transform).AddComponent<Text>() };
        foreach (Text counter in counters)
            counter.gameObject.AddComponent<TicketGroupAnimator>();
        TicketMovement ticket = GameScene.Ui("Ticket", null).AddComponent<TicketMovement>();
        // Rise and hold take 0.2 seconds each, and the rise covers 100 units.
        ticket.uprisingTime = ticket.holdTime = 0.2f;
        ticket.uprisingDistance = 100;
        ticket.TicketImageHUD = hud.transform.GetChild(0);
        ticket.TicketGroupHUD = hud;

        Run(0.25f);
        // After 0.25 s the 0.2 s rise is over, so the ticket sits the full 100 up.
        Assert.Equal(100, ((RectTransform)ticket.transform).anchoredPosition.y);

        // 1.5 s more covers the hold, the flight and the removal of the ticket.
        Run(1.5f);
        Assert.Null(GameObject.Find("Ticket"));
        Assert.Equal("x1.1", counters[0].text);
        Assert.Equal("x1.1", counters[1].text);
        // The pulse has finished and the counter is back to a scale of 1.
        Assert.Equal(1, counters[1].transform.localScale.x);
    }
}
