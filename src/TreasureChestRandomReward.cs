using UnityEngine;

/// <summary>
/// Beside TreasureChestLidAnimator on the chest. The reward is picked at random among what
/// PlayerData holds: coins, or one of the abilities.
/// </summary>
public class TreasureChestRandomReward : MonoBehaviour
{
    public int coinsReward = 500;
    public int abilityReward = 1;

    public void LidAnimationFinished()
    {
        // 0 is coins, 1 and 2 the active abilities, 3 and 4 the passive ones.
        int reward = Random.Range(0, 5);
        if (reward == 0)
            PlayerData.Instance.coins += coinsReward;
        else if (reward <= 2)
            PlayerData.Instance.activeQuantity[(ActiveType)(reward - 1)] += abilityReward;
        else
            PlayerData.Instance.passiveQuantity[(PassiveSkills)(reward - 2)] += abilityReward;

        PlayerData.Instance.SaveGame();
    }
}
