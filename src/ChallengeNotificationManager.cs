/*
 * Queues challenge and record notifications and plays each one in turn as a timed scroll
 * animation, driven from Update. AddNotificatonToQueue appends an entry and raises the active
 * flag. Update then advances ShowNotificationActivation once per frame, but only while
 * canShowAnimation is also true; ActivateAnimationNotifications and
 * DeactivateNotificationAnimation switch that flag. Each entry first gets a one-frame setup pass
 * that picks which texts are visible and the container scale. It then runs through five stages:
 * rise, open, hold, close and lower. When lowering ends, the head entry is removed and the next
 * one gets its own setup pass, until the queue is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeNotificationManager : MonoBehaviour
{
    /// <summary>
    /// Created on the first AddNotificatonToQueue call. Index 0 is the entry being shown, since
    /// setup reads it and the lowering stage removes it.
    /// </summary>
    private List<NotificationType> NotificationQueue;

    [HideInInspector] public static ChallengeNotificationManager instance;

    /// <summary>
    /// Set on every enqueue, and cleared only when the last queued entry finishes lowering.
    /// </summary>
    bool notificationActivated;

    public RectTransform notificationGroupRT;

    public RectTransform paperGroupRT;
    public RectTransform bottomScrollRT;
    public RectTransform topScrollRT;

    public Text challengeDescription;
    public Text challengeHeader;
    public Text newRecordText;

    public float scrollRisingTime;
    public float scrollOpenCloseTime;
    public float scrollLoweringTime;
    public float scrollHoldTime;

    /// <summary>
    /// While false, the next ShowNotificationActivation call sets up the head entry and resets the
    /// timers instead of animating.
    /// </summary>
    bool initialAnimationSetUpDone;

    /// <summary>
    /// Stage numbers are 0 rise, 1 open, 2 hold, 3 close and 4 lower.
    /// </summary>
    int animationStage;

    /// <summary>
    /// Reset at every stage change, so each timed stage's interpolation starts again from 0.
    /// </summary>
    float startTime;
    float scrollHoldTimer;

    RectTransform containerRT;

    /// <summary>
    /// The rise, open, close and lower stages measure progress as Time.time minus startTime, so
    /// time spent gated off still counts toward them. The hold stage only adds deltaTime on frames
    /// where it runs.
    /// </summary>
    public bool canShowAnimation = false;

    void Start()
    {
        instance = this;
        notificationActivated = false;
        initialAnimationSetUpDone = false;
        animationStage = 0;
        scrollHoldTimer = 0;
        containerRT = GetComponent<RectTransform>();
    }

    void Update()
    {
        if (notificationActivated && canShowAnimation)
            ShowNotificationActivation();
    }

    void ShowNotificationActivation()
    {
        if (initialAnimationSetUpDone)
        {
            float timeInterpolation;

            //Aparecer la notificación
            if (animationStage == 0)
            {
                // For example, with scrollRisingTime 0.5, a frame 0.25 s after startTime gives
                // 0.5. Mathf.SmoothStep clamps its input to the range 0 to 1, so a late frame that
                // overshoots leaves the group at 1888.
                timeInterpolation = (Time.time - startTime) / scrollRisingTime;
                notificationGroupRT.anchoredPosition = new Vector3(0, Mathf.SmoothStep(2250, 1888, timeInterpolation));
                if (timeInterpolation >= 1)
                {
                    animationStage++;
                    startTime = Time.time;
                }
            }

            //Abrir el pergamino
            else if (animationStage == 1)
            {
                timeInterpolation = (Time.time - startTime) / scrollOpenCloseTime;
                // The paper and the bottom roller share one interpolation value, so the paper
                // slides from 163 to 0 while the roller drops from -150 to -360 in step.
                paperGroupRT.anchoredPosition = new Vector3(0, Mathf.SmoothStep(163, 0, timeInterpolation));
                bottomScrollRT.anchoredPosition = new Vector3(0, Mathf.SmoothStep(-150, -360, timeInterpolation));
                if (timeInterpolation >= 1)
                {
                    animationStage++;
                    startTime = Time.time;
                }
            }

            //Mostrar el pergamino
            else if (animationStage == 2)
            {
                // The hold is measured by summing frame deltas, not from startTime.
                scrollHoldTimer += Time.deltaTime;
                if (scrollHoldTimer >= scrollHoldTime)
                {
                    animationStage++;
                    startTime = Time.time;
                }
            }

            //Cerrar el pergamino
            else if (animationStage == 3)
            {
                timeInterpolation = (Time.time - startTime) / scrollOpenCloseTime;
                // The open stage reversed: the same two pieces return to 163 and -150.
                paperGroupRT.anchoredPosition = new Vector3(0, Mathf.SmoothStep(0, 163, timeInterpolation));
                bottomScrollRT.anchoredPosition = new Vector3(0, Mathf.SmoothStep(-360, -150, timeInterpolation));
                if (timeInterpolation >= 1)
                {
                    animationStage++;
                    startTime = Time.time;
                }
            }

            //Bajar la notificación
            else if (animationStage == 4)
            {
                timeInterpolation = (Time.time - startTime) / scrollLoweringTime;
                notificationGroupRT.anchoredPosition = new Vector3(0, Mathf.SmoothStep(1888, 2250, timeInterpolation));
                if (timeInterpolation >= 1)
                {
                    // Drops the finished entry. If more remain, notificationActivated stays true,
                    // and clearing the setup flag makes the next frame configure the new head.
                    NotificationQueue.RemoveAt(0);

                    if (NotificationQueue.Count == 0)
                        notificationActivated = false;
                    initialAnimationSetUpDone = false;
                }
            }
        }
        else
        {
            startTime = Time.time;
            animationStage = 0;
            scrollHoldTimer = 0;

            NotificationType selectedNotification = NotificationQueue[0];

            // Mode 1 shows the header and description at full scale. Any other mode shows only the
            // new-record text, with the container scaled to 0.75 in x and y.
            if (selectedNotification.mode == 1)
            {
                newRecordText.gameObject.SetActive(false);
                challengeDescription.gameObject.SetActive(true);
                challengeHeader.gameObject.SetActive(true);
                challengeDescription.text = selectedNotification.description;
                containerRT.localScale = Vector3.one;

            }
            else
            {
                newRecordText.gameObject.SetActive(true);
                challengeDescription.gameObject.SetActive(false);
                challengeHeader.gameObject.SetActive(false);
                containerRT.localScale = new Vector3(0.75f, 0.75f, 1.0f);
            }

            // Animation begins on the next call. The rise stage is timed from the startTime set
            // during this setup frame.
            initialAnimationSetUpDone = true;
        }
    }

    public void ActivateAnimationNotifications()
    {
        canShowAnimation = true;
    }


    public void DeactivateNotificationAnimation()
    {
        canShowAnimation = false;
    }

    /// <summary>
    /// Defaults give a mode 1 entry with an empty description. Adding while a notification is
    /// playing only appends the entry, so it waits its turn.
    /// </summary>
    public void AddNotificatonToQueue(string notification = "", int mode = 1)
    {
        if (NotificationQueue == null)
            NotificationQueue = new List<NotificationType>();

        NotificationQueue.Add(new NotificationType(notification, mode));
        notificationActivated = true;
    }

    public ChallengeNotificationManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// One queued notification: its text and a display mode, where 1 means a challenge.
    /// </summary>
    private struct NotificationType
    {
        public string description;
        public int mode;

        public NotificationType(string dsc, int mod)
        {
            description = dsc;
            mode = mod;
        }
    }
}
