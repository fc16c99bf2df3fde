/*
 * Runs the two purchasable active abilities, Boost and Magnet, plus a shorter free boost.
 * UseActiveAbility is the entry point: it spends one charge from PlayerData, records the use for
 * challenges, hides the matching button and starts a coroutine. Boost and MinBoost share one
 * sequence. The player is launched straight up at a fixed speed, blinks and ignores hazards and
 * enemies, and dragging and normal camera speed come back only when the coroutine ends. Magnet
 * only holds GameManager.MagnetActivated true for ten seconds, and coins read that flag to fly to
 * the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActiveAbilities : MonoBehaviour
{
    public GameObject magnetAnim;
    public GameObject boostAnim;

    public void UseActiveAbility(string name)
    {
        // Abilities can't be used during a fight, and no charge is spent when this returns.
        if (GameManager.playerMovement.OnFight)
            return;

        if(name == "Boost")
        {
            StartCoroutine(Boost());
            ChallengesCounter.Instance.AddUse("Boost");
            Achievements.Instance.BoostUsed();

            // The indexer needs the Boost key to exist already, which Initialize or ApplySaveFile
            // set up.
            PlayerData.Instance.activeQuantity[ActiveType.Boost]--;
            // The boost button is hidden right after each use, whatever charges remain.
            GameManager.Instance.activeButton2.interactable = false;
            GameManager.Instance.activeButton2.gameObject.SetActive(false);
        }

        if (name == "Magnet")
        {
            ChallengesCounter.Instance.AddUse("Magnet");
            GameManager.Instance.MagnetActivated = true;
            magnetAnim.SetActive(true);
            StartCoroutine(MagnetWait());

            PlayerData.Instance.activeQuantity[ActiveType.Magnet]--;
            GameManager.Instance.activeButton1.interactable = false;
            // The magnet button stays visible while charges remain and is only made
            // non-interactable here.
            if (PlayerData.Instance.activeQuantity[ActiveType.Magnet] <= 0)
                GameManager.Instance.activeButton1.gameObject.SetActive(false);
        }

    }

    IEnumerator MagnetWait()
    {
        // Coins check MagnetActivated every frame, so their pull lasts exactly this ten-second
        // window.
        yield return new WaitForSeconds(10);
        GameManager.Instance.MagnetActivated = false;

        GameManager.Instance.ActivateMagnetUI();
        magnetAnim.SetActive(false);
    }

    IEnumerator Boost()
    {
        GameManager.player.GetComponent<Animator>().Play("Fly");
        GameManager.player.transform.rotation = Quaternion.Euler(GameManager.player.transform.rotation.eulerAngles.x, 0, 0);
        GameManager.playerMovement.SetDragability(false);
        Camera.main.GetComponent<SmoothCamera>().SpeedUpCam();
        boostAnim.SetActive(true);

        // Collisions between these layer pairs are switched off for the whole physics world during
        // the boost and switched back on only after the loop.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Hazard"), true);
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Enemies"), true);

        // sr is this object's own SpriteRenderer from Start. It is raised to order 20 for the
        // boost and restored at the end.
        int previousSortingOrder = sr.sortingOrder;
        sr.sortingOrder = 20;

        float timer = 0;
        bool pair = false;
        while (true)
        {
            // Velocity is set again on every pass, so the climb stays at 30 units per second
            // whatever else acts on the body.
            GameManager.playerMovement.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 30);
            // Counts the 0.05 s that each pass waits below, whatever the frame rate.
            timer += 0.05f;
            // pair flips every pass, so alpha alternates between 0.5 and 1, starting at 0.5, which
            // makes the player blink every 0.05 s.
            pair = !pair;

            if (pair)
                GameManager.player.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);
            else
                GameManager.player.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

            // The check comes before the wait, so the loop runs about 20 passes, roughly one
            // second.
            if(timer > 1)
                break;

            yield return new WaitForSeconds(0.05f);
        }
        // Leaves the sprite fully opaque whichever phase the blink stopped on.
        GameManager.player.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Hazard"), false);
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Enemies"), false);

        // SuddenStop ends the upward launch before dragging is re-enabled.
        GameManager.playerMovement.SuddenStop();
        GameManager.playerMovement.SetDragability(true);
        Camera.main.GetComponent<SmoothCamera>().SpeedReturnToNormal();

        sr.sortingOrder = previousSortingOrder;

        boostAnim.SetActive(false);
    }

    /// <summary>
    /// Starts the half-length boost, which spends no charge and records no use.
    /// </summary>
    public void UseMinBoost()
    {
        StartCoroutine(MinBoost());
    }

    SpriteRenderer sr;
    /// <summary>
    /// Both boost coroutines read sr, so it has to be set here before either runs.
    /// </summary>
    private void Start()
    {
        sr = GetComponent<SpriteRenderer>();
    }
    IEnumerator MinBoost()
    {
        GameManager.player.GetComponent<Animator>().Play("Fly");
        GameManager.player.transform.rotation = Quaternion.Euler(GameManager.player.transform.rotation.eulerAngles.x, 0, 0);
        GameManager.playerMovement.SetDragability(false);
        Camera.main.GetComponent<SmoothCamera>().SpeedUpCam();
        boostAnim.SetActive(true);

        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Hazard"), true);
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Enemies"), true);

        int previousSortingOrder = sr.sortingOrder;
        sr.sortingOrder = 20;

        float timer = 0;
        bool pair = false;
        while (true)
        {
            GameManager.playerMovement.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 30);
            timer += 0.05f;
            pair = !pair;

            if (pair)
                GameManager.player.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);
            else
                GameManager.player.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

            // Half the Boost limit: about 10 passes, roughly half a second.
            if (timer > 0.5)
                break;

            yield return new WaitForSeconds(0.05f);
        }
        GameManager.player.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);

        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Hazard"), false);
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Player"), LayerMask.NameToLayer("Enemies"), false);

        GameManager.playerMovement.SuddenStop();
        GameManager.playerMovement.SetDragability(true);
        // This is the one step Boost lacks: ResDone is called when the short boost ends.
        GameManager.playerMovement.ResDone();
        Camera.main.GetComponent<SmoothCamera>().SpeedReturnToNormal();

        sr.sortingOrder = previousSortingOrder;

        boostAnim.SetActive(false);
    }
}
