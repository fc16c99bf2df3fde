/*
 * Shows the multiplier as "x" plus one decimal. ActivateHUDAnimation adds 0.1 to the stored
 * multiplier and starts a pulse: scale 1.25 on the first frame, then after 0.1 s the scale returns
 * to 1 and the shown value goes up by 0.1.
 */
using UnityEngine;
using UnityEngine.UI;

public class TicketGroupAnimator : MonoBehaviour {

    Text txt;
    bool ticketHUDInitialSetUpDone;

    bool hudAnimationActivated;
    float HUDupdateTimer;
	// Use this for initialization
	void Start ()
    {
        hudAnimationActivated = false;
        txt = gameObject.GetComponent<Text>();
        txt.text = "x" + PlayerData.Instance.multiplier.ToString("F1");
	}

    public void ActivateHUDAnimation()
    {
        // Calls during a pulse are ignored, so the multiplier isn't raised twice.
        if(!hudAnimationActivated)
        {
            PlayerData.Instance.multiplier += 0.1f;
            hudAnimationActivated = true;
            ticketHUDInitialSetUpDone = false;
            HUDupdateTimer = 0;
        }
    }

    // Update is called once per frame
    void Update () {
		if(hudAnimationActivated)
        {
            UpdateTicketHUD();
        }
	}

    public void UpdateTicketHUD()
    {
        if (!ticketHUDInitialSetUpDone)
        {
            gameObject.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
            ticketHUDInitialSetUpDone = true;
        }
        else
        {
            HUDupdateTimer += Time.deltaTime;
            if (HUDupdateTimer >= 0.1f)
            {
                gameObject.transform.localScale = new Vector3(1, 1, 1);
                if (txt != null)
                {
                    // Reads the number after "x" and adds 0.1, e.g. "x1.3" becomes "x1.4"; the
                    // text follows its own increments rather than rereading PlayerData.
                    float ticketIncrement = float.Parse(txt.text.Substring(1, txt.text.Length - 1));
                    ticketIncrement += 0.1f;
                    txt.text = "x" + ticketIncrement.ToString("F1");
                }
                ticketHUDInitialSetUpDone = false;
                hudAnimationActivated = false;
            }
        }
    }
}
