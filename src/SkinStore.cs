/*
 * Runs the skin shop screen as a set of timed animations, each switched on by a bool flag that
 * Update checks every frame. Each animation step turns the time since its start into a 0–1
 * progress value, snaps to the final state when progress reaches 1, clears its flag and often
 * starts the next step by resetting startTime. OnEnable sets prices and button states from
 * PlayerData, then opens the description panel and fades the skins in. The arrow buttons call
 * ChangeShowingSkin, which scrolls a three-portrait carousel while closing and reopening the
 * description. The confirm pop-up fades in, unrolls its scrolls, and rolls back up on purchase or
 * an outside click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class SkinStore : MonoBehaviour
{
    /// <summary>
    /// Wrapped index 0–2 of the skin on show; it indexes descriptions, skinToShow and fondos.
    /// </summary>
    private int skinIndex;
    /// <summary>
    /// Unwrapped running total of arrow directions, used only to decide when a portrait must jump
    /// to the other end of the carousel.
    /// </summary>
    private int totalIndex;
    /// <summary>
    /// Direction of the previous arrow press, starting at -1; a portrait jumps only when the same
    /// direction repeats.
    /// </summary>
    private int lastDirection = -1;
    /// <summary>
    /// Prices keyed by the skin names that BuySkin and EquipSkin receive.
    /// </summary>
    private Dictionary<string, int> skinPrices = new Dictionary<string, int>();
    /// <summary>
    /// Skin shown before the last arrow press; its description is hidden and its background faded
    /// out.
    /// </summary>
    private int lastSkinIndex;

    public GameObject storeTrans;
    public GameObject powerUpStore;
    public Text coinsText;
    public Button leftArrow;
    public Button rightArrow;
    public RectTransform leftScroll;
    public RectTransform rightScroll;
    public RectTransform descriptionMask;
    public CanvasGroup skinsAlpha;

    //-------Sure Pop Up-------
    public CanvasGroup popUp;
    public GameObject outOfBoundButton;
    public RectTransform popUpMask;
    public RectTransform upScroll;
    public RectTransform downScroll;

    public GameObject[] descriptions;
    public GameObject[] skinToShow;
    public Image[] fondos;
    public Transform portraitsContainer;
    /// <summary>
    /// Base duration in seconds: the description and scroll animations take this long, the pop-up
    /// fades half of it and the portrait rotation twice it.
    /// </summary>
    public float transitionTime;

    //------Audio-------
    public AudioClip buySfx;
    public AudioClip sideScroll;
    public AudioClip vertScroll1;
    public AudioClip vertScroll2;

    //------Animations------
    private float startTime;
    /// <summary>
    /// Kept apart from startTime because CloseDescriptionPanel resets startTime halfway through the
    /// rotation, which would otherwise restart it.
    /// </summary>
    private float rotateStartTime;
    private float startRotX;
    private float rotateDestX;
    /// <summary>
    /// Several of these flags can be true at once; each is cleared by its own step when its
    /// progress reaches 1.
    /// </summary>
    private bool fadeInSkinsAnim;
    private bool openDescriptionPanelAnim;
    private bool closeDescriptionPanelAnim;
    private bool openAreYouSurePanel;
    private bool closeAreYouSurePanel;
    private bool fadeInScrollsAnim;
    private bool fadeOutScrollsAnim;
    private bool rotatePortraitsAnim;

    void OnEnable()
    {
        GameManager.Instance.onStore = true;
        //Inicializar los precios
        if(!skinPrices.ContainsKey("Skin2"))
        {
            skinPrices.Add("Skin2", 25000);
            skinPrices.Add("Skin3", 50000);
        }


        //Comprobar qué habilitar
        if (PlayerData.Instance.boughtSkins.Contains(1))
        {
            // For a bought skin, child 3 (the button disabled when coins run short) is hidden and
            // child 2 (the button disabled for the equipped skin) is shown.
            descriptions[1].transform.GetChild(3).gameObject.SetActive(false);
            descriptions[1].transform.GetChild(2).gameObject.SetActive(true);
        }
        else if (PlayerData.Instance.coins < skinPrices["Skin2"])
        {
            descriptions[1].transform.GetChild(3).GetComponent<Button>().interactable = false;
        }

        if (PlayerData.Instance.boughtSkins.Contains(2))
        {
            descriptions[2].transform.GetChild(3).gameObject.SetActive(false);
            descriptions[2].transform.GetChild(2).gameObject.SetActive(true);
        }
        else if (PlayerData.Instance.coins < skinPrices["Skin3"])
        {
            descriptions[2].transform.GetChild(3).GetComponent<Button>().interactable = false;
        }

        // The equipped skin's child-2 button is made non-interactable; currentSkin must be 0–2 to
        // index descriptions.
        descriptions[PlayerData.Instance.currentSkin].transform.GetChild(2).GetComponent<Button>().interactable = false;

        //Desactivar los botones de skins por si se sale de esta pantalla antes de que termine
        //la transición.
        leftArrow.interactable = false;
        rightArrow.interactable = false;

        //Configurar la transición apropiadamente.
        startTime = Time.time;
        openDescriptionPanelAnim = true;
        //La transición será la misma si se abre o se cierra la tienda.
        fadeInSkinsAnim = true;
    }
	// Update is called once per frame
	void Update ()
    {
        // Refreshed every frame so a purchase shows at once.
        coinsText.text = PlayerData.Instance.coins.ToString();

        //Transiciones
        if (openDescriptionPanelAnim)
            OpenDescriptionPanel();

        if (closeDescriptionPanelAnim)
            CloseDescriptionPanel();

        if (fadeInSkinsAnim)
            FadeInSkins();

        if (rotatePortraitsAnim)
            RotatePortraits();

        if (openAreYouSurePanel)
            OpenAreYouSurePanel();

        if (closeAreYouSurePanel)
            CloseAreYouSurePanel();

        if (fadeInScrollsAnim)
            FadeInScrolls();

        if (fadeOutScrollsAnim)
            FadeOutScrolls();

    }

    private void FadeOutScrolls()
    {
        // Half of transitionTime, e.g. 1 s gives a 0.5 s fade; Mathf.Lerp clamps, so alpha stays
        // at 0 past the end.
        float anim = (Time.time - startTime) / (transitionTime / 2);

        popUp.alpha = Mathf.Lerp(1, 0, anim);

        if (anim >= 1f)
        {
            popUp.alpha = 0;
            fadeOutScrollsAnim = false;
        }
    }

    private void FadeInScrolls()
    {
        float anim = (Time.time - startTime) / (transitionTime / 2);

        popUp.alpha = Mathf.Lerp(0, 1, anim);

        if (anim >= 1f)
        {
            popUp.alpha = 1;
            fadeInScrollsAnim = false;
            // The fade-in chains straight into unrolling the scrolls, with a fresh clock.
            startTime = Time.time;
            openAreYouSurePanel = true;
            SoundManager.Instance.PlayOneShot(vertScroll1, 1f);
        }
    }

    private void CloseAreYouSurePanel()
    {
        float anim = (Time.time - startTime) / transitionTime;

        // Reverse of OpenAreYouSurePanel: the mask height goes from 348 to 0 and the scrolls go
        // back from ±350 to ±25.
        popUpMask.sizeDelta = Vector2.Lerp(new Vector2(popUpMask.sizeDelta.x, 348), new Vector2(popUpMask.sizeDelta.x, 0), anim);
        upScroll.localPosition = Vector2.Lerp(new Vector2(0, 25 + 325), new Vector2(0, 25), anim);
        downScroll.localPosition = Vector2.Lerp(new Vector2(0, -25 - 325), new Vector2(0, -25), anim);

        if (anim >= 1f)
        {
            popUpMask.sizeDelta = new Vector2(popUpMask.sizeDelta.x, 0);
            upScroll.localPosition = new Vector2(0, 25);
            downScroll.localPosition = new Vector2(0, -25);
            closeAreYouSurePanel = false;
            startTime = Time.time;
            fadeOutScrollsAnim = true;
            // The preview and the pop-up object are turned off once the scrolls have closed.
            skinToShow[skinIndex].SetActive(false);
            popUp.gameObject.SetActive(false);
        }
    }

    private void OpenAreYouSurePanel()
    {
        // Runs on every frame of the opening, so the preview for skinIndex is visible from the
        // first frame.
        skinToShow[skinIndex].SetActive(true);

        float anim = (Time.time - startTime) / transitionTime;

        popUpMask.sizeDelta = Vector2.Lerp(new Vector2(popUpMask.sizeDelta.x, 0),new Vector2(popUpMask.sizeDelta.x, 348), anim);
        upScroll.localPosition = Vector2.Lerp(new Vector2(0, 25), new Vector2(0, 25 + 325), anim);
        downScroll.localPosition = Vector2.Lerp(new Vector2(0, -25), new Vector2(0, -25 - 325), anim);

        if (anim >= 1f)
        {
            popUpMask.sizeDelta = new Vector2(popUpMask.sizeDelta.x, 348);
            upScroll.localPosition = new Vector2(0, 25 + 325);
            downScroll.localPosition = new Vector2(0, -25 - 325);
            // The outside-click catcher only becomes clickable once the panel is fully open;
            // ClickedOutside turns it off again.
            outOfBoundButton.GetComponent<Button>().interactable = true;
            outOfBoundButton.GetComponent<Image>().raycastTarget = true;
            openAreYouSurePanel = false;
        }
    }

    /// <summary>
    /// Direction is +1 or -1. Arrows stay locked until OpenDescriptionPanel finishes, the container
    /// slides 824 units opposite to the direction, and the description closes and then reopens.
    /// </summary>
    public void ChangeShowingSkin(int direction)
    {
        SoundManager.Instance.PlayOneShot(sideScroll, 1f);

        leftArrow.interactable = false;
        rightArrow.interactable = false;

        //Esto tiene que estar aquí para que mueva la que no tocas, de hecho solo necesitaria moverla una vez
        //si al principio la insertase atrás del todo, ya que el clon debe quedarse atrás del
        //todo y la portada actual en medio.
        if (totalIndex >= 2 || totalIndex <= 0)
        {
            // On a repeated press at an end, the portrait at the far end jumps 3×824 units to the
            // other side, so the carousel seems endless. Example from the start (totalIndex 0,
            // lastDirection -1): right gives no jump; right again sees totalIndex 1, so no jump; a
            // third right sees totalIndex 2 with the same direction, so child 0 moves +2472 and
            // becomes the last sibling.
            if (direction == 1 && lastDirection == 1)
            {
                Transform clon = portraitsContainer.GetChild(0);
                clon.localPosition = new Vector2(clon.localPosition.x + 824 * 3, clon.localPosition.y);
                clon.SetAsLastSibling();
            }
        }
        if (totalIndex >= 2 || totalIndex <= 0)
        {
            if (direction == -1 && lastDirection == -1)
            {
                // Mirror of the right case: child 2 moves -2472 and becomes the first sibling.
                Transform clon = portraitsContainer.GetChild(2);
                clon.localPosition = new Vector2(clon.localPosition.x + -824 * 3, clon.localPosition.y);
                clon.SetAsFirstSibling();
            }
        }

        lastDirection = direction;
        // Saved before skinIndex changes so the close and cross-fade steps can still reach the old
        // skin.
        lastSkinIndex = skinIndex;

        //Algoritmo para no salir del array de portadas
        totalIndex += direction;

        skinIndex += direction;

        // Wraps around, so 0-1 becomes 2 and 2+1 becomes 0; totalIndex is left unwrapped.
        if (skinIndex < 0)
            skinIndex = 2;
        if (skinIndex > 2)
            skinIndex = 0;

        // For example, direction 1 gives -824, so the container slides left to bring the next
        // portrait to the centre.
        int diff = 824 * -direction;

        startTime = Time.time;
        rotateStartTime = Time.time;
        startRotX = portraitsContainer.localPosition.x;
        rotateDestX = startRotX + diff;
        rotatePortraitsAnim = true;
        // CloseDescriptionPanel starts OpenDescriptionPanel when it finishes, so together they
        // take 2×transitionTime, the same span as the rotation.
        closeDescriptionPanelAnim = true;
    }

    private void CloseDescriptionPanel()
    {
        float anim = (Time.time - startTime) / transitionTime;

        // Mask width shrinks from 700 to 0 while the scrolls move from ±460 to ±30.
        descriptionMask.sizeDelta = Vector2.Lerp(new Vector2(350 * 2, descriptionMask.sizeDelta.y),new Vector2(0, descriptionMask.sizeDelta.y), anim);
        leftScroll.localPosition = Vector2.Lerp(new Vector2(-230 * 2, leftScroll.localPosition.y),new Vector2(-30,leftScroll.localPosition.y), anim);
        rightScroll.localPosition = Vector2.Lerp(new Vector2(230 * 2, rightScroll.localPosition.y),new Vector2(30,rightScroll.localPosition.y), anim);

        if (anim >= 1f)
        {
            descriptionMask.sizeDelta = new Vector2(0, descriptionMask.sizeDelta.y);
            leftScroll.localPosition = new Vector2(-30,leftScroll.localPosition.y);
            rightScroll.localPosition = new Vector2(30,rightScroll.localPosition.y);
            closeDescriptionPanelAnim = false;
            // The old description is hidden only once it is fully masked, then the new one opens
            // on a fresh clock.
            descriptions[lastSkinIndex].SetActive(false);
            startTime = Time.time;
            openDescriptionPanelAnim = true;
        }
    }

    private void OpenDescriptionPanel()
    {
        // The new description is activated before its mask widens from 0.
        descriptions[skinIndex].SetActive(true);

        float anim = (Time.time - startTime) / transitionTime;

        descriptionMask.sizeDelta = Vector2.Lerp(new Vector2(0, descriptionMask.sizeDelta.y), new Vector2(350 * 2, descriptionMask.sizeDelta.y), anim);
        leftScroll.localPosition = Vector2.Lerp(new Vector2(-30, leftScroll.localPosition.y), new Vector2(-230 * 2, leftScroll.localPosition.y), anim);
        rightScroll.localPosition = Vector2.Lerp(new Vector2(30, rightScroll.localPosition.y), new Vector2(230 * 2, rightScroll.localPosition.y), anim);

        if (anim >= 1f)
        {
            descriptionMask.sizeDelta = new Vector2(350 * 2, descriptionMask.sizeDelta.y);
            leftScroll.localPosition = new Vector2(-230*2, leftScroll.localPosition.y);
            rightScroll.localPosition = new Vector2(230*2, rightScroll.localPosition.y);
            // The arrows become usable again only here, at the end of the close-then-open
            // sequence.
            leftArrow.interactable = true;
            rightArrow.interactable = true;
            openDescriptionPanelAnim = false;
        }

    }

    private void FadeInSkins()
    {
        float anim = (Time.time - startTime) / transitionTime;

        skinsAlpha.alpha = Mathf.Lerp(0, 1, anim);

        if(anim >= 1f)
        {
            skinsAlpha.alpha = 1f;
            fadeInSkinsAnim = false;
        }

    }

    private void RotatePortraits()
    {
        // Over 2×transitionTime; for example, with 0.5 s it lasts 1 s while the backgrounds
        // cross-fade.
        float anim = (Time.time - rotateStartTime) / (transitionTime * 2);

        portraitsContainer.localPosition = Vector2.Lerp(new Vector2(startRotX, portraitsContainer.localPosition.y),
            new Vector2(rotateDestX, portraitsContainer.localPosition.y), anim);

        // The old background fades out while the new one fades in; both lerps clamp at progress 1.
        fondos[lastSkinIndex].color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), anim);

        fondos[skinIndex].color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), anim);

        if(anim >= 1f)
        {
            portraitsContainer.localPosition = new Vector2(rotateDestX, portraitsContainer.localPosition.y);
            rotatePortraitsAnim = false;
        }
    }

    /// <summary>
    /// Accepts only keys stored in skinPrices; any other string makes the dictionary indexer throw
    /// KeyNotFoundException. Does nothing when coins are short.
    /// </summary>
    public void BuySkin(string skin)
    {
        if (PlayerData.Instance.coins >= skinPrices[skin])
        {
            PlayerData.Instance.coins -= skinPrices[skin];
            Achievements.Instance.CoinSpent(skinPrices[skin]);
            Analytics.CustomEvent("coinsSpent", new Dictionary<string, object>
        {
            { "amount", skinPrices[skin]}
        });

            switch (skin)
            {
                case "Skin2":
                    Analytics.CustomEvent("boughtSkin", new Dictionary<string, object>
                    {
                        {"skin" , "Skin2" }
                    });
                    // boughtSkins holds the same 1 and 2 indexes that descriptions and currentSkin
                    // use.
                    PlayerData.Instance.boughtSkins.Add(1);
                    descriptions[1].transform.GetChild(3).gameObject.SetActive(false);
                    descriptions[1].transform.GetChild(2).gameObject.SetActive(true);
                    break;
                case "Skin3":
                    Analytics.CustomEvent("boughtSkin", new Dictionary<string, object>
                    {
                        {"skin" , "Skin3" }
                    });
                    PlayerData.Instance.boughtSkins.Add(2);
                    descriptions[2].transform.GetChild(3).gameObject.SetActive(false);
                    descriptions[2].transform.GetChild(2).gameObject.SetActive(true);
                    break;
            }

            SoundManager.Instance.PlayOneShot(buySfx, 1f);

            // Runs after the Add above, so EquipSkin's owned check passes.
            EquipSkin(skin);

            // Rolls the confirm pop-up closed.
            ClickedOutside();

            //Check whether you can buy the other skin
            if (PlayerData.Instance.coins < skinPrices["Skin2"])
            {
                descriptions[1].transform.GetChild(3).GetComponent<Button>().interactable = false;
            }

            if (PlayerData.Instance.coins < skinPrices["Skin3"])
            {
                descriptions[2].transform.GetChild(3).GetComponent<Button>().interactable = false;
            }
        }
    }

    public void OpenSkinPopUp()
    {
        // The pop-up is activated before its fade starts; the fade then chains into unrolling the
        // scrolls.
        popUp.gameObject.SetActive(true);

        startTime = Time.time;

        fadeInScrollsAnim = true;
    }

    /// <summary>
    /// Maps the names to indexes 0–2; a skin that isn't bought leaves currentSkin unchanged. The
    /// equipped skin's child-2 button is disabled and the previous skin's is enabled.
    /// </summary>
    public void EquipSkin(string skin)
    {
        int previousSkin = PlayerData.Instance.currentSkin;

        switch (skin)
        {
            case "Skin1":
                PlayerData.Instance.currentSkin = 0;
                break;
            case "Skin2":
                if (PlayerData.Instance.boughtSkins.Contains(1))
                    PlayerData.Instance.currentSkin = 1;
                break;
            case "Skin3":
                if (PlayerData.Instance.boughtSkins.Contains(2))
                    PlayerData.Instance.currentSkin = 2;
                break;
        }

        descriptions[PlayerData.Instance.currentSkin].transform.GetChild(2).GetComponent<Button>().interactable = false;
        descriptions[previousSkin].transform.GetChild(2).GetComponent<Button>().interactable = true;

        // The challenge counter is only told about an actual change of skin.
        if (previousSkin != PlayerData.Instance.currentSkin) {
            ChallengesCounter.Instance.ChangeSkinChallenge();
        }
    }

    public void SaveChanges()
    {
        // Data is saved before the store closes and this object turns itself off.
        PlayerData.Instance.SaveGame();
        GameManager.Instance.CloseStore();
        gameObject.SetActive(false);
    }

    public void ChangeStore()
    {
        // The transition sound starts only if it isn't already playing.
        AudioSource audio = storeTrans.GetComponent<AudioSource>();
        if (!audio.isPlaying)
            audio.Play();
        storeTrans.GetComponent<Animator>().Play("ToPowerUps");
        // Resets the skins to transparent so the FadeInSkins run that OnEnable starts next time
        // begins from 0.
        skinsAlpha.alpha = 0;
        powerUpStore.SetActive(true);
        gameObject.SetActive(false);
        Analytics.CustomEvent("changeStore", new Dictionary<string, object>
        {
            {"To", "PowerUpStore"}
        });
    }

    public void ClickedOutside()
    {
        // Disabled immediately, so further clicks can't restart the closing.
        outOfBoundButton.GetComponent<Button>().interactable = false;
        outOfBoundButton.GetComponent<Image>().raycastTarget = false;

        startTime = Time.time;
        closeAreYouSurePanel = true;
        SoundManager.Instance.PlayOneShot(vertScroll2, 1f);
    }
}
