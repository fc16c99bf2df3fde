using UnityEngine;

/// <summary>
/// Shakes a results screen object about its place, up to shakeAmount each way, until DisableShake
/// puts it back.
/// </summary>
public class ResultsScreenShake : MonoBehaviour
{
    public float shakeAmount = 10;

    Vector3 restPosition;
    bool shaking;

    void Update()
    {
        if (shaking)
            transform.localPosition = restPosition + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
    }

    public void ShakeUI()
    {
        if (shaking)
            return;
        restPosition = transform.localPosition;
        shaking = true;
    }

    public void DisableShake()
    {
        if (!shaking)
            return;
        shaking = false;
        transform.localPosition = restPosition;
    }
}
