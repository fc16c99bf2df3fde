using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the engine's part: wakes the game scene, shows the results screen for a run whose
/// altitude and challenge progress are set here, and taps once the screen waits for a tap. The
/// keys animation's end is sent as that animation's event.
/// </summary>
public static class Program
{
    const float frameTime = 1 / 60f;

    public static void Main()
    {
        GameScene scene = new GameScene();
        Engine.Step(frameTime);
        Console.WriteLine("Signed in: " + Social.localUser.authenticated + ", coins saved: " + PlayerData.Instance.coins);

        // The run: the player rose to 742 and picked up the two coins that complete the first challenge.
        PlayerData.Instance.altitude = 742;
        PlayerData.Instance.maxAltitude = Math.Max(742, PlayerData.Instance.maxAltitude);
        PlayerData.Instance.currentType1ChallengeProgress = 8;
        ChallengesCounter.Instance.CoinPicked();
        ChallengesCounter.Instance.CoinPicked();

        scene.results.SetActive(true);
        bool tapped = false;
        for (int frame = 0; frame < 60 * 30 && SceneManager.GetActiveScene().buildIndex != 1; frame++)
        {
            bool tap = !tapped && scene.tapText.color.a > 0;
            if (tap)
            {
                Console.WriteLine("Results screen after " + Time.time.ToString("F2") + " s:");
                Console.WriteLine("  score " + scene.resultsScreen.currentScoreText.text + ", " + scene.resultsScreen.highScoreText.text);
                for (int i = 0; i < 3; i++)
                    Console.WriteLine("  challenge " + (i + 1) + ": " + scene.BannerShown(i));
                Console.WriteLine("  multiplier " + scene.multiplierText.text);
                tapped = true;
            }
            if (scene.keys.activeSelf)
                scene.keys.SendMessage("DoIt");
            Engine.Step(frameTime, tap);
        }

        Console.WriteLine("Scene loaded: " + SceneManager.GetActiveScene().buildIndex);
        foreach (string file in Directory.GetFiles(Application.persistentDataPath, "*.sg"))
            Console.WriteLine("Save file: " + file);
    }
}
