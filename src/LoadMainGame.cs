using GoogleMobileAds.Api;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

/// <summary>
/// Results screen driven frame by frame from Update through boolean stage flags. OnEnable resets
/// most of the per-run state and reads the challenge data.
/// </summary>
public class LoadMainGame : MonoBehaviour
{

    // Audio
    public AudioClip closingHands;

    //References needed to play animations
    public Transform leftHand;
    public Transform rightHand;
    public GameObject challengesGroup;
    public Image buddaLight;
    public Image buddaNormal;
    public float openingTime;
    public GameObject challenge1;
    public GameObject challenge2;
    public GameObject challenge3;
    //Time in seconds for animations to update challenges
    public float waitTimeForUpdate;

    //Curious thing I wanted to implement
    public GameObject tapMessageText;

    //Shake effect
    public float shakeDuration;

    //Texts
    public Text highScoreText;
    public Text currentScoreText;
    public Text ticketAmountText;

    //Ticket group
    public GameObject TicketGroup;

    //Results screen ticket frame
    public RectTransform resultsFrame;

    //Time in seconds
    public float resultsFrameAnimationTime;

    //Private constants
    private float initialFrameDropTime;
    private float frameBounceUpwardsTime;
    private float frameRaiseBounceDownwardsTime;
    private float frameRaiseExitTime;

    //Private time float vars
    private float frameDropStage;
    private float frameRaiseStage;

    //Private Float Resources for frame anim
    private float initialResultsFrameAltitude;

    //Bool to check if the animation has finished
    private bool frameRaiseFinished;

    //Starting animation needed
    private bool startingAnimationNeeded;

    //Flag that gets activated once all the banners ended opening
    private bool canChangeScreen;

    //Save current time
    private float startTime;
    //Save starting time in final closing animation
    private float closeHandsStartTime;

    //Canvas group needed to set challenges visible while animation plays
    private CanvasGroup challengesCanvasGroup;

    //Challenge progress
    private int type1ChallengeIndex;
    private int type1ChallengeProgress;
    private int type2ChallengeIndex;
    private int type2ChallengeProgress;
    private int type3ChallengeIndex;
    private int type3ChallengeProgress;

    //Bool checking if any challenge banner needs to update (passed while playing)
    private bool someChallengesNeedUpdate;

    //Animator of each banner
    private ChallengeBannerAnimator c1Animator;
    private ChallengeBannerAnimator c2Animator;
    private ChallengeBannerAnimator c3Animator;

    //Reference to inner container inside each banner
    //It serves the purpose of updating the progress and a text inside
    private GameObject c1bannerInfo;
    private GameObject c2bannerInfo;
    private GameObject c3bannerInfo;

    //Avoids any repetition of launching the opening animations of the banners
    private bool bannerOpenAnimationLaunched;

    //Avoids any repetition of launching the update animations of the banners
    private bool c1BannerUpdatLaunched;
    private bool c2BannerUpdatLaunched;
    private bool c3BannerUpdatLaunched;

    //Timer
    private float updateWaitTimer;

    //Tap text that Dims when the user is about to press the screen
    private TextDim textDim;

    //Did the user press the screen
    private bool userPressedScreen;

    //Buddahs finished closing
    private bool buddahHandsFinishedClosing;

    //Shake effect timer
    private float shakeTimer;

    //Variables activate Shake internal script, to set the material to default
    private bool shakeActivated;

    //Variable that checks that we have finished dropping the results frame
    private bool onResultsFrameDrop;

    //Bool flag checking if the message has been sent to the banners and the dim object (so it's not sended every frame)
    private bool messageSentToBannersAndDim;

    //AdMob Ad
    private InterstitialAd admobAd;

    //AdMob Ad2
    private InterstitialAd videoAdmobAd;

    //Did the ad fail to load?
    private bool addFailedToLoad;

    //Have we ended?
    private bool ended;

    //The running Unity Ads loading coroutine, kept so it can be stopped
    private Coroutine unityAdsLoad;

    //Banner animating checker (so it's not opening multiple banners at the same time)
    private bool bannerAnimating;

    //Static High Score String that saves localized high score string
    private string localizedHSString;

    // Use this for initialization
    void Start()
    {
    }

