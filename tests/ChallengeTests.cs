/*
 * Checks challenge tracking and its two displays in a scene from StartScene. ChallengesCounter
 * turns game events into per-list progress in PlayerData, ChallengeNotificationManager plays
 * queued notifications only after it is told to start, and ChallengesMenu fills three banners from
 * PlayerData when turned on. Time advances through Run and Engine.Step, and the checks read
 * positions, texts and active states. The notification timings rest on the 0.3 s scroll phases and
 * 1 s hold that GameScene sets.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChallengeTests : GameTest
{
    [Fact]
    public void EventsCountTowardTheCurrentChallenges()
    {
        GameScene scene = StartScene();
        ChallengesCounter counter = ChallengesCounter.Instance;

        // Twelve pickups go against a ten-coin goal, so the checks below expect progress 10, not
        // 12.
        for (int i = 0; i < 12; i++)
            counter.CoinPicked();
        counter.AddUse("Magnet");
        // ChangeSkinChallenge alone is expected to complete the third list's current challenge.
        counter.ChangeSkinChallenge();

        // Coins complete the first list's challenge and stop counting; a magnet is not the second
        // list's boost challenge.
        Assert.Equal(10, PlayerData.Instance.currentType1ChallengeProgress);
        Assert.True(counter.GetType1ChallengeStatus());
        Assert.Equal(0, PlayerData.Instance.currentType2ChallengeProgress);
        Assert.False(counter.GetType2ChallengeStatus());
        Assert.True(counter.GetType3ChallengeStatus());

        // The last challenge of a list has no next one and is not counted.
        PlayerData.Instance.currentType2Challenge = 3;
        counter.AddUse("Magnet");
        Assert.Equal(0, PlayerData.Instance.currentType2ChallengeProgress);

        // Completing the coin challenge is expected to have queued its notification, so one frame
        // after activation its text is in the description.
        scene.notifications.ActivateAnimationNotifications();
        Engine.Step(frameTime);
        Assert.Equal("Pick up 10 coins", scene.notifications.challengeDescription.text);
    }

    [Fact]
    public void QueuedNotificationsShowOneAfterAnotherOnceAllowed()
    {
        GameScene scene = StartScene();
        ChallengeNotificationManager notifications = scene.notifications;
        // The first entry has text and type 1, the second has empty text and type 2; the checks
        // show type 2 brings up the new-record text in place of the description.
        notifications.AddNotificatonToQueue("Use a boost", 1);
        notifications.AddNotificatonToQueue("", 2);

        // A second without ActivateAnimationNotifications leaves the group at y 0, so queued
        // entries do not play on their own.
        Run(1);
        Assert.Equal(0, notifications.notificationGroupRT.anchoredPosition.y);

        notifications.ActivateAnimationNotifications();
        // At 0.7 s after activation, the group is expected at y 1888, the bottom scroll at -360,
        // and the first entry's text shown.
        Run(0.7f);
        Assert.Equal(1888, notifications.notificationGroupRT.anchoredPosition.y);
        Assert.Equal(-360, notifications.bottomScrollRT.anchoredPosition.y);
        Assert.Equal("Use a boost", notifications.challengeDescription.text);
        Assert.False(notifications.newRecordText.gameObject.activeSelf);

        // At 2.4 s after activation, the second entry is expected to be showing, with the panel
        // scaled to 0.75.
        Run(1.7f);
        Assert.True(notifications.newRecordText.gameObject.activeSelf);
        Assert.False(notifications.challengeDescription.gameObject.activeSelf);
        Assert.Equal(0.75f, notifications.transform.localScale.x);

        // At 4.9 s after activation, the group is expected at y 2250.
        Run(2.5f);
        Assert.Equal(2250, notifications.notificationGroupRT.anchoredPosition.y);
    }

    [Fact]
    public void ChallengesMenuFillsItsThreeBanners()
    {
        StartScene();
        // Type 1 progress is 3 on the ten-coin challenge; type 2 is challenge 2 with progress 1,
        // which the text below shows to be the three-boost one.
        PlayerData.Instance.currentType1ChallengeProgress = 3;
        PlayerData.Instance.currentType2Challenge = 2;
        PlayerData.Instance.currentType2ChallengeProgress = 1;
        // The menu is built while off, so its fields are all set before it turns on.
        GameObject menu = new GameObject("ChallengesMenu");
        menu.SetActive(false);
        ChallengesMenu challenges = menu.AddComponent<ChallengesMenu>();
        GameObject[] banners = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Children are created as Icon, Bar and Text, so GetChild(1) is the bar and
            // GetChild(2) the text.
            banners[i] = GameScene.Ui("Banner" + i, menu.transform);
            GameScene.Ui("Icon", banners[i].transform);
            ((RectTransform)GameScene.Ui("Bar", banners[i].transform).transform).sizeDelta = new Vector2(0, 40);
            GameScene.Ui("Text", banners[i].transform).AddComponent<Text>();
        }
        challenges.banner1 = banners[0];
        challenges.banner2 = banners[1];
        challenges.banner3 = banners[2];

        // Turning the menu on is what fills the banners.
        menu.SetActive(true);

        // Bar width is progress over goal times a full width of 557: 557 × 3 / 10 = 167.1 for the
        // coins and 557 × 1 / 3 ≈ 185.67 for the boosts, with the height of 40 kept.
        Assert.Equal(167.1f, ((RectTransform)banners[0].transform.GetChild(1)).sizeDelta.x, 3);
        Assert.Equal(40, ((RectTransform)banners[0].transform.GetChild(1)).sizeDelta.y);
        Assert.Equal("Pick up 10 coins", banners[0].transform.GetChild(2).GetComponent<Text>().text);
        Assert.Equal(557 / 3f, ((RectTransform)banners[1].transform.GetChild(1)).sizeDelta.x, 3);
        Assert.Equal("Use 3 boosts", banners[1].transform.GetChild(2).GetComponent<Text>().text);
        Assert.Equal("Change your look", banners[2].transform.GetChild(2).GetComponent<Text>().text);
    }
}
