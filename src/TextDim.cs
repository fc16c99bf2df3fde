/*
 * Makes a Text pulse by ramping its alpha between 0 and 1 over dimDuration seconds each way once
 * ActivateTextDim is called. DisableDim hides it and blocks further activation until the object is
 * enabled again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextDim : MonoBehaviour
{

    public float dimDuration;
    bool dimActivated;
    float startTime;
    bool turningOff;
    bool userTappedScreen;
    Text text;

    void OnEnable()
    {
        dimActivated = false;
        turningOff = true;
        userTappedScreen = false;
    }
    // Use this for initialization
    void Start()
    {
        // Cached in Start, so DisableDim needs Start to have run.
        text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (dimActivated)
            Dim();
    }

    void Dim()
    {
        float anim = (Time.time - startTime) / dimDuration;
        if (turningOff)
        {
            // While turningOff is true, alpha rises from 0 to 1.
            text.color = new Color(text.color.r, text.color.g, text.color.b, anim);
        }
        else
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, 1 - anim);
        }

        if (anim >= 1f)
        {
            startTime = Time.time;
            // Each half-cycle flips direction and restarts the clock.
            turningOff = !turningOff;
        }
    }

    public void ActivateTextDim()
    {
        // userTappedScreen is set by DisableDim and cleared only in OnEnable.
        if (!dimActivated && !userTappedScreen)
        {
            dimActivated = true;
            startTime = Time.time;
        }
    }

    public void DisableDim()
    {
        dimActivated = false;
        userTappedScreen = true;
        text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
    }
}
