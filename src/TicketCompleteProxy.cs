/*
 * Starts the ticket HUD animation, tells the results that the banner has ended, then deactivates
 * its own object.
 */
using UnityEngine;

public class TicketCompleteProxy : MonoBehaviour {

    public TicketGroupAnimator anim;
    public LoadMainGame results;

    public void DoIt()
    {
        anim.ActivateHUDAnimation();
        results.BannerEndedAnim();
        this.gameObject.SetActive(false);
    }
}
