/*
 * Builds the game scene's objects in code: camera, player, GameManager, social buttons, sound,
 * challenge counter, lava, the challenge notification panel and the results screen. Each object
 * gets its components, and the public fields those components read are filled in. The constructor
 * wires everything in one pass and calls BuildResultsScreen last, which makes the results
 * hierarchy while it is active and then turns its root off. Ui gives each UI piece a RectTransform
 * under its parent, Shaken adds ResultsScreenShake, and BannerShown reads back a results banner
 * through fixed child indices that BuildResultsScreen sets by creation order.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The game scene's objects as the scene would hold them, with the project's components and the
/// references their public fields need. Art is left blank. The results screen starts inactive.
/// </summary>
public class GameScene
{
    public GameObject camera, player, results, keys;
    public GameManager manager;
    public SocialPlatforms social;
    public SoundManager sound;
    public ChallengeNotificationManager notifications;
    public LoadMainGame resultsScreen;
    /// <summary>
    /// Holds one entry per results challenge slot, filled in the loop in BuildResultsScreen.
    /// </summary>
    public ChallengeBannerAnimator[] banners = new ChallengeBannerAnimator[3];
    public Text tapText, multiplierText;

    public GameScene()
    {
        camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<SmoothCamera>();
        camera.AddComponent<InputManager>();

        player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<BoxCollider2D>();
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.magicPad = new GameObject("MagicPad");
        movement.crosshair = new GameObject("Crosshair");
        // The rolling AudioSource sits on the player object itself, next to its physics and sprite
        // components.
        movement.rollingSource = player.AddComponent<AudioSource>();

        GameObject gameManager = new GameObject("GameManager");
        manager = gameManager.AddComponent<GameManager>();
        // Because the component has not been awoken yet, the Behaviour stub's enabled setter calls
        // no OnDisable here; the GameManager simply starts disabled.
        manager.enabled = false;
        manager.playerObject = player;
        // The buttons are root-level UI objects, since a null parent leaves them outside any
        // hierarchy.
        manager.activeButton1 = Ui("MagnetButton", null).AddComponent<Button>();
        manager.activeButton2 = Ui("BoostButton", null).AddComponent<Button>();
        manager.gameUI = Ui("GameUI", null);
        manager.jumpPadSource = gameManager.AddComponent<AudioSource>();

        social = new GameObject("SocialPlatforms").AddComponent<SocialPlatforms>();
        social.manager = manager;
        social.menuButtons = new[] { Ui("LeaderboardButton", null).AddComponent<Button>(), Ui("AchievementsButton", null).AddComponent<Button>() };
        // Both social menu buttons start non-interactable.
        foreach (Button button in social.menuButtons)
            button.interactable = false;

        sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.mixer = new AudioMixer();
        sound.bgmSource = sound.gameObject.AddComponent<AudioSource>();
        sound.bgmLayerSource = sound.gameObject.AddComponent<AudioSource>();
        sound.lavaSource = sound.gameObject.AddComponent<AudioSource>();
        // AudioClip.Create takes samples per channel, so 44100 × 60 samples at 44100 Hz is a 60 s
        // stereo clip, not streamed.
        sound.lavaSource.clip = AudioClip.Create("Lava", 44100 * 60, 2, 44100, false);
        sound.bgm = new AudioClip[5];
        sound.bgmLayer = new AudioClip[5];
        // There are five background tracks, each paired with a layer clip of the same index and
        // length (44100 × 120 samples, 120 s).
        for (int i = 0; i < 5; i++)
        {
            sound.bgm[i] = AudioClip.Create("Track" + i, 44100 * 120, 2, 44100, false);
            sound.bgmLayer[i] = AudioClip.Create("Layer" + i, 44100 * 120, 2, 44100, false);
        }
        // The template carries both an AudioSource and OneShotAudio, so whatever Engine.MakePrefab
        // makes from it has both.
        GameObject oneShot = new GameObject("OneShot");
        oneShot.AddComponent<AudioSource>();
        oneShot.AddComponent<OneShotAudio>();
        sound.oneShotPrefab = Engine.MakePrefab(oneShot);

        // No reference to the counter is kept here; the tests reach it through
        // ChallengesCounter.Instance.
        new GameObject("ChallengesCounter").AddComponent<ChallengesCounter>();
        new GameObject("Lava").AddComponent<MoveLava>().speed = 1;

        // Every notification part is created as a UI child under the notification root's
        // transform.
        notifications = Ui("Notification", null).AddComponent<ChallengeNotificationManager>();
        notifications.notificationGroupRT = (RectTransform)Ui("Group", notifications.transform).transform;
        notifications.paperGroupRT = (RectTransform)Ui("Paper", notifications.transform).transform;
        notifications.bottomScrollRT = (RectTransform)Ui("BottomScroll", notifications.transform).transform;
        notifications.topScrollRT = (RectTransform)Ui("TopScroll", notifications.transform).transform;
        notifications.challengeDescription = Ui("Description", notifications.transform).AddComponent<Text>();
        notifications.challengeHeader = Ui("Header", notifications.transform).AddComponent<Text>();
        notifications.newRecordText = Ui("NewRecord", notifications.transform).AddComponent<Text>();
        // The chained assignment sets all three scroll phases to 0.3 s, and the hold lasts 1 s.
        notifications.scrollRisingTime = notifications.scrollOpenCloseTime = notifications.scrollLoweringTime = 0.3f;
        notifications.scrollHoldTime = 1;

        BuildResultsScreen();
    }

    void BuildResultsScreen()
    {
        // All results pieces hang under this root, so deactivating it at the end hides the whole
        // screen.
        results = Ui("ResultsScreen", null);
        resultsScreen = results.AddComponent<LoadMainGame>();
        results.AddComponent<AudioSource>();
        resultsScreen.openingTime = 1.5f;
        resultsScreen.shakeDuration = 0.4f;
        resultsScreen.resultsFrameAnimationTime = 1;
        // Shaken marks the pieces that carry ResultsScreenShake: the hands, light, statue and
        // challenges group, but not the frame or texts.
        resultsScreen.leftHand = Shaken(Ui("LeftHand", results.transform)).transform;
        resultsScreen.rightHand = Shaken(Ui("RightHand", results.transform)).transform;
        resultsScreen.buddaLight = Shaken(Ui("Light", results.transform)).AddComponent<Image>();
        // Alpha 0 makes the light start invisible.
        resultsScreen.buddaLight.color = new Color(1, 1, 1, 0);
        resultsScreen.buddaNormal = Shaken(Ui("Statue", results.transform)).AddComponent<Image>();
        resultsScreen.resultsFrame = (RectTransform)Ui("ResultsFrame", results.transform).transform;
        // Under the RectTransform stub this sets localPosition to (0, 600), so the frame starts
        // 600 units above its parent.
        resultsScreen.resultsFrame.anchoredPosition = new Vector2(0, 600);
        resultsScreen.highScoreText = Ui("HighScore", resultsScreen.resultsFrame).AddComponent<Text>();
        resultsScreen.highScoreText.text = "High score";
        resultsScreen.currentScoreText = Ui("Score", resultsScreen.resultsFrame).AddComponent<Text>();
        // tapMessageText is the GameObject, not the Text; its Text starts transparent and its
        // TextDim uses a 0.5 s dim.
        resultsScreen.tapMessageText = Ui("TapText", results.transform);
        tapText = resultsScreen.tapMessageText.AddComponent<Text>();
        tapText.color = new Color(1, 1, 1, 0);
        resultsScreen.tapMessageText.AddComponent<TextDim>().dimDuration = 0.5f;

        // One ticketGroup object carries both the multiplier Text and the TicketGroupAnimator.
        GameObject ticketGroup = Ui("TicketGroup", results.transform);
        multiplierText = ticketGroup.AddComponent<Text>();
        keys = Ui("Keys", results.transform);
        // Keys is turned off before TicketCompleteProxy is added, and the proxy links the ticket
        // animator to the results screen.
        keys.SetActive(false);
        TicketCompleteProxy proxy = keys.AddComponent<TicketCompleteProxy>();
        proxy.anim = ticketGroup.AddComponent<TicketGroupAnimator>();
        proxy.results = resultsScreen;

        resultsScreen.challengesGroup = Shaken(Ui("Challenges", results.transform));
        resultsScreen.challengesGroup.AddComponent<CanvasGroup>();
        GameObject[] challenges = new GameObject[3];
        // Each slot's children are created in a fixed order: Info, then Border, and inside Info
        // the Icon, Bar and Description. BannerShown relies on the indices this order gives.
        for (int i = 0; i < 3; i++)
        {
            challenges[i] = Ui("Challenge" + (i + 1), resultsScreen.challengesGroup.transform);
            challenges[i].AddComponent<AudioSource>();
            GameObject info = Ui("Info", challenges[i].transform);
            // The bar that follows starts with width 0 and height 40.
            Ui("Icon", info.transform);
            ((RectTransform)Ui("Bar", info.transform).transform).sizeDelta = new Vector2(0, 40);
            Ui("Description", info.transform).AddComponent<Text>();
            GameObject border = Ui("Border", challenges[i].transform);
            Ui("BorderLeft", border.transform);
            Ui("BorderRight", border.transform);
            banners[i] = challenges[i].AddComponent<ChallengeBannerAnimator>();
            banners[i].bannerCloseHoldTime = 1;
            // All three banners share the same keys object.
            banners[i].keysAnim = keys;
        }
        resultsScreen.challenge1 = challenges[0];
        resultsScreen.challenge2 = challenges[1];
        resultsScreen.challenge3 = challenges[2];
        // Deactivating the root last means every child reports inactive in hierarchy while keeping
        // its own activeSelf.
        results.SetActive(false);
    }

    /// <summary>
    /// A UI object: a GameObject with a RectTransform, placed under parent.
    /// </summary>
    public static GameObject Ui(string name, Transform parent)
    {
        // The new GameObject already has a plain Transform, which adding RectTransform replaces.
        // SetParent with worldPositionStays false keeps localPosition at zero, so under a parent
        // at (0, 600) the child also sits at (0, 600) in world space.
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>().SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Returns the same object so calls can be chained inside other calls.
    /// </summary>
    static GameObject Shaken(GameObject go)
    {
        go.AddComponent<ResultsScreenShake>();
        return go;
    }

    /// <summary>
    /// The bar width and text that results banner i (0 to 2) shows.
    /// </summary>
    public string BannerShown(int i)
    {
        // Child 0 of a banner is Info, and Info's child 1 is the Bar and child 2 the Description.
        // A banner reading "Use 3 boosts" with a zero-width bar gives "Use 3 boosts [bar 0]". An i
        // outside 0 to 2 throws from the array.
        Transform info = banners[i].transform.GetChild(0);
        return info.GetChild(2).GetComponent<Text>().text + " [bar " + (info.GetChild(1) as RectTransform).sizeDelta.x + "]";
    }
}
