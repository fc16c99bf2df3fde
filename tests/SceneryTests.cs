/*
 * Tests small scene components, each on hand-built objects with no started scene. Covered are the
 * decoration selector, the leaderboard scroller with its inertia, the hover resizer, the statue
 * sprite cycle, the play-time counter through pause and quit, and the treasure chest reward.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneryTests : GameTest
{
    /// <summary>
    /// Makes a parent with the given number of inactive children, each named by name plus index, so
    /// a test can see which ones a component switches on.
    /// </summary>
    static GameObject Group(string name, Transform parent, int children)
    {
        GameObject group = new GameObject(name);
        // false keeps the local transform values instead of keeping the world position.
        group.transform.SetParent(parent, false);
        for (int i = 0; i < children; i++)
        {
            GameObject child = new GameObject(name + i);
            child.transform.SetParent(group.transform, false);
            child.SetActive(false);
        }
        return group;
    }

    [Fact]
    public void DecorationsListedAreSwitchedOn()
    {
        DecorativeForeGroundSelector selector = new GameObject("Decorations").AddComponent<DecorativeForeGroundSelector>();
        GameObject back = Group("Back", selector.transform, 4);
        GameObject front = Group("Front", selector.transform, 13);
        selector.frontDecorationList = new List<DecorativeFrontType> { DecorativeFrontType.MedallionsV, DecorativeFrontType.StoneLamps };
        selector.backDecorationList = new List<DecorativeBackType> { DecorativeBackType.PaperLampRed };

        selector.ActivateDesiredItems();

        // Only the children at the listed types' places switch on: front 1 and 12 out of 13, and
        // back 3 out of 4.
        Assert.Equal(new[] { 1, 12 }, Enumerable.Range(0, 13).Where(i => front.transform.GetChild(i).gameObject.activeSelf));
        Assert.Equal(new[] { 3 }, Enumerable.Range(0, 4).Where(i => back.transform.GetChild(i).gameObject.activeSelf));
    }

    [Fact]
    public void LeaderboardScrollsWithInertiaAndAddsArchPieces()
    {
        LeaderBoardScroller scroller = GameScene.Ui("Leaderboard", null).AddComponent<LeaderBoardScroller>();
        scroller.arch = GameScene.Ui("Arch", scroller.transform);
        scroller.container = GameScene.Ui("Entries", scroller.transform);
        for (int i = 0; i < 6; i++)
            GameScene.Ui("Entry" + i, scroller.container.transform).transform.localPosition = new Vector3(0, -200 * i, 0);
        Engine.Step(frameTime);

        // Pressed at 0, then dragging the pointer down by 20 a frame moves the arch up by 20 a
        // frame.
        for (int frame = 0; frame <= 20; frame++)
            Engine.Step(frameTime, true, new Vector3(0, -20 * frame, 0));
        // Twenty frames of 20 each move the arch 400.
        Assert.Equal(400, scroller.arch.transform.localPosition.y);

        Engine.Step(frameTime, false, new Vector3(0, -400, 0));
        // The release frame carries on at the drag's speed and adds 18.5, which gives 418.5.
        Assert.Equal(418.5f, scroller.arch.transform.localPosition.y);
        // Scrolling this far adds one arch piece, with an Image at y −2200 and a scale of 1.25.
        GameObject piece = scroller.arch.transform.GetChild(0).gameObject;
        Assert.NotNull(piece.GetComponent<Image>());
        Assert.Equal(-2200, piece.GetComponent<RectTransform>().localPosition.y);
        Assert.Equal(1.25f, piece.transform.localScale.x);

        Run(1);
        float rest = scroller.arch.transform.localPosition.y;
        // After one second the container has caught up with the arch.
        Assert.Equal(rest, scroller.container.transform.localPosition.y);
        Run(0.2f);
        // 0.2 s later the inertia has run out and the arch rests, and no second piece was added.
        Assert.Equal(rest, scroller.arch.transform.localPosition.y);
        Assert.Equal(1, scroller.arch.transform.childCount);

        // A new press somewhere else starts a new drag there, with no jump across the gap.
        Engine.Step(frameTime, true, new Vector3(0, 300, 0));
        Assert.Equal(rest, scroller.arch.transform.localPosition.y);
    }

    [Fact]
    public void HoverGrowsByFifteenPercentAndBack()
    {
        CategoryResizer resizer = new GameObject("Category").AddComponent<CategoryResizer>();
        // One frame lets the resizer start before the pointer events arrive.
        Engine.Step(frameTime);

        resizer.PointerEnter();
        Run(2);
        // Two seconds is enough for the scale to settle at 1.15, checked to 3 decimals.
        Assert.Equal(1.15f, resizer.transform.localScale.x, 3);

        resizer.PointerExit();
        Run(2);
        Assert.Equal(1, resizer.transform.localScale.y, 3);
    }

    [Fact]
    public void StatueCyclesItsSprites()
    {
        GameObject statue = new GameObject("Statue");
        SpriteRenderer renderer = statue.AddComponent<SpriteRenderer>();
        StatueDancingAnimation dance = statue.AddComponent<StatueDancingAnimation>();
        dance.spritesList = new[] { new Sprite(), new Sprite(), new Sprite() };
        dance.spriteChangeWaitTime = 0.1f;

        // After 0.11 s one 0.1 s change has passed, so sprite 1 shows.
        Run(0.11f);
        Assert.Same(dance.spritesList[1], renderer.sprite);
        Run(0.2f);
        // At 0.31 s three changes have passed, going 1, 2 and back to 0, which shows the cycle
        // wraps.
        Assert.Same(dance.spritesList[0], renderer.sprite);
    }

    [Fact]
    public void PlayTimeStopsWhilePausedAndIsReportedOnQuit()
    {
        new GameObject("TimeCounter").AddComponent<TimeCounter>();
        Run(1);
        float played = PlayerData.Instance.totalGameTime;
        // One second of frames counts about one second, checked to 1 decimal.
        Assert.Equal(1, played, 1);

        // While the app is paused the count must not grow.
        Engine.SendToAll("OnApplicationPause", true);
        Run(1);
        Assert.Equal(played, PlayerData.Instance.totalGameTime);

        Engine.SendToAll("OnApplicationPause", false);
        Run(1);
        Assert.True(PlayerData.Instance.totalGameTime > played);
        // Quitting writes the total to the console as an analytics line.
        Assert.Contains("Analytics: totalGameTime time=", Output(() => Engine.SendToAll("OnApplicationQuit")));
    }

    [Fact]
    public void TreasureChestOpensGivesARewardAndCloses()
    {
        // Loads first so that a save file exists for the reward to be written to.
        PlayerData.Instance.LoadGame();
        GameObject chest = new GameObject("Chest");
        Animator animator = chest.AddComponent<Animator>();
        TreasureChestLidAnimator lid = chest.AddComponent<TreasureChestLidAnimator>();
        chest.AddComponent<TreasureChestRandomReward>();
        Engine.Step(frameTime);

        lid.ActivateAnimation();
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Open_TreasureChest"));
        chest.SendMessage("AnimationFinished");
        lid.ApplyClosedSprite();

        PlayerData data = PlayerData.Instance;
        // Every counter starts at its default, so any positive sum is the chest's reward.
        int rewards = data.coins + data.activeQuantity.Values.Sum() + data.passiveQuantity.Values.Sum();
        Assert.True(rewards > 0);
        ResetPlayerData();
        // Reloaded from the file to show the reward was saved and not only held in memory.
        PlayerData.Instance.ApplySaveFile(PlayerData.Instance.LoadGame());
        Assert.Equal(rewards, PlayerData.Instance.coins + PlayerData.Instance.activeQuantity.Values.Sum() + PlayerData.Instance.passiveQuantity.Values.Sum());
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Closed_TreasureChest"));
    }
}
