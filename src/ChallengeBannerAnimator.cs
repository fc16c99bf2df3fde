using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Una clase para controlar la animación del cartel de Challenge
/// </summary>
public class ChallengeBannerAnimator : MonoBehaviour {

    #region ATRIBUTS
    RectTransform infoTransform;
    RectTransform borderLeft;
    RectTransform borderRight;
    bool timeAtBeginingOfAnimAcquired = false;
    float timeAtBeginingOfAnim = - 1;
    bool challengeNeedsUpdate = false;
    bool finishedOpening = false, finishedClosing = false;
    bool bannerNeedsToBeOpened = false, bannerNeedsToBeClosed = false, updateTriggered = false;
    GameObject bannerInfo;
    RectTransform bannerBorder;
    float animationDuration;
    float time;
    string updatedDescription;
    float closeHoldTimer = 0;
    bool ticketLaunched = false;

    public AudioClip completeSound;
    public float bannerCloseHoldTime;
    public Transform TicketHUDImage;
    public GameObject ticketGroup;
    public GameObject keysAnim;
    #endregion

    // Use this for initialization
    void Start () {
    }

    /// <summary>
    /// Expects child 0 to be the info panel and child 1 the border, whose children 0 and 1 are the
    /// left and right edges. The animation flags reset on each enable.
    /// </summary>
    void OnEnable()
    {
        bannerInfo = transform.GetChild(0).gameObject;
        bannerBorder = transform.GetChild(1) as RectTransform;
        timeAtBeginingOfAnimAcquired = false;
        finishedClosing = false;
        finishedOpening = false;
        updateTriggered = false;
        closeHoldTimer = 0;
        ticketLaunched = false;
    }

    // Update is called once per frame
    void Update () {
        // Update sequence: after the close finishes, hold for bannerCloseHoldTime and launch the
        // keys animation halfway through. At the end of the hold, refresh the text and reopen. The
        // !bannerNeedsToBeOpened check stops this block once the reopen is queued.
        if ( updateTriggered && !bannerNeedsToBeOpened && finishedClosing)
        {
            closeHoldTimer += Time.deltaTime;

            if (closeHoldTimer >= bannerCloseHoldTime/2 && !ticketLaunched )
            {
                LaunchTicket();
            }

            if ( closeHoldTimer >= bannerCloseHoldTime )
            {
                RefreshBannerInfo();
                GetComponent<AudioSource>().PlayOneShot(completeSound);
                OpenBanner(animationDuration);
            }
        }

        // Opening takes priority over closing when both are requested.
        if (bannerNeedsToBeOpened)
        {
            OpenAnimation();
            // The update cycle ends only when the reopen completes.
            if ( updateTriggered && finishedOpening)
            {
                challengeNeedsUpdate = false;
                updateTriggered = false;
            }
        }
        else if ( bannerNeedsToBeClosed )
        {
            CloseAnimation();
        }
    }

    /// <summary>
    /// La animación de Abrir
    /// </summary>
    void OpenAnimation()
    {
        // The clock is captured on the first frame and cleared on completion, so the next
        // animation starts its own.
        if (!timeAtBeginingOfAnimAcquired)
        {
            timeAtBeginingOfAnim = Time.time;
            timeAtBeginingOfAnimAcquired = true;
        }
        infoTransform = bannerInfo.GetComponent<RectTransform>();
        borderLeft = bannerBorder.GetChild(0) as RectTransform;
        borderRight = bannerBorder.GetChild(1) as RectTransform;

        // Elapsed fraction of animationDuration. Lerp clamps it, so frames past the end hold the
        // final layout.
        time = (Time.time - timeAtBeginingOfAnim) / animationDuration;
        // .x 0 - 730
        infoTransform.sizeDelta = Vector2.Lerp( new Vector2 ( 0, infoTransform.sizeDelta.y) , new Vector2(730, infoTransform.sizeDelta.y) , time );
        // .x -18 - 250
        borderLeft.localPosition = Vector3.Lerp( new Vector3( -18, 0, 0 ), new Vector3( -250 , 0, 0 ), time );
        // .x 18 - 250
        borderRight.localPosition = Vector3.Lerp( new Vector3( 18, 0, 0 ), new Vector3( 250, 0, 0 ), time );

        if (time >= 1)
        {
            timeAtBeginingOfAnimAcquired = false;
            finishedOpening = true;
            bannerNeedsToBeOpened = false;
        }
    }

