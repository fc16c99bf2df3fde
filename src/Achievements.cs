/*
 * Turns gameplay events into achievement progress. Each public method raises a lifetime counter in
 * PlayerData.Instance. For every tier it compares that counter, as a fraction of the tier's
 * threshold, with the fraction SocialPlatforms.Instance reports as already done. If the local
 * counter is behind, it is rebuilt from the reported progress plus the current event. Only a gain
 * of at least one percentage point is sent through SocialPlatforms.Instance.IncrementAchievement,
 * which also updates the cached percentage that the next comparison reads. Each range array is
 * paired by index with an ID array.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.Advertisements;

public class Achievements
{
    /// <summary>
    /// Created on first read of Instance; the class is not a MonoBehaviour, so no scene object is
    /// needed.
    /// </summary>
    private static Achievements instance;

    //const per achievements
    private int[] coinRanges = { 100000, 1000000, 10000000 };
    private string[] coinAchievementsID = { "ACHIEVEMENT_ID_COINS_1", "ACHIEVEMENT_ID_COINS_2", "ACHIEVEMENT_ID_COINS_3" };

    private string[] coinSpentAchievementsID = { "ACHIEVEMENT_ID_COINS_SPENT_1", "ACHIEVEMENT_ID_COINS_SPENT_2", "ACHIEVEMENT_ID_COINS_SPENT_3" };

    /// <summary>
    /// The loop count comes from this array, so altitudeAchievementsID needs at least as many
    /// entries.
    /// </summary>
    private int[] altitudeRanges = { 1000, 10000, 100000, 1000000 };
    private string[] altitudeAchievementsID = {
        "ACHIEVEMENT_ID_ALTITUDE_1",
        "ACHIEVEMENT_ID_ALTITUDE_2",
        "ACHIEVEMENT_ID_ALTITUDE_3",
        "ACHIEVEMENT_ID_ALTITUDE_4"
    };

    private int[] enemiesSlainRanges = { 100, 1000, 4000 };
    private string[] enemiesSlainAchievementsID = { "ACHIEVEMENT_ID_ENEMIES_SLAIN_1", "ACHIEVEMENT_ID_ENEMIES_SLAIN_2", "ACHIEVEMENT_ID_ENEMIES_SLAIN_3" };

    private int[] playSessionsRanges = { 20, 50, 100 };
    private string[] playSessionsAchievementsID = { "ACHIEVEMENT_ID_PLAY_SESSIONS_1", "ACHIEVEMENT_ID_PLAY_SESSIONS_2", "ACHIEVEMENT_ID_PLAY_SESSIONS_3" };

    private int[] boostUsesRanges = { 100, 200 };
    private string[] boostUsesAchievementsID = { "ACHIEVEMENT_ID_BOOST_USES_1", "ACHIEVEMENT_ID_BOOST_USES_2" };

    private int[] hittedRanges = { 200, 1000 };
    private string[] hittedAchievementsID = { "ACHIEVEMENT_ID_HITTED_1", "ACHIEVEMENT_ID_HITTED_2" };

    public static Achievements Instance
    {
        get
        {
            // Lazily creates the single instance on first access and returns that same one
            // afterwards.
            return instance ?? ( instance = new Achievements());
        }
    }

    /// <summary>
    /// Called once per run with that run's altitude and coins; it also counts the run as one play
    /// session and ends by unlocking the first-run achievement.
    /// </summary>
    public void EndGameAchievements ( int altitudeValue, int runCoins)
    {
        PlayerData.Instance.totalAltitude += altitudeValue;
        PlayerData.Instance.totalCoins += runCoins;
        PlayerData.Instance.totalPlaySessions++;
        for (int i = 0; i < coinRanges.Length; i++)
        {
            // GetAchievementProgress gives a percentage or -1 when progress is unavailable;
            // dividing by 100 turns it into a fraction, so -1 becomes -0.01, which fails the
            // lastProgress >= 0 check below and skips reporting.
            float lastProgress = SocialPlatforms.Instance.GetAchievementProgress(coinAchievementsID[i])/100;
            float newProgress = (float)PlayerData.Instance.totalCoins / coinRanges[i];
            // Local total is behind the platform, so it is rebuilt from the reported share.
            // Example: the 100000 tier reports 30, local total 10000 with runCoins 500 gives
            // totalCoins 30500 and newProgress 0.305. The rebuilt total carries into later tiers.
            if (newProgress < lastProgress)
            {
                PlayerData.Instance.totalCoins = (int)(lastProgress*coinRanges[i]) + runCoins;
                newProgress = (float)PlayerData.Instance.totalCoins / coinRanges[i];
            }

            if (newProgress > lastProgress && lastProgress >= 0)
            {
                // Gain in percentage points. Example: reported 20, totalCoins 25000 on the 100000
                // tier gives (0.25 - 0.2) * 100 = 5.
                float step = (newProgress - lastProgress) * 100;
                // A smaller gain is not lost: the cached percentage stays unchanged, so a later
                // call measures the accumulated total against the same last reported value.
                if (step >= 1)//solo reporta a G+ incrementos superiores a 1 pa no dar
                {
                    SocialPlatforms.Instance.IncrementAchievement(coinAchievementsID[i], step);
                }
            }
        }

        for (int i = 0; i < altitudeRanges.Length; i++)
        {
            float lastProgress = SocialPlatforms.Instance.GetAchievementProgress(altitudeAchievementsID[i])/100;
            float newProgress = (float)PlayerData.Instance.totalAltitude / altitudeRanges[i];
            if (newProgress < lastProgress)
            {
                // Same resync as for coins, adding this run's altitude on top of the reported
                // share.
                PlayerData.Instance.totalAltitude = (int)(lastProgress * altitudeRanges[i]) + altitudeValue;
                newProgress = (float)PlayerData.Instance.totalAltitude / altitudeRanges[i];
            }

            if (newProgress > lastProgress && lastProgress >= 0)
            {
                float step = (newProgress - lastProgress) * 100;
                if (step >= 1)//solo reporta a G+ incrementos superiores a 1 pa no dar
                {
                    SocialPlatforms.Instance.IncrementAchievement(altitudeAchievementsID[i], step);
                }
            }
        }

        for (int i = 0; i < playSessionsRanges.Length; i++)
        {
            float lastProgress = SocialPlatforms.Instance.GetAchievementProgress(playSessionsAchievementsID[i])/100;
            float newProgress = (float)PlayerData.Instance.totalPlaySessions / playSessionsRanges[i];

            if (newProgress < lastProgress)
            {
                // The + 1 is the session counted at the start of this call.
                PlayerData.Instance.totalPlaySessions = (int)(lastProgress * playSessionsRanges[i]) + 1;
                newProgress = (float)PlayerData.Instance.totalPlaySessions / playSessionsRanges[i];
            }

            if (newProgress > lastProgress && lastProgress >= 0)
            {
                float step = (newProgress - lastProgress) * 100;
                if (step >= 1)//solo reporta a G+ incrementos superiores a 1 pa no dar
                {
                    SocialPlatforms.Instance.IncrementAchievement(playSessionsAchievementsID[i], step);
                }
            }
        }

        // Any value other than 100, including -1 when progress can't be read, leads to an unlock
        // report; UnlockAchievement itself returns early when services are disabled.
        if (SocialPlatforms.Instance.GetAchievementProgress("ACHIEVEMENT_ID_FIRST_RUN") != 100)
        {
            SocialPlatforms.Instance.UnlockAchievement("ACHIEVEMENT_ID_FIRST_RUN");
        }
    }

    /// <summary>
    /// Called per enemy killed; counts one kill and checks each of the three tiers.
    /// </summary>
    public void EnemySlain()
    {
        PlayerData.Instance.totalEnemiesSlain++;
        for (int i = 0; i < enemiesSlainRanges.Length; i++)
        {
            float lastProgress = SocialPlatforms.Instance.GetAchievementProgress(enemiesSlainAchievementsID[i])/100;
            float newProgress = (float)PlayerData.Instance.totalEnemiesSlain/ enemiesSlainRanges[i];

            if (newProgress < lastProgress)
            {
                // Resync adds 1 for the kill just counted.
                PlayerData.Instance.totalEnemiesSlain = (int)(lastProgress * enemiesSlainRanges[i]) + 1;
                newProgress = (float)PlayerData.Instance.totalEnemiesSlain / enemiesSlainRanges[i];
            }

            if (newProgress > lastProgress && lastProgress >= 0)
            {
                float step = (newProgress - lastProgress) * 100;
                if (step >= 1)//solo reporta a G+ incrementos superiores a 1 pa no dar
                {
                    SocialPlatforms.Instance.IncrementAchievement(enemiesSlainAchievementsID[i], step);
                }
            }
        }
    }

    /// <summary>
    /// Counts one boost use and checks it against the two thresholds.
    /// </summary>
    public void BoostUsed()
    {
        PlayerData.Instance.boostUses++;
        for (int i = 0; i < boostUsesRanges.Length; i++)
        {
            float lastProgress = SocialPlatforms.Instance.GetAchievementProgress(boostUsesAchievementsID[i])/100;
            float newProgress = (float)PlayerData.Instance.boostUses / boostUsesRanges[i];
            if (newProgress < lastProgress)
            {
                PlayerData.Instance.boostUses = (int)(lastProgress * boostUsesRanges[i]) + 1;
                newProgress = (float)PlayerData.Instance.boostUses / boostUsesRanges[i];
            }

            if (newProgress > lastProgress && lastProgress >= 0)
            {
                float step = (newProgress - lastProgress) * 100;
                if (step >= 1)//solo reporta a G+ incrementos superiores a 1 pa no dar
                {
                    SocialPlatforms.Instance.IncrementAchievement(boostUsesAchievementsID[i], step);
                }
            }
        }
    }

    /// <summary>
    /// Counts one hit taken and checks it against the two thresholds.
    /// </summary>
    public void Hitted()
    {
        PlayerData.Instance.hittedTimes++;
        for (int i = 0; i < hittedRanges.Length; i++)
        {
            float lastProgress = SocialPlatforms.Instance.GetAchievementProgress(hittedAchievementsID[i])/100;
            float newProgress = (float)PlayerData.Instance.hittedTimes / hittedRanges[i];
            if (newProgress < lastProgress)
            {
                PlayerData.Instance.hittedTimes = (int)(lastProgress * hittedRanges[i]) + 1;
                newProgress = (float)PlayerData.Instance.hittedTimes / hittedRanges[i];
            }

            if (newProgress > lastProgress && lastProgress >= 0)
            {
                float step = (newProgress - lastProgress) * 100;
                if (step >= 1)//solo reporta a G+ incrementos superiores a 1 pa no dar
                {
                    SocialPlatforms.Instance.IncrementAchievement(hittedAchievementsID[i], step);
                }
            }
        }
    }

    /// <summary>
    /// Adds amount to the lifetime spent total and reports against the coin thresholds using the
    /// spent-coin IDs.
    /// </summary>
    public void CoinSpent(int amount)
    {
        PlayerData.Instance.totalSpentCoins += amount;
        for (int i = 0; i < coinRanges.Length; i++)
        {
            float lastProgress = SocialPlatforms.Instance.GetAchievementProgress(coinSpentAchievementsID[i])/100;
            float newProgress = (float)PlayerData.Instance.totalSpentCoins / coinRanges[i];
            if (newProgress < lastProgress)
            {
                // Resync adds this purchase's amount on top of the reported share.
                PlayerData.Instance.totalSpentCoins = (int)(lastProgress * coinRanges[i]) + amount;
                newProgress = (float)PlayerData.Instance.totalSpentCoins / coinRanges[i];
            }

            if (newProgress > lastProgress && lastProgress >= 0)
            {
                float step = (newProgress - lastProgress) * 100;
                if (step >= 1)//solo reporta a G+ incrementos superiores a 1 pa no dar
                {
                    SocialPlatforms.Instance.IncrementAchievement(coinSpentAchievementsID[i], step);
                }
            }
        }
    }
}
