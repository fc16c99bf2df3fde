// Stand-in for the sign-in and achievements service: Unity's Social API
// (UnityEngine.SocialPlatforms) and Google Play Games (GooglePlayGames). There is no service here:
// a local player is signed in at once, and achievement progress and best scores are kept in memory.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class Achievement : IAchievement
    {
        public string id { get; set; }
        public double percentCompleted { get; set; }
    }

    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Hands each call on to the active platform. With none active, the player is signed out.
    /// </summary>
    public static class Social
    {
        static ILocalUser signedOut = new LocalUser();

        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser
        {
            get { return Active == null ? signedOut : Active.localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }

        public static IAchievement CreateAchievement()
        {
            return new Achievement();
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

// SocialPlatforms imports these namespaces and uses nothing from them: each holds one empty type
// so that its using directive compiles.
namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameClient
    {
    }
}

namespace GooglePlayGames.BasicApi.Quests
{
    public interface IQuestsClient
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public interface IRealTimeMultiplayerClient
    {
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        /// <summary>
        /// Set by a test to have sign-in refused, as without a network.
        /// </summary>
        public static bool signInFails;

        /// <summary>
        /// The game's achievements as the service's setup lists them, each starting at 0 percent.
        /// </summary>
        static readonly string[] achievementIDs =
        {
            "ACHIEVEMENT_ID_FIRST_RUN",
            "ACHIEVEMENT_ID_COINS_1", "ACHIEVEMENT_ID_COINS_2", "ACHIEVEMENT_ID_COINS_3",
            "ACHIEVEMENT_ID_COINS_SPENT_1", "ACHIEVEMENT_ID_COINS_SPENT_2", "ACHIEVEMENT_ID_COINS_SPENT_3",
            "ACHIEVEMENT_ID_ALTITUDE_1", "ACHIEVEMENT_ID_ALTITUDE_2", "ACHIEVEMENT_ID_ALTITUDE_3", "ACHIEVEMENT_ID_ALTITUDE_4",
            "ACHIEVEMENT_ID_ENEMIES_SLAIN_1", "ACHIEVEMENT_ID_ENEMIES_SLAIN_2", "ACHIEVEMENT_ID_ENEMIES_SLAIN_3",
            "ACHIEVEMENT_ID_PLAY_SESSIONS_1", "ACHIEVEMENT_ID_PLAY_SESSIONS_2", "ACHIEVEMENT_ID_PLAY_SESSIONS_3",
            "ACHIEVEMENT_ID_BOOST_USES_1", "ACHIEVEMENT_ID_BOOST_USES_2",
            "ACHIEVEMENT_ID_HITTED_1", "ACHIEVEMENT_ID_HITTED_2"
        };

        Dictionary<string, double> progress = new Dictionary<string, double>();
        Dictionary<string, long> bestScores = new Dictionary<string, long>();
        LocalUser user = new LocalUser();

        public static PlayGamesPlatform Instance { get; private set; }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
            foreach (string id in achievementIDs)
                Instance.progress[id] = 0;
        }

        /// <summary>
        /// Makes this the platform that Social uses.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool> callback, bool silent)
        {
            user.authenticated = !signInFails;
            callback(user.authenticated);
        }

        /// <summary>
        /// Adds the steps as percentage points, up to 100.
        /// </summary>
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            bool known = user.authenticated && progress.ContainsKey(achievementID);
            if (known)
                progress[achievementID] = Math.Min(100, progress[achievementID] + steps);
            callback(known);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            List<IAchievement> achievements = new List<IAchievement>();
            foreach (KeyValuePair<string, double> entry in progress)
                achievements.Add(new Achievement { id = entry.Key, percentCompleted = entry.Value });
            callback(achievements.ToArray());
        }

        /// <summary>
        /// 100 unlocks; less, such as 0, only reveals and leaves the progress as it is.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool known = user.authenticated && this.progress.ContainsKey(achievementID);
            if (known && progress >= 100)
                this.progress[achievementID] = 100;
            callback(known);
        }

        /// <summary>
        /// Keeps the best score of each leaderboard.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated && (!bestScores.ContainsKey(board) || score > bestScores[board]))
                bestScores[board] = score;
            callback(user.authenticated);
        }

        public void ShowAchievementsUI()
        {
            foreach (KeyValuePair<string, double> entry in progress)
                Console.WriteLine("Achievements UI: " + entry.Key + " " + entry.Value + "%");
        }

        public void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, long> entry in bestScores)
                Console.WriteLine("Leaderboard UI: " + entry.Key + " best " + entry.Value);
        }
    }
}
