/*
 * Moves a ticket in three stages: it rises uprisingDistance over uprisingTime, waits holdTime
 * seconds, then flies to ticketImageHUD at 1000 units per second. On arrival it destroys itself
 * and calls ActivateHUDAnimation on children 1 and 2 of ticketGroupHUD. Both targets come through
 * write-only properties and must be set before the third stage.
 */
using UnityEngine;

public class TicketMovement : MonoBehaviour
{

    Transform ticketImageHUD;
    GameObject ticketGroupHUD;
    public float uprisingTime;
    public float uprisingDistance;

    public float holdTime;

    float startTime;
    float time;
    float holdTimer;
    bool animationActivated;

    int animStage;

    RectTransform rt;
    // Use this for initialization
    void Start()
    {
        animStage = 0;
        startTime = Time.time;
        animationActivated = true;
        rt = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        if(animationActivated)
            AnimateTicket();
    }

    void AnimateTicket()
    {
        if(animStage == 0)
        {
            time = (Time.time - startTime) / uprisingTime;
            // Mathf.Lerp clamps, so the ticket stops at uprisingDistance.
            rt.anchoredPosition = new Vector3(0, Mathf.Lerp(0, uprisingDistance, time), 0);
            if(time >= 1f)
            {
                animStage++;
                holdTimer = 0;
            }
        }
        else if(animStage == 1)
        {
            holdTimer += Time.deltaTime;
            if(holdTimer >= holdTime)
            {
                animStage++;
                startTime = Time.time;
            }
        }
        else
        {
            // MoveTowards never overshoots, so the distance eventually falls below 0.1.
            transform.position = Vector3.MoveTowards(transform.position, ticketImageHUD.position, 1000 * Time.deltaTime);
            if(Vector3.Distance(transform.position, ticketImageHUD.transform.position) < 0.1f)
            {
                // Destroy takes effect after the current frame, so the SendMessage calls below
                // still run.
                Destroy(gameObject);
                ticketGroupHUD.transform.GetChild(1).SendMessage("ActivateHUDAnimation");
                ticketGroupHUD.transform.GetChild(2).SendMessage("ActivateHUDAnimation");
            }
        }
    }

    public Transform TicketImageHUD
    {
        set { ticketImageHUD = value; }
    }

    public GameObject TicketGroupHUD
    {
        set { ticketGroupHUD = value; }
    }
}
