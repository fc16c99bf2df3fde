/*
 * Checks the link to the games service through SocialPlatforms and Achievements. It covers sign-in
 * on the first frame, the behavior while sign-in fails and after a menu button signs in, and
 * leaderboard scores. It also checks how achievement progress is split between the service, which
 * keeps whole points, and a local cache, which keeps fractions. ServiceProgress reads what the
 * service holds, and GetAchievementProgress reads what the cache holds.
 */
using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class SocialTests : GameTest
{
    [Fact]
    public void SceneStartSignsInAppliesSaveAndEnablesManager()
    {
        // Built without a step so the state before sign-in can be checked.
        GameScene scene = new GameScene();
        Assert.False(scene.social.menuButtons[0].interactable);

        Engine.Step(frameTime);

        Assert.True(Social.localUser.authenticated);
        // Sign-in fetches the full list of 21 achievements.
        Assert.Equal(21, PlayerData.Instance.achievementsRetrieved.Length);
        Assert.Equal(0, scene.social.GetAchievementProgress("ACHIEVEMENT_ID_COINS_1"));
        Assert.True(scene.manager.enabled);
        Assert.Same(scene.manager, GameManager.Instance);
        Assert.True(scene.social.menuButtons[0].interactable && scene.social.menuButtons[1].interactable);
        Assert.True(File.Exists(SaveFilePath()));
    }

    [Fact]
    public void FailedSignInTurnsReportingOffUntilAMenuButtonSignsIn()
    {
        PlayGamesPlatform.signInFails = true;
        GameScene scene = StartScene();

        Assert.True(PlayerData.Instance.authError);
        Assert.False(scene.social.menuButtons[0].interactable);
        Assert.True(scene.manager.enabled);
        scene.social.UnlockAchievement("ACHIEVEMENT_ID_FIRST_RUN");
        // While signed out, the unlock is not recorded and the id is missing from the cache, which
        // reads −1.
        Assert.Equal(-1, scene.social.GetAchievementProgress("ACHIEVEMENT_ID_FIRST_RUN"));

        PlayGamesPlatform.signInFails = false;
        // Opening the leaderboard signs in again.
        string shown = Output(() => scene.social.ShowLeaderboardUI());

        Assert.Contains("Authenticated", shown);
        Assert.False(PlayerData.Instance.authError);
        Assert.True(scene.social.menuButtons[0].interactable);
        // Signing in fills the cache, so the id now reads 0.
        Assert.Equal(0, scene.social.GetAchievementProgress("ACHIEVEMENT_ID_FIRST_RUN"));
        scene.social.UnlockAchievement("ACHIEVEMENT_ID_FIRST_RUN");
        Assert.Equal(100, ServiceProgress("ACHIEVEMENT_ID_FIRST_RUN"));
    }

    [Fact]
    public void ScoresAndAchievementsReachTheService()
    {
        SocialPlatforms social = StartScene().social;

        social.PostScoreToLeaderborad("LEADERBOARD_ID_ALTITUDE", 500);
        social.PostScoreToLeaderborad("LEADERBOARD_ID_ALTITUDE", 300);
        // The lower second score does not replace the best score of 500.
        Assert.Contains("LEADERBOARD_ID_ALTITUDE best 500", Output(() => social.ShowLeaderboardUI()));

        social.UnlockAchievement("ACHIEVEMENT_ID_FIRST_RUN");
        social.RevealAchievement("ACHIEVEMENT_ID_HITTED_1");
        social.IncrementAchievement("ACHIEVEMENT_ID_COINS_1", 2.5f);
        Assert.Equal(100, ServiceProgress("ACHIEVEMENT_ID_FIRST_RUN"));
        Assert.Equal(0, ServiceProgress("ACHIEVEMENT_ID_HITTED_1"));
        // The service gets whole points; the local cache keeps the fraction.
        Assert.Equal(2, ServiceProgress("ACHIEVEMENT_ID_COINS_1"));
        Assert.Equal(2.5f, social.GetAchievementProgress("ACHIEVEMENT_ID_COINS_1"));
        Assert.Equal(-1, social.GetAchievementProgress("NO_SUCH_ID"));

        // These two calls only touch the cache; the service is not told.
        social.IncrementLocalAchievement("ACHIEVEMENT_ID_COINS_2", 4);
        social.SetLocalAchievementProgress("ACHIEVEMENT_ID_COINS_3", 7);
        Assert.Equal(4, social.GetAchievementProgress("ACHIEVEMENT_ID_COINS_2"));
        Assert.Equal(7, social.GetAchievementProgress("ACHIEVEMENT_ID_COINS_3"));

        // Loading from the service overwrites the cache: COINS_1 loses its fraction and COINS_2
        // falls back to 0.
        PlayGamesPlatform.Instance.LoadAchievements(social.AchivementsRecieved);
        Assert.Equal(2, social.GetAchievementProgress("ACHIEVEMENT_ID_COINS_1"));
        Assert.Equal(0, social.GetAchievementProgress("ACHIEVEMENT_ID_COINS_2"));
        Assert.Contains("ACHIEVEMENT_ID_FIRST_RUN 100%", Output(() => social.ShowAchievementsUI()));
    }

    [Fact]
    public void EndGameAchievementsSendIncrementsForTheTotals()
    {
        SocialPlatforms social = StartScene().social;

        // One run with an altitude of 500 and 20000 coins.
        Achievements.Instance.EndGameAchievements(500, 20000);

        Assert.Equal(1, PlayerData.Instance.totalPlaySessions);
        // On their first tiers, 500 altitude shows as 50 points, 20000 coins as 20 and one session
        // as 5.
        Assert.Equal(50, ServiceProgress("ACHIEVEMENT_ID_ALTITUDE_1"));
        Assert.Equal(20, ServiceProgress("ACHIEVEMENT_ID_COINS_1"));
        Assert.Equal(5, ServiceProgress("ACHIEVEMENT_ID_PLAY_SESSIONS_1"));
        Assert.Equal(100, ServiceProgress("ACHIEVEMENT_ID_FIRST_RUN"));
        Assert.Equal(50, social.GetAchievementProgress("ACHIEVEMENT_ID_ALTITUDE_1"));
    }

    [Fact]
    public void SubPointGainIsKeptUntilItReachesAPoint()
    {
        StartScene();

        Achievements.Instance.EndGameAchievements(5, 0);
        // The first 5 make half a point, and the service does not get it.
        Assert.Equal(0, ServiceProgress("ACHIEVEMENT_ID_ALTITUDE_1"));

        Achievements.Instance.EndGameAchievements(5, 0);
        // The second 5 turns the kept half into a whole point.
        Assert.Equal(1, ServiceProgress("ACHIEVEMENT_ID_ALTITUDE_1"));
    }

    [Fact]
    public void TotalBehindTheServiceIsRebuiltFromIt()
    {
        SocialPlatforms social = StartScene().social;
        // The service gets 40 points that the local totals know nothing about.
        PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_ID_ALTITUDE_1", 40, success => { });
        // Pulling progress from the service rebuilds the local total from those 40 points.
        social.UpdateAchievementsProgress();

        Achievements.Instance.EndGameAchievements(100, 0);

        // 40 points stand for 400 altitude; adding this run's 100 gives 500.
        Assert.Equal(500, PlayerData.Instance.totalAltitude);
        // Compared to 3 decimals because the local value comes from float steps.
        Assert.Equal(50, social.GetAchievementProgress("ACHIEVEMENT_ID_ALTITUDE_1"), 3);
        // The step of 9.99... points reaches the service cut to 9.
        Assert.Equal(49, ServiceProgress("ACHIEVEMENT_ID_ALTITUDE_1"));
    }

    [Fact]
    public void EachCountedStatReportsItsFirstTier()
    {
        StartScene();

        Achievements.Instance.EnemySlain();
        Achievements.Instance.BoostUsed();
        Achievements.Instance.Hitted();
        Achievements.Instance.Hitted();
        Achievements.Instance.CoinSpent(25000);

        Assert.Equal(1, ServiceProgress("ACHIEVEMENT_ID_ENEMIES_SLAIN_1"));
        Assert.Equal(1, ServiceProgress("ACHIEVEMENT_ID_BOOST_USES_1"));
        Assert.Equal(1, ServiceProgress("ACHIEVEMENT_ID_HITTED_1"));
        Assert.Equal(25, ServiceProgress("ACHIEVEMENT_ID_COINS_SPENT_1"));
        // The service still reads 1 after two hits, while hittedTimes counts both.
        Assert.Equal(2, PlayerData.Instance.hittedTimes);
    }
}
