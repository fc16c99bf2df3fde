/*
 * Wraps Google Play Games for leaderboards and achievements, keeping a local copy of achievement
 * percentages in PlayerData.Instance.achievementsRetrieved. Awake publishes the static Instance.
 * Unless the user is already signed in or an earlier sign-in failed, it activates the platform and
 * authenticates, loading that copy on success. GetAchievementProgress reads the copy, and
 * IncrementAchievement adds to it before sending, so later calls in a session compare against
 * updated values without reloading. A failed sign-in clears the enabled flag, which makes
 * reporting calls return early and progress reads return -1. The two Show…UI methods sign in again
 * and set the flag back.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using GooglePlayGames.BasicApi.SavedGame;
using System;
using GooglePlayGames.BasicApi.Quests;
using GooglePlayGames.BasicApi.Multiplayer;
using System.Runtime.CompilerServices;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;

public class SocialPlatforms : MonoBehaviour
{
    public bool testingNoServices = false;

    public GameManager manager;

    public UnityEngine.UI.Button[] menuButtons;

    PlayGamesClientConfiguration config;

    /// <summary>
    /// This field hides the inherited Behaviour.enabled, so changing it never disables the
    /// component; it only gates the service calls below.
    /// </summary>
    bool enabled = true;

    public static SocialPlatforms Instance;

    void Awake()
    {
        Instance = this;
        // authError lives on PlayerData, so a sign-in that failed earlier is not retried here.
        if (!Social.localUser.authenticated && !PlayerData.Instance.authError)
        {
            config = new PlayGamesClientConfiguration.Builder()
                .Build();

            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
            Authenticate(()=> {
                UpdateAchievementsProgress();
            });
        }
    }

    private void Start()
    {
        if (PlayerData.Instance.authError)
        {
            enabled = false;
        }

        // The save is applied before manager is enabled.
        PlayerData.Instance.ApplySaveFile(PlayerData.Instance.LoadGame());
        manager.enabled = true;

        if (Social.localUser.authenticated)
        {
            // menuButtons needs at least two entries; a successful Authenticate also enables them.
            menuButtons[0].interactable = true;
            menuButtons[1].interactable = true;
        }
    }

    #region Leaderboard

    //Used for manual authentication
    void Authenticate(Action SuccessCallback = null)
    {
        // SuccessCallback runs only on success. On failure it records authError and turns
        // reporting off, so pending work such as a score post is dropped.
        PlayGamesPlatform.Instance.Authenticate((bool success) =>
        {
            if (success)
            {
                menuButtons[0].interactable = true;
                menuButtons[1].interactable = true;
                if (SuccessCallback != null)
                {
                    SuccessCallback();
                }
                Debug.Log("Authenticated");
            }
            else
            {
                Debug.Log("Auth Error");
                PlayerData.Instance.authError = true;
                enabled = false;
            }
        }, false);
    }

    public void ShowLeaderboardUI()
    {
        if (!Social.localUser.authenticated)
        {
            Authenticate(() =>
            {
                enabled = true;
                PlayerData.Instance.authError = false;
                UpdateAchievementsProgress();
                // Calls itself again after sign-in, when the user is authenticated, so the else
                // branch shows the UI; a failed sign-in never reaches this callback, so it cannot
                // loop.
                ShowLeaderboardUI();
            });
        }
        else
        {
            Analytics.CustomEvent("leaderboardOpen");
            Social.ShowLeaderboardUI();
        }
    }

    //used to send scores 
    public void PostScoreToLeaderborad(string leaderboardID, int score)
    {
        // While disabled, scores are dropped without any authentication attempt.
        if (!enabled)
        {
            return;
        }
        //if not authenticated, authenticates first, then posts score
        if (!Social.localUser.authenticated)
        {
            Authenticate(() =>
            {
                UpdateAchievementsProgress();
                PostScoreToLeaderborad(leaderboardID, score);
            });
        }
        else
        {
            Social.ReportScore(score, leaderboardID, (bool succes) =>
            {
                if (succes)
                {
                    Debug.Log("Succesfully posted score to leaderboard");
                }
                else
                {
                    Debug.Log("Error posting score to leaderboard");
                }
            });
        }
    }
    #endregion
    #region Achievement
    public void UnlockAchievement(string achievementID)
    {
        if (!enabled)
        {
            return;
        }
        // Reporting 100 percent unlocks the achievement.
        Social.ReportProgress(achievementID, 100, (bool success) => {
            if (success)
            {
                Debug.Log("Achievement unlocked");
            }
        });
    }

    public void IncrementAchievement(string achievementID, float step)
    {
        if (!enabled)
        {
            return;
        }
        // The local copy gains the float step while the platform receives it truncated to int; a
        // step of 5.7 adds 5.7 locally and 5 remotely.
        IncrementLocalAchievement (achievementID,step);
        PlayGamesPlatform.Instance.IncrementAchievement(achievementID, (int)step, delegate(bool success)
            {
                if (!success)
                {
                    Debug.Log("ID: " + achievementID + " - Increment error");
                }
            });
    }

    public void RevealAchievement(string achievementID)
    {
        if (!enabled)
        {
            return;
        }
        // Reporting 0 progress reveals the achievement without unlocking it.
        Social.ReportProgress(achievementID, 0, (bool success) => {
            if (success)
            {
                Debug.Log("Achievement Revealed");
            }
        });
    }

    /// <summary>
    /// Returns a 0 to 100 percentage, or -1 in four cases: disabled, not signed in, copy not yet
    /// loaded, or id missing. Achievements treats a negative result as unknown.
    /// </summary>
    public float GetAchievementProgress(string id)
    {
        if (!enabled)
        {
            return -1;
        }

        if (!Social.localUser.authenticated)
        {
            return -1;
        }

        if (PlayerData.Instance.achievementsRetrieved == null)
        {
            return -1;
        }

        foreach (var item in PlayerData.Instance.achievementsRetrieved)
        {
            if (item.id == id)
            {
                return (float)item.percentCompleted;
            }
        }
        return -1;
    }

    public void UpdateAchievementsProgress()
    {
        if (!enabled)
        {
            return;
        }
        Debug.Log("Update Achievement");
        // Loading is asynchronous; AchivementsRecieved fills the copy when results arrive, and
        // until then progress reads return -1.
        PlayGamesPlatform.Instance.LoadAchievements(AchivementsRecieved);
    }

    public void AchivementsRecieved( IAchievement[] achievements )
    {
        // Replaces the copy with fresh achievement objects holding only id and percentCompleted.
        PlayerData.Instance.achievementsRetrieved = new IAchievement[achievements.Length];
        for (int i = 0; i < achievements.Length; i++)
        {
            PlayerData.Instance.achievementsRetrieved[i] = Social.CreateAchievement();
            PlayerData.Instance.achievementsRetrieved[i].id = achievements[i].id;
            PlayerData.Instance.achievementsRetrieved[i].percentCompleted = achievements[i].percentCompleted;
        }
        Debug.Log("Local achievements updated");
    }

    /// <summary>
    /// Adds value to every entry with this id; nothing changes if the id is absent.
    /// </summary>
    public void IncrementLocalAchievement( string id, float value )
    {
        foreach (var item in PlayerData.Instance.achievementsRetrieved)
        {
            if ( item.id == id)
            {
                item.percentCompleted += value;
            }
        }
    }

    /// <summary>
    /// Overwrites the percentage of every entry with this id.
    /// </summary>
    public void SetLocalAchievementProgress(string id, float value )
    {
        foreach (var item in PlayerData.Instance.achievementsRetrieved)
        {
            if (item.id == id)
            {
                item.percentCompleted = value;
            }
        }
    }
    #endregion

    public void ShowAchievementsUI()
    {
        if (!Social.localUser.authenticated)
        {
            Authenticate(() =>
            {
                enabled = true;
                PlayerData.Instance.authError = false;
                UpdateAchievementsProgress();
                ShowAchievementsUI();
            });
        }
        else
        {
            Social.ShowAchievementsUI();
        }
    }
}