    /// <summary>
    /// La animación de Cerrar
    /// </summary>
    void CloseAnimation()
    {
        if (!timeAtBeginingOfAnimAcquired)
        {
            timeAtBeginingOfAnim = Time.time;
            timeAtBeginingOfAnimAcquired = true;
        }
        infoTransform = bannerInfo.GetComponent<RectTransform>();
        borderLeft = bannerBorder.GetChild(0) as RectTransform;
        borderRight = bannerBorder.GetChild(1) as RectTransform;

        time = (Time.time - timeAtBeginingOfAnim) / animationDuration;
        // .x 730 - 0
        infoTransform.sizeDelta = Vector2.Lerp(new Vector2(730, infoTransform.sizeDelta.y), new Vector2(0, infoTransform.sizeDelta.y), time);
        // .x -250 - -18
        borderLeft.localPosition = Vector3.Lerp(new Vector3(-250, 0, 0), new Vector3(-18, 0, 0), time);
        // .x 250 - 18
        borderRight.localPosition = Vector3.Lerp(new Vector3(250, 0, 0), new Vector3(18, 0, 0), time);
        if (time >= 1)
        {
            timeAtBeginingOfAnimAcquired = false;
            finishedClosing = true;
            bannerNeedsToBeClosed = false;
        }
    }

    /// <summary>
    /// Metodo para inicar la actualizacion del Text segun el nuevo incremento del top interno
    /// </summary>
    /// <param name="description">la nueva descripcion que se impondra</param>
    public void UpdateBanner( string description, int topQuantity )
    {
        // Divides the last duration again on every call. A 2 s duration gives 0.5 s for the close
        // and the reopen, then 0.125 s on a second update unless OpenBanner or CloseBanner sets a
        // new time.
        animationDuration = animationDuration / 4;
        // Each update runs its own close, hold, ticket and reopen, so the last one's flags and
        // timer are cleared.
        finishedClosing = false;
        finishedOpening = false;
        closeHoldTimer = 0;
        ticketLaunched = false;
        updateTriggered = true;
        updatedDescription = description;
        CloseBanner(animationDuration);
    }

    /// <summary>
    /// Metodo para actualizacion el Text segun el nuevo incremento del top interno
    /// </summary>
    private void RefreshBannerInfo()
    {
        (bannerInfo.transform.GetChild(1) as RectTransform).sizeDelta = new Vector2(0, (bannerInfo.transform.GetChild(1) as RectTransform).sizeDelta.y);
        // The text goes on child 2 of the info panel, which then gets a fixed 454 × 129 size.
        // Child 1's width is reset to 0.
        bannerInfo.transform.GetChild(2).GetComponent<Text>().text = updatedDescription;
        (bannerInfo.transform.GetChild(2) as RectTransform).sizeDelta = new Vector2(454, 129);
    }

    /// <summary>
    /// Metodo general para iniciar la animacion de Abrir
    /// </summary>
    /// <param name="time">el total estimado para lograr la animacion de abrir</param>
    public void OpenBanner(float time)
    {
        // Only queues the animation, and Update runs it from the next frame.
        animationDuration = time;
        bannerNeedsToBeOpened = true;
    }

    /// <summary>
    /// Metodo general para iniciar la animacion de Cerrar
    /// </summary>
    /// <param name="time">el total estimado para lograr la animacion de cerrar</param>
    public void CloseBanner(float time)
    {
        animationDuration = time;
        bannerNeedsToBeClosed = true;
    }

    public void LaunchTicket()
    {
        ticketLaunched = true;
        keysAnim.SetActive(true);
    }

    #region Gets & Sets
    public bool ChallengeNeedsUpdate
    {
        get
        {
            return challengeNeedsUpdate;
        }
        set
        {
            challengeNeedsUpdate = value;
        }
    }

    public bool FinishedOpening
    {
        get
        {
            return finishedOpening;
        }
        set
        {
            finishedOpening = value;
        }
    }
    #endregion
}
