/*
 * Tests ActiveAbilities in a freshly built scene. Each run gives the player two boosts and two
 * magnets, adds the abilities object with its two animation objects turned off, then uses
 * abilities and advances time with Run. Results are read from the shared state an ability changes:
 * PlayerData charges and counters, the GameManager buttons and magnet flag, the player's
 * Rigidbody2D, Animator and SpriteRenderer, and the physics layer pairs that let the player pass
 * through.
 */
using UnityEngine;
using Xunit;

public class AbilityTests : GameTest
{
    GameScene scene;
    ActiveAbilities abilities;

    void StartRun()
    {
        scene = StartScene();
        // With two charges of each, one use should leave exactly 1, and a second use should leave
        // 0.
        PlayerData.Instance.activeQuantity[ActiveType.Boost] = 2;
        PlayerData.Instance.activeQuantity[ActiveType.Magnet] = 2;
        GameObject go = new GameObject("Abilities");
        // A sorting order of 3 is the baseline; the boost test expects 20 during the boost and 3
        // again afterwards.
        go.AddComponent<SpriteRenderer>().sortingOrder = 3;
        abilities = go.AddComponent<ActiveAbilities>();
        abilities.magnetAnim = new GameObject("MagnetAnim");
        abilities.boostAnim = new GameObject("BoostAnim");
        // Both animation objects start off, so activeSelf shows whether an ability turned them on.
        abilities.magnetAnim.SetActive(false);
        abilities.boostAnim.SetActive(false);
        Engine.Step(frameTime);
    }

    /// <summary>
    /// Passing requires both the Player–Hazard and Player–Enemies pairs to ignore collisions; one
    /// alone reports false.
    /// </summary>
    static bool PlayerPassesHazards()
    {
        return Physics2D.GetIgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Hazard"))
            && Physics2D.GetIgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Enemies"));
    }

    [Fact]
    public void BoostLiftsThePlayerThroughHazardsThenStops()
    {
        StartRun();

        abilities.UseActiveAbility("Boost");

        Assert.Equal(1, PlayerData.Instance.activeQuantity[ActiveType.Boost]);
        Assert.False(scene.manager.activeButton2.gameObject.activeSelf);
        Assert.Equal(1, PlayerData.Instance.boostUses);
        Assert.True(ChallengesCounter.Instance.GetType2ChallengeStatus());
        Assert.True(scene.player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Fly"));
        Assert.True(abilities.boostAnim.activeSelf);
        Assert.True(PlayerPassesHazards());
        // The boost is expected to set an upward velocity of exactly 30 and to switch the animator
        // to Fly.
        Assert.Equal(30, scene.player.GetComponent<Rigidbody2D>().velocity.y);
        Assert.Equal(20, abilities.GetComponent<SpriteRenderer>().sortingOrder);

        // The boost lasts about one second.
        Run(0.9f);
        Assert.True(PlayerPassesHazards());
        // The total of 1.5 s puts the check well past the boost's end.
        Run(0.6f);

        Assert.False(PlayerPassesHazards());
        Assert.Equal(0, scene.player.GetComponent<Rigidbody2D>().velocity.y);
        Assert.Equal(1, scene.player.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(3, abilities.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.False(abilities.boostAnim.activeSelf);
    }

    [Fact]
    public void MagnetLastsTenSecondsAndItsButtonHidesWhenNoneRemain()
    {
        StartRun();

        abilities.UseActiveAbility("Magnet");
        Assert.True(scene.manager.MagnetActivated && abilities.magnetAnim.activeSelf);
        Assert.False(scene.manager.activeButton1.interactable);
        // 10.1 s just passes the ten-second magnet.
        Run(10.1f);
        Assert.False(scene.manager.MagnetActivated || abilities.magnetAnim.activeSelf);
        Assert.True(scene.manager.activeButton1.interactable);

        abilities.UseActiveAbility("Magnet");
        Assert.Equal(0, PlayerData.Instance.activeQuantity[ActiveType.Magnet]);
        Assert.False(scene.manager.activeButton1.gameObject.activeSelf);
        Run(10.1f);
        // After the last charge, the button is expected to stay non-interactable even when the
        // magnet ends.
        Assert.False(scene.manager.activeButton1.interactable);
    }

    [Fact]
    public void NoAbilityWhileFightingAndMinBoostEndsTheRevive()
    {
        StartRun();
        // While fighting, Boost is expected to do nothing: no charge used and no pass-through.
        GameManager.playerMovement.OnFight = true;
        abilities.UseActiveAbility("Boost");
        Assert.Equal(2, PlayerData.Instance.activeQuantity[ActiveType.Boost]);
        Assert.False(PlayerPassesHazards());

        GameManager.playerMovement.OnFight = false;
        GameManager.playerMovement.reviving = true;
        // The minimal boost is expected to lift the player through hazards, end the revive within
        // a second, and use no charge.
        abilities.UseMinBoost();
        Assert.True(PlayerPassesHazards());
        Run(1);
        Assert.False(GameManager.playerMovement.reviving);
        Assert.False(PlayerPassesHazards());
        Assert.Equal(2, PlayerData.Instance.activeQuantity[ActiveType.Boost]);
    }
}