    private void OnEnable()
    {
        RequestInterstitial();

        // Keeps the label text from the scene, since the line further down overwrites
        // highScoreText with the label plus the score.
        localizedHSString = highScoreText.text;

        startingAnimationNeeded = true;
        bannerOpenAnimationLaunched = false;

        c1BannerUpdatLaunched = false;
        c2BannerUpdatLaunched = false;
        c3BannerUpdatLaunched = false;

        userPressedScreen = false;
        buddahHandsFinishedClosing = false;

        updateWaitTimer = 0.0f;

        shakeTimer = 0.0f;
        shakeActivated = false;

        onResultsFrameDrop = true;

        canChangeScreen = false;
        frameRaiseFinished = false;

        messageSentToBannersAndDim = false;

        //Get Canvas Group reference 
        challengesCanvasGroup = challengesGroup.GetComponent<CanvasGroup>();

        //Get challenge indices
        type1ChallengeIndex = PlayerData.Instance.currentType1Challenge;
        type1ChallengeProgress = PlayerData.Instance.currentType1ChallengeProgress;

        type2ChallengeIndex = PlayerData.Instance.currentType2Challenge;
        type2ChallengeProgress = PlayerData.Instance.currentType2ChallengeProgress;

        type3ChallengeIndex = PlayerData.Instance.currentType3Challenge;
        type3ChallengeProgress = PlayerData.Instance.currentType3ChallengeProgress;

        //Get animator from each child continer in the challengesBanners Group
        c1Animator = challenge1.GetComponent<ChallengeBannerAnimator>();
        c2Animator = challenge2.GetComponent<ChallengeBannerAnimator>();
        c3Animator = challenge3.GetComponent<ChallengeBannerAnimator>();

        c1bannerInfo = challenge1.transform.GetChild(0).gameObject;
        c2bannerInfo = challenge2.transform.GetChild(0).gameObject;
        c3bannerInfo = challenge3.transform.GetChild(0).gameObject;

        textDim = tapMessageText.GetComponent<TextDim>();

        //Get what challenges need to update their banners
        if (ChallengesCounter.Instance.GetType1ChallengeStatus())
        {
            // Advancing PlayerData here means the save on leaving stores the next challenge with
            // zero progress.
            PlayerData.Instance.currentType1Challenge++;
            PlayerData.Instance.currentType1ChallengeProgress = 0;
            someChallengesNeedUpdate = true;
            c1Animator.ChallengeNeedsUpdate = true;
        }

        if (ChallengesCounter.Instance.GetType2ChallengeStatus())
        {
            PlayerData.Instance.currentType2Challenge++;
            PlayerData.Instance.currentType2ChallengeProgress = 0;
            someChallengesNeedUpdate = true;
            c2Animator.ChallengeNeedsUpdate = true;
        }

        if (ChallengesCounter.Instance.GetType3ChallengeStatus())
        {
            PlayerData.Instance.currentType3Challenge++;
            PlayerData.Instance.currentType3ChallengeProgress = 0;
            someChallengesNeedUpdate = true;
            c3Animator.ChallengeNeedsUpdate = true;
        }

        //Change challenge banners texts and progresses
        ApplyTextAndProgressToChallengeBanner(1);
        ApplyTextAndProgressToChallengeBanner(2);
        ApplyTextAndProgressToChallengeBanner(3);

        //Activate HS and Score text
        highScoreText.gameObject.SetActive(true);
        currentScoreText.gameObject.SetActive(true);

        //Get highScore and currentScore (altitude)
        currentScoreText.text = "" + PlayerData.Instance.altitude;
        highScoreText.text = localizedHSString + ": " + PlayerData.Instance.maxAltitude;

        //Calculate Frame Drop Times
        CalculateFrameDropTimes();

        //Save starting Time
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {

        // Once the ad path has started, only the ad handlers leave the screen.
        if (ended)
        {
            return;
        }

        // Update walks the screen through its stages in order: frame drop and hand opening, banner
        // updates, waiting for a tap, frame raise, banner close, hand close, shake, then leaving.
        if (!canChangeScreen)
        {

            if (startingAnimationNeeded)
            {
                PlayStartingAnimation();

            }
            else if (someChallengesNeedUpdate)
            {
                UpdateChallengeBanners();

            }
            else
            {

                //Start Unity Ads Loading Coroutine and Search for it...
                unityAdsLoad = StartCoroutine(UnityAdsLoad());

                //If everything went OK, user can change Screen
                canChangeScreen = true;
            }

        }
        else if (userPressedScreen)
        {

            if (!frameRaiseFinished)
            {
                RaiseResultsFrame();

            }
            else if (!messageSentToBannersAndDim)
            {
                NotifyBannersClose();
                // Set right after, so the sound and close calls happen only once.
                messageSentToBannersAndDim = true;
            }
            else
            {
                CloseBuddahHands();

                if (buddahHandsFinishedClosing)
                {
                    // Shake timeline after the hands close: shaking runs until shakeDuration,
                    // shake is switched off every frame until 2.5 times shakeDuration, then the
                    // screen is left. With shakeDuration 0.4 that is 0.4 s of shake, 0.6 s still,
                    // and exit at 1.0 s.
                    shakeTimer = shakeTimer + Time.deltaTime;

                    if (shakeTimer >= shakeDuration)
                    {
                        if (shakeTimer >= shakeDuration * 2.5f)
                        {

                            //Count this play before leaving the results screen
                            PlayerData.Instance.numberOfPlays++;

                            // numberOfPlays is reset to zero only by the ad paths below, so an ad
                            // is tried on every second play.
                            if (PlayerData.Instance.numberOfPlays >= 2)
                            {
                                //THIS IS THE ADMOB INTERSTITIAL AD
                                //Check if ad exists... and launch the coroutine needed...

                                //If the ad failed try to load, we go directly to the main menu...
                                if (Application.isEditor || addFailedToLoad)
                                {

                                    //Stop  UnityAds Coroutine
                                    StopCoroutine(unityAdsLoad);

                                    //Save PlayerData...
                                    PlayerData.Instance.SaveGame();
                                    //Load Main Menu
                                    SceneManager.LoadScene(1);
                                }


                                //Stop  UnityAds Coroutine
                                StopCoroutine(unityAdsLoad);

                                //Start Coroutine and show Ad...(IF POSSIBLE...)
                                StartCoroutine(ShowAdMobAd());

                                // Stops Update from counting the play again or starting the ad
                                // coroutine again on later frames.
                                ended = true;

                            }
                            else
                            {
                                //Stop  UnityAds Coroutine
                                StopCoroutine(unityAdsLoad);

                                //Save PlayerData...
                                PlayerData.Instance.SaveGame();
                                //Load Main Menu
                                SceneManager.LoadScene(1);
                            }
                        }
                        else
                        {
                            DeactivateShakeOnObjects();
                        }
                    }
                    else if (!shakeActivated)
                    {
                        shakeActivated = true;
                        ActivateShakeOnObjects();
                    }
                }
            }
        }
        else
        {
            //Tap cool text Dims
            textDim.ActivateTextDim();

            //If user press screen...
            if (Input.GetMouseButtonDown(0))
            {
                // Touches also count here through Unity's default mouse emulation.
                userPressedScreen = true;
            }
        }
    }

    private void NotifyBannersClose()
    {
        // Needs an AudioSource on this same object.
        GetComponent<AudioSource>().PlayOneShot(closingHands);

        //Send dim object message
        textDim.DisableDim();

        //Save closeHandsStartTime
        closeHandsStartTime = Time.time;

        //Start closing the banners
        c1Animator.CloseBanner((openingTime / 3) - 0.1f);
        c2Animator.CloseBanner((openingTime / 3) - 0.1f);
        c3Animator.CloseBanner((openingTime / 3) - 0.1f);
    }

    /// <summary>
    /// Each listed object must carry a ResultsScreenShake component.
    /// </summary>
    private void ActivateShakeOnObjects()
    {
        leftHand.gameObject.GetComponent<ResultsScreenShake>().ShakeUI();
        rightHand.gameObject.GetComponent<ResultsScreenShake>().ShakeUI();
        buddaLight.gameObject.GetComponent<ResultsScreenShake>().ShakeUI();
        buddaNormal.gameObject.GetComponent<ResultsScreenShake>().ShakeUI();
        challengesGroup.GetComponent<ResultsScreenShake>().ShakeUI();

    }

    private void DeactivateShakeOnObjects()
    {

        leftHand.gameObject.GetComponent<ResultsScreenShake>().DisableShake();
        rightHand.gameObject.GetComponent<ResultsScreenShake>().DisableShake();
        buddaLight.gameObject.GetComponent<ResultsScreenShake>().DisableShake();
        buddaNormal.gameObject.GetComponent<ResultsScreenShake>().DisableShake();
        challengesGroup.GetComponent<ResultsScreenShake>().DisableShake();
    }

    private void CalculateFrameDropTimes()
    {
        // The drop uses 0.7 of resultsFrameAnimationTime and both bounce legs use 0.2, so the
        // intro lasts 1.1 times the setting, while the exit uses 0.4 plus 0.6. With 1.0 s that is
        // 0.7 + 0.2 + 0.2 = 1.1 s in and 1.0 s out.
        initialFrameDropTime = resultsFrameAnimationTime * 0.7f;
        frameBounceUpwardsTime = resultsFrameAnimationTime * 0.2f;

        frameRaiseExitTime = resultsFrameAnimationTime * 0.6f;
        frameRaiseBounceDownwardsTime = resultsFrameAnimationTime * 0.4f;

        frameDropStage = 0.0f;
        frameRaiseStage = 0.0f;

        //Store dimensions
        initialResultsFrameAltitude = resultsFrame.anchoredPosition.y;
    }

    private void UpdateChallengeBanners()
    {
        updateWaitTimer = updateWaitTimer + Time.deltaTime;

        // bannerAnimating lets only one banner update at a time, checked in order 1, 2, 3, and
        // BannerEndedAnim clears it for the next one. Each launched flag keeps a banner from
        // starting twice.
        if (c1Animator.ChallengeNeedsUpdate && !c1BannerUpdatLaunched && !bannerAnimating)
        {
            //Launch the animation of banner 1!
            c1BannerUpdatLaunched = true;

            // Reads the already advanced index from PlayerData, so the banner switches to the next
            // challenge's text and target. That index must still be inside both type1 arrays.
            c1Animator.UpdateBanner(ChallengesCounter.Instance.type1Descriptions[PlayerData.Instance.currentType1Challenge], ChallengesCounter.Instance.type1Challenges[PlayerData.Instance.currentType1Challenge].quantity);

            bannerAnimating = true;

        }

        if (c2Animator.ChallengeNeedsUpdate && !c2BannerUpdatLaunched && !bannerAnimating)
        {
            //Launch the animation of banner 2!
            c2BannerUpdatLaunched = true;

            c2Animator.UpdateBanner(ChallengesCounter.Instance.type2Descriptions[PlayerData.Instance.currentType2Challenge], ChallengesCounter.Instance.type2Challenges[PlayerData.Instance.currentType2Challenge].quantity);

            bannerAnimating = true;
        }

        if (c3Animator.ChallengeNeedsUpdate && !c3BannerUpdatLaunched && !bannerAnimating)
        {
            //Launch the animation of banner 3!
            c3BannerUpdatLaunched = true;

            c3Animator.UpdateBanner(ChallengesCounter.Instance.type3Descriptions[PlayerData.Instance.currentType3Challenge], ChallengesCounter.Instance.type3Challenges[PlayerData.Instance.currentType3Challenge].quantity);

            bannerAnimating = true;

        }

        //If none of the challenges needsToUpdate...
        if (!c1Animator.ChallengeNeedsUpdate && !c2Animator.ChallengeNeedsUpdate && !c3Animator.ChallengeNeedsUpdate)
        {
            someChallengesNeedUpdate = false;


            //Start Unity Ads Loading Coroutine and Search for it...
            unityAdsLoad = StartCoroutine(UnityAdsLoad());

            // Set here too, so Update does not start the loader again next frame.
            canChangeScreen = true;
        }
    }

    private void PlayStartingAnimation()
    {
        if (onResultsFrameDrop)
        {
            //Play intro animation in the frame...
            LowerResultsFrame();

        }
        else
        {
            //Play starting Budda Opening Animation
            InitialBuddahOpenAnimation();
        }
    }

    private void InitialBuddahOpenAnimation()
    {
        // Lerp clamps frac, so the hands, light and fade hold their end values while the banners
        // finish opening.
        float frac = (Time.time - startTime) / openingTime;

        //Animate Hands Position
        leftHand.localPosition = Vector3.Lerp(new Vector3(-870, -393, 0), new Vector3(-1281, -393, 0), frac);
        rightHand.localPosition = Vector3.Lerp(new Vector3(876, -393, 0), new Vector3(1280, -393, 0), frac);

        //Start challenge banner animation

        if (rightHand.localPosition.x > 941.0f && !bannerOpenAnimationLaunched)
        {

            c1Animator.OpenBanner(openingTime - (Time.time - startTime));
            c3Animator.OpenBanner(openingTime - (Time.time - startTime));
            c2Animator.OpenBanner(openingTime - (Time.time - startTime));
            bannerOpenAnimationLaunched = true;
        }

        //Animate Fade for challenge banners
        challengesCanvasGroup.alpha = Mathf.Lerp(0.0f, 1.0f, frac);

        //Fade in buddaLight
        buddaLight.color = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, 0.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f), frac);

