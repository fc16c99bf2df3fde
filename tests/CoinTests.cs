using UnityEngine;
using Xunit;

public class CoinTests : GameTest
{
    GameScene scene;

    MoveCoin Coin(string name, bool pickUp, Vector3 position)
    {
        scene = scene ?? StartScene();
        if (GameObject.Find("CoinPosition") == null)
            new GameObject("CoinPosition").transform.position = new Vector3(0, 12, 0);
        GameObject go = new GameObject(name);
        go.transform.position = position;
        MoveCoin coin = go.AddComponent<MoveCoin>();
        coin.speed = 10;
        coin.pickUp = pickUp;
        return coin;
    }

    [Fact]
    public void DriftingCoinFliesToTheHudAndCreditsOnce()
    {
        MoveCoin coin = Coin("Coin", false, new Vector3(0, 0, 0));

        Run(0.5f);
        Assert.Equal(0, PlayerData.Instance.coins);
        // The drift moves by time, not by frame, in depth as well.
        Assert.InRange(coin.transform.position.z, 0, 1);
        Run(3);

        Assert.Equal(1, PlayerData.Instance.coins);
        Assert.Equal(1, scene.manager.runCoins);
        Assert.Null(GameObject.Find("Coin"));
    }

    [Fact]
    public void PickUpCoinWaitsForThePlayersContact()
    {
        MoveCoin coin = Coin("CoinPickUp", true, new Vector3(5, 0, 0));
        Run(1);
        Assert.Equal(5, coin.transform.position.x);

        coin.SendMessage("OnTriggerEnter2D", scene.player.GetComponent<BoxCollider2D>());
        Assert.Equal(1, PlayerData.Instance.currentType1ChallengeProgress);
        Run(4);

        Assert.Equal(1, PlayerData.Instance.coins);
        Assert.Null(GameObject.Find("CoinPickUp"));
    }

    [Fact]
    public void MagnetPullsPickUpCoinsInRangeThroughThePlayer()
    {
        MoveCoin near = Coin("CoinPickUp", true, new Vector3(2, 2, 0));
        MoveCoin far = Coin("FarCoinPickUp", true, new Vector3(8, 0, 0));
        scene.manager.MagnetActivated = true;

        // Under the magnet, contact leaves the coin to the magnet's pull.
        near.SendMessage("OnTriggerEnter2D", scene.player.GetComponent<BoxCollider2D>());
        Assert.Equal(0, PlayerData.Instance.currentType1ChallengeProgress);
        // The wait drawn is under 1 s, and the pull then covers 2/3 unit a second: after 3 s the
        // coin, 2.83 away at first, is under 2 away for every draw, and not yet at the player.
        Run(3);
        Assert.True(Vector3.Distance(near.transform.position, scene.player.transform.position) < 2);
        Run(8);

        Assert.Equal(1, PlayerData.Instance.coins);
        Assert.Null(GameObject.Find("CoinPickUp"));
        Assert.Equal(8, far.transform.position.x);
    }
}
