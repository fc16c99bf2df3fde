using UnityEngine;

/// <summary>
/// Counts the run's events toward the current challenge of each of the three lists. PlayerData
/// keeps the index of each current challenge and its count. A challenge whose count reaches its
/// quantity is complete for this run: the results screen then moves PlayerData to the next one.
/// The object lives in the game scene, which is loaded anew after each results screen.
/// </summary>
public class ChallengesCounter : MonoBehaviour
{
    public static ChallengesCounter Instance;

    [System.Serializable]
    public class Challenge
    {
        /// <summary>
        /// What the challenge counts: "Coin", "Boost", "Magnet" or "Skin".
        /// </summary>
        public string action;
        public int quantity;

        public Challenge(string action, int quantity)
        {
            this.action = action;
            this.quantity = quantity;
        }
    }

    // Matched by index with the descriptions. The last challenge of a list has no next one, so it
    // is never completed.
    public Challenge[] type1Challenges = { new Challenge("Coin", 10), new Challenge("Coin", 50), new Challenge("Coin", 100), new Challenge("Coin", 250) };
    public string[] type1Descriptions = { "Pick up 10 coins", "Pick up 50 coins", "Pick up 100 coins", "Pick up 250 coins" };

    public Challenge[] type2Challenges = { new Challenge("Boost", 1), new Challenge("Magnet", 1), new Challenge("Boost", 3), new Challenge("Magnet", 3) };
    public string[] type2Descriptions = { "Use a boost", "Use a magnet", "Use 3 boosts", "Use 3 magnets" };

    public Challenge[] type3Challenges = { new Challenge("Skin", 1), new Challenge("Magnet", 2), new Challenge("Skin", 3), new Challenge("Boost", 5) };
    public string[] type3Descriptions = { "Change your look", "Use 2 magnets", "Change your look 3 times", "Use 5 boosts" };

    bool type1Completed, type2Completed, type3Completed;

    void Awake()
    {
        Instance = this;
    }

    public void CoinPicked()
    {
        Count("Coin");
    }

    /// <summary>
    /// ability is "Boost" or "Magnet".
    /// </summary>
    public void AddUse(string ability)
    {
        Count(ability);
    }

    public void ChangeSkinChallenge()
    {
        Count("Skin");
    }

    public bool GetType1ChallengeStatus()
    {
        return type1Completed;
    }

    public bool GetType2ChallengeStatus()
    {
        return type2Completed;
    }

    public bool GetType3ChallengeStatus()
    {
        return type3Completed;
    }

    void Count(string action)
    {
        PlayerData data = PlayerData.Instance;
        type1Completed = Count(action, type1Challenges, type1Descriptions, data.currentType1Challenge, ref data.currentType1ChallengeProgress, type1Completed);
        type2Completed = Count(action, type2Challenges, type2Descriptions, data.currentType2Challenge, ref data.currentType2ChallengeProgress, type2Completed);
        type3Completed = Count(action, type3Challenges, type3Descriptions, data.currentType3Challenge, ref data.currentType3ChallengeProgress, type3Completed);
    }

    /// <summary>
    /// Returns whether the current challenge of the list is complete, and queues its notification
    /// when this event completes it.
    /// </summary>
    bool Count(string action, Challenge[] challenges, string[] descriptions, int index, ref int progress, bool completed)
    {
        if (completed || index >= challenges.Length - 1 || challenges[index].action != action)
            return completed;

        progress++;
        if (progress < challenges[index].quantity)
            return false;

        ChallengeNotificationManager.instance.AddNotificatonToQueue(descriptions[index], 1);
        return true;
    }
}
