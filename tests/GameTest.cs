/*
 * Gives each test its own save folder, which the game finds through the UNITY_PERSISTENT_DATA_PATH
 * variable. The engine, the PlayerData singleton and the sign-in failure switch are cleared both
 * before and after each test. That variable and those statics are shared by the whole process, so
 * the assembly runs tests one at a time. Helpers step the engine by one frame or by a span of
 * seconds, find the single save file, read an achievement's progress from the service and capture
 * console output.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own persistentDataPath, an empty engine and a new PlayerData.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const float frameTime = 1 / 60f;
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets a fresh folder with a GUID name
    /// under the temp directory.
    /// </summary>
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid());

    protected GameTest()
    {
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        Clean();
    }

    static void Clean()
    {
        Engine.Reset();
        ResetPlayerData();
        PlayGamesPlatform.signInFails = false;
    }

    protected static void ResetPlayerData()
    {
        // Clears the private static field by its name. If the field were renamed, GetField would
        // return null and this line would throw.
        typeof(PlayerData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    public void Dispose()
    {
        Clean();
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
        // The delete is recursive, so it also removes files the game wrote.
        Directory.Delete(dataPath, true);
    }

    /// <summary>
    /// The scene woken by one frame: signed in, save loaded and the GameManager enabled.
    /// </summary>
    protected GameScene StartScene()
    {
        GameScene scene = new GameScene();
        Engine.Step(frameTime);
        return scene;
    }

    protected static void Run(float seconds)
    {
        // t adds up in float, so there can be one more step than seconds × 60; Run(1) steps 60 or
        // 61 times.
        for (float t = 0; t < seconds; t += frameTime)
            Engine.Step(frameTime);
    }

    protected string SaveFilePath()
    {
        // Single throws unless exactly one .sg file exists, so every caller also checks that no
        // second save was written.
        return Directory.GetFiles(dataPath, "*.sg").Single();
    }

    protected static double ServiceProgress(string id)
    {
        // Stays -1 if the callback has not run by the time this method returns.
        double percent = -1;
        PlayGamesPlatform.Instance.LoadAchievements(list => percent = list.Single(a => a.id == id).percentCompleted);
        return percent;
    }

    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            // Restored in finally so that a throwing action cannot leave the console redirected
            // for later tests.
            Console.SetOut(console);
        }
        return writer.ToString();
    }
}