        // The exact equality holds because Color.Lerp clamps its factor, so alpha is exactly 1
        // once frac passes 1. The intro ends only when all three banners also report they finished
        // opening.
        if (buddaLight.color.a == 1.0f && c1Animator.FinishedOpening && c2Animator.FinishedOpening && c3Animator.FinishedOpening)
        {
            //Set starting Animation Needed to false...
            startingAnimationNeeded = false;

        }
    }

    private void LowerResultsFrame()
    {
        //Declara frac float
        float frac;

        //Smoothstep to position, first drop down...
        if (frameDropStage == 0.0f)
        {
            frac = (Time.time - startTime) / initialFrameDropTime;

            resultsFrame.anchoredPosition = new Vector2(resultsFrame.localPosition.x, Mathf.SmoothStep(initialResultsFrameAltitude, -470, frac));

            if (frac >= 1.0f)
            {
                startTime = Time.time;
                frameDropStage++;
            }
        }
        else if (frameDropStage == 1.0f)
        {
            frac = (Time.time - startTime) / frameBounceUpwardsTime;

            resultsFrame.anchoredPosition = new Vector2(resultsFrame.localPosition.x, Mathf.SmoothStep(-470, -454, frac));

            if (frac >= 1.0f)
            {
                startTime = Time.time;
                frameDropStage++;
            }
        }
        else if (frameDropStage == 2.0f)
        {
            frac = (Time.time - startTime) / frameBounceUpwardsTime;

            //Move frame down
            resultsFrame.anchoredPosition = new Vector2(resultsFrame.localPosition.x, Mathf.SmoothStep(-454, -470, frac));

            if (frac >= 1.0f)
            {
                // This reset marks the start of the hand opening, which measures its progress from
                // startTime.
                startTime = Time.time;
                onResultsFrameDrop = false;
                frameDropStage = 0.0f;
            }
        }
    }


    private void RaiseResultsFrame()
    {
        //Declara frac float
        float frac;

        //Smoothstep to position, first bounce down...
        if (frameRaiseStage == 0.0f)
        {
            frac = (Time.time - startTime) / frameRaiseBounceDownwardsTime;

            resultsFrame.anchoredPosition = new Vector2(resultsFrame.localPosition.x, Mathf.SmoothStep(-470, -545, frac));

            if (frac >= 1.0f)
            {
                startTime = Time.time;
                frameRaiseStage++;
            }
        }
        else if (frameRaiseStage == 1.0f)
        {
            frac = (Time.time - startTime) / frameRaiseExitTime;

            resultsFrame.anchoredPosition = new Vector2(resultsFrame.localPosition.x, Mathf.SmoothStep(-545, initialResultsFrameAltitude, frac));

            if (frac >= 1.0f)
            {
                startTime = Time.time;
                frameRaiseStage = 0.0f;
                frameRaiseFinished = true;

            }
        }
    }

    /// <summary>
    /// Reverses the opening over openingTime / 3 - 0.1 seconds, matching the banner close.
    /// </summary>
    private void CloseBuddahHands()
    {
        //Move buddah Hands closing buddahs
        float frac = (Time.time - closeHandsStartTime) / ((openingTime / 3) - 0.1f);

        //Animate Hands Position
        leftHand.localPosition = Vector3.Lerp(new Vector3(-1281, -393, 0), new Vector3(-870, -393, 0), frac);
        rightHand.localPosition = Vector3.Lerp(new Vector3(1280, -393, 0), new Vector3(876, -393, 0), frac);

        //Fade out buddaLight
        buddaLight.color = Color.Lerp(new Color(1.0f, 1.0f, 1.0f, 1.0f), new Color(1.0f, 1.0f, 1.0f, 0.0f), frac);

        //Animate Fade for challenge banners
        challengesCanvasGroup.alpha = Mathf.Lerp(1.0f, 0.0f, frac);


        // Once set, the shake timer in Update starts counting.
        if (frac >= 1.0f)
        {
            buddahHandsFinishedClosing = true;
        }
    }

    private void ApplyTextAndProgressToChallengeBanner(int type)
    {

        //Change progress in each banner
        switch (type)
        {
            case 1:
                {

                    (c1bannerInfo.transform.GetChild(1) as RectTransform).sizeDelta = new Vector2(((float)type1ChallengeProgress / ChallengesCounter.Instance.type1Challenges[type1ChallengeIndex].quantity) * 557.0f, (c1bannerInfo.transform.GetChild(1) as RectTransform).sizeDelta.y);
                    c1bannerInfo.transform.GetChild(2).GetComponent<Text>().text = ChallengesCounter.Instance.type1Descriptions[type1ChallengeIndex];
                    // Resets the description box to a fixed 454 by 129 each time the screen is
                    // enabled.
                    c1bannerInfo.transform.GetChild(2).GetComponent<RectTransform>().sizeDelta = new Vector2(454.0f, 129.0f);

                    break;
                }
            case 2:
                {

                    (c2bannerInfo.transform.GetChild(1) as RectTransform).sizeDelta = new Vector2(((float)type2ChallengeProgress / ChallengesCounter.Instance.type2Challenges[type2ChallengeIndex].quantity) * 557.0f, (c2bannerInfo.transform.GetChild(1) as RectTransform).sizeDelta.y);
                    c2bannerInfo.transform.GetChild(2).GetComponent<Text>().text = ChallengesCounter.Instance.type2Descriptions[type2ChallengeIndex];
                    c2bannerInfo.transform.GetChild(2).GetComponent<RectTransform>().sizeDelta = new Vector2(454.0f, 129.0f);

                    break;
                }
            case 3:
                {

                    (c3bannerInfo.transform.GetChild(1) as RectTransform).sizeDelta = new Vector2(((float)type3ChallengeProgress / ChallengesCounter.Instance.type3Challenges[type3ChallengeIndex].quantity) * 557.0f, (c3bannerInfo.transform.GetChild(1) as RectTransform).sizeDelta.y);
                    c3bannerInfo.transform.GetChild(2).GetComponent<Text>().text = ChallengesCounter.Instance.type3Descriptions[type3ChallengeIndex];
                    c3bannerInfo.transform.GetChild(2).GetComponent<RectTransform>().sizeDelta = new Vector2(454.0f, 129.0f);

                    break;
                }
            default:
                break;


        }

    }

    private void RequestInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        //Inicializa the InterstitialAd
        admobAd = new InterstitialAd(adUnitId);

        //Called when an ad is closed
        admobAd.OnAdClosed += AdmobAd_OnAdClosed;

        //Called when an ad is loaded
        admobAd.OnAdLoaded += AdmobAd_OnAdLoaded;

        //Called when an ad request failed to load.
        admobAd.OnAdFailedToLoad += AdmobAd_OnAdFailedToLoad;

        //Add the ad Request to it...
        AdRequest request = new AdRequest.Builder().Build();
        // Requested on enable so it has the whole results screen to load before ShowAdMobAd polls
        // for it.
        admobAd.LoadAd(request);
    }

    private void RequestInterstitial2()
    {
        string adUnitId = "YOUR_VIDEO_INTERSTITIAL_AD_UNIT_ID";

        //Inicializa the InterstitialAd
        videoAdmobAd = new InterstitialAd(adUnitId);

        //Called when an ad is closed
        videoAdmobAd.OnAdClosed += AdmobAd_OnAdClosed;

        //Called when an ad is loaded
        videoAdmobAd.OnAdLoaded += AdmobAd_OnAdLoaded2;

        //Called when an ad request failed to load.
        videoAdmobAd.OnAdFailedToLoad += AdmobAd_OnAdFailedToLoad;

        //Add the ad Request to it...
        AdRequest request = new AdRequest.Builder().Build();
        videoAdmobAd.LoadAd(request);
    }

    /// <summary>
    /// The video interstitial shows itself as soon as it loads, without waiting for the tap.
    /// </summary>
    private void AdmobAd_OnAdLoaded2(object sender, System.EventArgs e)
    {
        StartCoroutine(ShowVideoAdMobAd());
    }

    private void AdmobAd_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("Interstitial Failed to load: " + e.Message);

        // Both AdMob interstitials share this handler, so a failure of either one sends the tap
        // path straight to the main menu.
        addFailedToLoad = true;
    }

    private void AdmobAd_OnAdLoaded(object sender, System.EventArgs e)
    {
        Debug.Log("Interstitial Loaded Correctly");
    }

    /// <summary>
    /// Shared by both interstitials: closing either resets the play count and leaves.
    /// </summary>
    private void AdmobAd_OnAdClosed(object sender, System.EventArgs e)
    {
        //Reset the number of plays
        PlayerData.Instance.numberOfPlays = 0;

        //Save PlayerData...
        PlayerData.Instance.SaveGame();
        //Load Main Menu
        SceneManager.LoadScene(1);
    }

    private IEnumerator ShowAdMobAd()
    {

        //Coroutine trying to wait a few seconds until ad loads, and if it fails, then no ad will show...
        for (int i = 0; i < 30; ++i)
        {
            if (admobAd.IsLoaded())
            {
                admobAd.Show();
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }


        yield return null;

        // If the ad is not reported loaded after polling, leave without it.
        if (!admobAd.IsLoaded())
        {
            //If the ad failed to load, go straight to Main Menu

            //Reset the number of plays
            PlayerData.Instance.numberOfPlays = 0;

            //Save PlayerData...
            PlayerData.Instance.SaveGame();
            //Load Main Menu
            SceneManager.LoadScene(1);


        }
    }

    private IEnumerator ShowVideoAdMobAd()
    {

        //Coroutine trying to wait a few seconds until ad loads, and if it fails, then no ad will show...
        for (int i = 0; i < 30; ++i)
        {
            if (videoAdmobAd.IsLoaded())
            {
                videoAdmobAd.Show();
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }


        yield return null;

        if (!videoAdmobAd.IsLoaded())
        {
            //If the ad failed to load, go straight to Main Menu

            //Reset the number of plays
            PlayerData.Instance.numberOfPlays = 0;

            //Save PlayerData...
            PlayerData.Instance.SaveGame();
            //Load Main Menu
            SceneManager.LoadScene(1);


        }
    }

    /// <summary>
    /// Public and not called in this class. Clearing the flag lets the next banner's update launch.
    /// </summary>
    public void BannerEndedAnim()
    {
        bannerAnimating = false;
    }

    private IEnumerator UnityAdsLoad()
    {

        //Coroutine trying to wait a few seconds until ad loads, and if it fails, then no ad will show...
        float time = 0.0f;
        // Fixed wait of about 5 seconds in 0.1 s steps before checking Unity Ads.
        while (time < 5.0f)
        {
            yield return new WaitForSeconds(0.1f);

            time += 0.1f;
        }

        yield return null;

        // A ready Unity Ads video is shown, otherwise the AdMob video interstitial is requested
        // and shows itself once loaded.
        if (Advertisement.IsReady())
        {
            ShowOptions so = new ShowOptions() { resultCallback = HandleShowResult };

            Advertisement.Show("video", so);
        }
        else
        {

            RequestInterstitial2();
        }

    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Failed:
                {
                    //If it failed, request admobAd
                    StartCoroutine(ShowVideoAdMobAd());
                    break;
                }
            // Skipped and Finished are treated alike: plays reset and the main menu loads.
            case ShowResult.Skipped:
            case ShowResult.Finished:
                {
                    //Reset the number of plays
                    PlayerData.Instance.numberOfPlays = 0;

                    //Save PlayerData...
                    PlayerData.Instance.SaveGame();
                    //Load Main Menu
                    SceneManager.LoadScene(1);
                    break;

                }
            default:
                break;
        }
    }
}
