using UnityEngine;

/// <summary>
/// Destroys its object once the clip ends. PlayOneShot starts playback right after instantiating.
/// </summary>
public class OneShotAudio : MonoBehaviour
{
    private AudioSource source;

    // Use this for initialization
    void Start ()
    {
        source = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update ()
    {
        if ( !source.isPlaying )
        {
            Destroy(gameObject);
        }
    }
}
