/*
 * Builds a SkinStore by hand with the child layout the menu uses, then drives it through
 * GameTest's StartScene and Run, where Run advances time so fades and slides can finish. Each test
 * starts the scene, builds the store inactive and then switches it on, because switching it on is
 * what opens it. The tests cover browsing, buying and equipping with saved coins, switching to the
 * power-up store, and how the portrait row is reordered when the user keeps stepping one way.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>
    /// Set by BuildStore and read by BuyButton and the tests, so BuildStore must run first in each
    /// test.
    /// </summary>
    SkinStore store;

    /// <summary>
    /// The skin store as the menu holds it, inactive until opened, with three portraits 824 apart.
    /// Each description's child 2 is the equip button and child 3 the buy button.
    /// </summary>
    SkinStore BuildStore()
    {
        // The object stays inactive until every field below is assigned, because the tests treat
        // SetActive(true) as opening the store and then expect onStore to be set.
        GameObject go = GameScene.Ui("SkinStore", null);
        go.SetActive(false);
        store = go.AddComponent<SkinStore>();
        store.storeTrans = new GameObject("StoreTransition");
        store.storeTrans.AddComponent<AudioSource>();
        store.storeTrans.AddComponent<Animator>();
        store.powerUpStore = new GameObject("PowerUpStore");
        store.powerUpStore.SetActive(false);
        store.coinsText = GameScene.Ui("Coins", go.transform).AddComponent<Text>();
        store.leftArrow = GameScene.Ui("Left", go.transform).AddComponent<Button>();
        store.rightArrow = GameScene.Ui("Right", go.transform).AddComponent<Button>();
        store.leftScroll = Rect("LeftScroll");
        store.rightScroll = Rect("RightScroll");
        store.descriptionMask = Rect("DescriptionMask");
        store.skinsAlpha = GameScene.Ui("Skins", go.transform).AddComponent<CanvasGroup>();
        store.popUp = GameScene.Ui("PopUp", go.transform).AddComponent<CanvasGroup>();
        store.popUp.gameObject.SetActive(false);
        store.outOfBoundButton = GameScene.Ui("Outside", go.transform);
        store.outOfBoundButton.AddComponent<Button>().interactable = false;
        store.outOfBoundButton.AddComponent<Image>();
        store.popUpMask = Rect("PopUpMask");
        store.upScroll = Rect("UpScroll");
        store.downScroll = Rect("DownScroll");
        store.portraitsContainer = Rect("Portraits");
        store.descriptions = new GameObject[3];
        store.skinToShow = new GameObject[3];
        store.fondos = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            store.descriptions[i] = GameScene.Ui("Description" + i, go.transform);
            store.descriptions[i].SetActive(false);
            for (int child = 0; child < 4; child++)
                GameScene.Ui("Part" + child, store.descriptions[i].transform).AddComponent<Button>();
            // Only skin 0 starts owned, so description 0 shows its equip button and the others
            // show their buy buttons.
            store.descriptions[i].transform.GetChild(2).gameObject.SetActive(i == 0);
            store.descriptions[i].transform.GetChild(3).gameObject.SetActive(i != 0);
            store.skinToShow[i] = GameScene.Ui("Skin" + i, go.transform);
            store.skinToShow[i].SetActive(false);
            store.fondos[i] = GameScene.Ui("Background" + i, go.transform).AddComponent<Image>();
            // With i from 0 to 2, the portraits sit at x = -824, 0 and 824, one 824 step apart and
            // centred on the middle one.
            GameScene.Ui("Portrait" + i, store.portraitsContainer).transform.localPosition = new Vector3(824 * (i - 1), 0, 0);
        }
        store.transitionTime = 0.2f;
        return store;

        // A local function that captures go, so every scroll and mask rect is a direct child of
        // the store object.
        RectTransform Rect(string name)
        {
            return (RectTransform)GameScene.Ui(name, go.transform).transform;
        }
    }

    Button BuyButton(int skin)
    {
        return store.descriptions[skin].transform.GetChild(3).GetComponent<Button>();
    }

    [Fact]
    public void BrowseBuyEquipSaveAndClose()
    {
        StartScene();
        PlayerData.Instance.coins = 30000;
        BuildStore().gameObject.SetActive(true);
        Assert.True(GameManager.Instance.onStore);
        // At 30000 coins, buy button 2 is already not interactable when the store opens, which
        // matches the refused purchase of "Skin3" below.
        Assert.False(BuyButton(2).interactable);
        Run(0.5f);
        Assert.Equal("30000", store.coinsText.text);
        Assert.True(store.descriptions[0].activeSelf && store.rightArrow.interactable);

        store.ChangeShowingSkin(1);
        Assert.False(store.rightArrow.interactable);
        Run(0.5f);
        Assert.False(store.descriptions[0].activeSelf);
        Assert.True(store.descriptions[1].activeSelf && store.rightArrow.interactable);
        // One step right slides the container one spacing left: 0 - 824 = -824.
        Assert.Equal(-824, store.portraitsContainer.localPosition.x);

        store.OpenSkinPopUp();
        Run(0.4f);
        Assert.Equal(1, store.popUp.alpha);
        Assert.Equal(348, store.popUpMask.sizeDelta.y);
        Assert.True(store.skinToShow[1].activeSelf);
        Assert.True(store.outOfBoundButton.GetComponent<Button>().interactable);

        // Too few coins for the third look: nothing happens.
        store.BuySkin("Skin3");
        Assert.Equal(30000, PlayerData.Instance.coins);
        Assert.DoesNotContain(2, PlayerData.Instance.boughtSkins);

        // "Skin2" is index 1. It costs 30000 - 5000 = 25000 coins, is added to boughtSkins and
        // equipped at once, and its buy button is hidden and disabled. The 25000 spent shows as 25
        // progress on the coins-spent achievement.
        store.BuySkin("Skin2");
        Assert.Equal(5000, PlayerData.Instance.coins);
        Assert.Equal(1, PlayerData.Instance.currentSkin);
        Assert.Equal(new[] { 0, 1 }, PlayerData.Instance.boughtSkins);
        Assert.False(BuyButton(1).gameObject.activeSelf);
        Assert.False(BuyButton(1).interactable);
        Assert.True(ChallengesCounter.Instance.GetType3ChallengeStatus());
        Assert.Equal(25, SocialPlatforms.Instance.GetAchievementProgress("ACHIEVEMENT_ID_COINS_SPENT_1"));
        Run(0.4f);
        Assert.False(store.popUp.gameObject.activeSelf);
        Assert.False(store.skinToShow[1].activeSelf);

        // "Skin1" is index 0, and equipping it makes skin 1's equip button usable again.
        store.EquipSkin("Skin1");
        Assert.Equal(0, PlayerData.Instance.currentSkin);
        Assert.True(store.descriptions[1].transform.GetChild(2).GetComponent<Button>().interactable);

        store.SaveChanges();
        Assert.False(GameManager.Instance.onStore);
        Assert.False(store.gameObject.activeSelf);
        // SaveChanges both closes the store and writes the save file, whose JSON holds the bought
        // list.
        Assert.Contains("\"boughtSkins\":[0,1]", File.ReadAllText(SaveFilePath()));
    }

    [Fact]
    public void ChangeStoreShowsThePowerUpStore()
    {
        StartScene();
        BuildStore().gameObject.SetActive(true);
        Run(0.5f);

        // No Run is needed here, because the switch, the hidden skins and the animator state are
        // all checked straight away.
        store.ChangeStore();

        Assert.True(store.powerUpStore.activeSelf);
        Assert.False(store.gameObject.activeSelf);
        Assert.Equal(0, store.skinsAlpha.alpha);
        Assert.True(store.storeTrans.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ToPowerUps"));
    }

    [Fact]
    public void RepeatedStepMovesTheFarEndPortraitAcross()
    {
        StartScene();
        BuildStore().gameObject.SetActive(true);
        // References are taken first because the moves change sibling order, so the indexes stop
        // naming the same portraits.
        Transform first = store.portraitsContainer.GetChild(0);
        Transform last = store.portraitsContainer.GetChild(2);

        // The first step left already counts as repeated: the last portrait goes to the front.
        store.ChangeShowingSkin(-1);
        Assert.Same(last, store.portraitsContainer.GetChild(0));
        // The last portrait moves three spacings left, from 824 to 824 - 2472 = -1648, one spacing
        // before the first portrait at -824.
        Assert.Equal(824 - 824 * 3, last.localPosition.x);

        // A reversed step moves nothing; the next step right is repeated and moves the front one.
        store.ChangeShowingSkin(1);
        Assert.Same(last, store.portraitsContainer.GetChild(0));
        store.ChangeShowingSkin(1);
        Assert.Same(last, store.portraitsContainer.GetChild(2));
        // Three spacings right put it back at 824 as the last child, and the first portrait
        // returns to index 0.
        Assert.Equal(824 - 824 * 3 + 824 * 3, last.localPosition.x);
        Assert.Same(first, store.portraitsContainer.GetChild(0));
    }
}
