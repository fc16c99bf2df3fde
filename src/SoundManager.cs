/*
 * Plays background music as a base track and a matching layer chosen by the same index, starting a
 * different random pair when the base track stops. The first time GameManager reports an altitude
 * above 500, it fades the mixer's LayerVol parameter from -80 to 0 over one second. Volumes come
 * from integer PlayerPrefs keys used as multipliers. A coroutine steps snapshot transitions, and a
 * newer transition cuts an older one short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioMixer mixer;

    public AudioSource bgmSource;
    public AudioSource bgmLayerSource;
    public AudioSource lavaSource;

    public GameObject oneShotPrefab;

    public AudioClip[] bgm;
    public AudioClip[] bgmLayer;

    private int bgmIndex;

    private Coroutine transitionCoroutine;
    private AudioMixerSnapshot endSnapshot;

    private void Awake()
    {
        // Set in both Awake and Start, so other scripts can reach Instance from their own Start.
        Instance = this;
    }

    void Start()
    {
        Instance = this;

        //SFX
        if (!PlayerPrefs.HasKey("sfxVolume"))
        {
            // Missing keys default to 1; the stored int multiplies volume, so 1 gives full effects
            // volume and music at 0.15.
            PlayerPrefs.SetInt("sfxVolume", 1);
        }
        lavaSource.volume = PlayerPrefs.GetInt("sfxVolume");
        
        //Music
        if (!PlayerPrefs.HasKey("musicVolume"))
        {
            PlayerPrefs.SetInt("musicVolume", 1);
        }

        bgmSource.volume = bgmLayerSource.volume = 0.15f * PlayerPrefs.GetInt("musicVolume");

        // Random.Range with ints excludes the upper bound, giving 0 to 4, so bgm and bgmLayer each
        // need at least five clips.
        bgmIndex = Random.Range(0, 5);
        bgmSource.clip = bgm[bgmIndex];
        bgmLayerSource.clip = bgmLayer[bgmIndex];
        bgmSource.Play();
        bgmLayerSource.Play();
        lavaSource.Play();
    }

    bool animateVolChange;
    bool isAnimating;
    float startTime;

    private void Update()
    {
        // isAnimating is never cleared, so the fade runs only once for this component's life.
        if (GameManager.Instance.altitudeValue > 500 && !isAnimating)
        {
           startTime = Time.time;
           animateVolChange = true;
           isAnimating = true;
        }

        if (animateVolChange)
        {
            float currentTime = Time.time - startTime;
            // Mathf.Lerp clamps its factor, so the value climbs linearly from -80 to 0 over one
            // second; half a second gives -40.
            mixer.SetFloat("LayerVol", Mathf.Lerp(-80, 0 , currentTime));

            if (currentTime >= 1)
            {
                mixer.SetFloat("LayerVol", 0);
                animateVolChange = false;
            }
        }


        if ( !bgmSource.isPlaying )
        {
            int rnd = Random.Range(0, 5);
            // Redraws until a different index comes up, so the same track never plays twice in a
            // row.
            while ( rnd == bgmIndex )
            {
                rnd = Random.Range(0, 5);
            }

            bgmIndex = rnd;
            bgmSource.clip = bgm[bgmIndex];
            bgmLayerSource.clip = bgmLayer[bgmIndex];
            bgmSource.Play();
            bgmLayerSource.Play();
        }
    }

    /// <summary>
    /// Re-reads the PlayerPrefs volumes after they change, keeping the same 0.15 music scaling as
    /// Start.
    /// </summary>
    public void UpdateSources()
    {
        GameManager.playerMovement.SetRollingVolume();
        lavaSource.volume = PlayerPrefs.GetInt("sfxVolume");
        bgmSource.volume = bgmLayerSource.volume = 0.15f * PlayerPrefs.GetInt("musicVolume");
    }

    public void PlayOneShot( AudioClip clip , float volume = 1)
    {
        // Clip and volume are set on the new copy's AudioSource, with volume scaled by the effects
        // multiplier.
        GameObject shot =  Instantiate(oneShotPrefab);
        shot.GetComponent<AudioSource>().clip = clip;
        shot.GetComponent<AudioSource>().volume = volume * PlayerPrefs.GetInt("sfxVolume");
        shot.GetComponent<AudioSource>().Play();
    }

    public void TransitionSnapshots(AudioMixerSnapshot fromSnapshot, AudioMixerSnapshot toSnapshot, float transitionTime)
    {
        // End the previous transition
        EndTransition();

        // Start the transition coroutine
        transitionCoroutine = StartCoroutine(TransitionSnapshotsCoroutine(fromSnapshot, toSnapshot, transitionTime));
    }

    /// <summary>
    /// Blends over 20 steps with weights i/20, so the last blended step is 0.95 and the closing
    /// EndTransition snaps to toSnapshot. Waits use realtimeSinceStartup, so a zero timeScale
    /// doesn't stall it. Example: transitionTime 2 waits 0.1 s per step.
    /// </summary>
    private IEnumerator TransitionSnapshotsCoroutine(AudioMixerSnapshot fromSnapshot, AudioMixerSnapshot toSnapshot, float transitionTime)
    {
        int steps = 20;                         // How many times to do the check at during the transitionTime
        float timeStep = transitionTime / steps;    // How long to wait until the next check
        float transitionPercentage = 0f;            // How close are we the target transition? 0 = fromSnapshot, 1 = toSnapshot
        float startTime = 0f;                       // When the loop starts (realtime, to avoid issues with time scale)

        endSnapshot = toSnapshot;
        AudioMixerSnapshot[] snapshots = new AudioMixerSnapshot[] { fromSnapshot, toSnapshot };
        float[] weights = new float[2];

        for (int i = 0; i < steps; i++)
        {
             // Transition percentage here
            transitionPercentage = (float)i / steps;
            weights[0] = 1f - transitionPercentage;
            weights[1] = transitionPercentage;

            // Transition snapshots
            mixer.TransitionToSnapshots(snapshots, weights, 0);

            // Wait until we check again
            startTime = Time.realtimeSinceStartup;

            while (Time.realtimeSinceStartup < startTime + timeStep)
            {
                yield return null; // Waits a frame
            }
        }

        // Transition ended
        EndTransition();
    }

    /// <summary>
    /// Stops a running transition and jumps to its target snapshot, so a new transition never
    /// competes with an old one; before the first transition both fields are null and nothing
    /// happens.
    /// </summary>
    private void EndTransition()
    {
        if (transitionCoroutine != null && endSnapshot != null)
        {
            // If there's a transition going on
            StopCoroutine(transitionCoroutine); // Stop it

            // Go the final snapshot
            endSnapshot.TransitionTo(0);
        }
    }
}
