/*
 * Adds each frame's change in Time.time to PlayerData.totalGameTime while the app is not paused,
 * and sends the total to Unity Analytics on quit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class TimeCounter : MonoBehaviour
{
    float lastTime;

    bool canCount = true;

    void Update()
    {
        if(canCount)
        {
            // lastTime starts at 0, so the first counted frame adds all the time since startup.
            PlayerData.Instance.totalGameTime += Time.time - lastTime;
            lastTime = Time.time;
        }
    }

    public void OnApplicationPause(bool pause)
    {
        canCount = true;

        if (pause)
            canCount = false;
    }

    public void OnApplicationQuit()
    {
        Analytics.CustomEvent("totalGameTime", new Dictionary<string, object>()
        {
            { "time", PlayerData.Instance.totalGameTime }
        });
    }
}
