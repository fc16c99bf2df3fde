/*
 * Checks SoundManager in three areas. First, two looping music tracks stay paired by index, and
 * the layer fades in as the player climbs. Second, one-shot sounds remove themselves when done.
 * Third, snapshot transitions run on real time even while time is stopped.
 */
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
    [Fact]
    public void MusicKeepsTwoTracksInStepFadesTheLayerInAndMovesOn()
    {
        // The scene is not started yet, so the clips can be set before the first frame picks one.
        GameScene scene = new GameScene();
        for (int i = 0; i < 5; i++)
        {
            // 44100 × 2 samples at 44100 Hz make 2-second clips, short enough to see the next
            // track chosen.
            scene.sound.bgm[i] = AudioClip.Create("Track" + i, 44100 * 2, 2, 44100, false);
            scene.sound.bgmLayer[i] = AudioClip.Create("Layer" + i, 44100 * 2, 2, 44100, false);
        }
        Engine.Step(frameTime);
        SoundManager sound = scene.sound;
        AudioClip first = sound.bgmSource.clip;
        Assert.True(sound.bgmSource.isPlaying && sound.bgmLayerSource.isPlaying && sound.lavaSource.isPlaying);
        // The playing layer has the same index as the track.
        Assert.Equal(first.name.Replace("Track", "Layer"), sound.bgmLayerSource.clip.name);
        Assert.Equal(0.15f, sound.bgmSource.volume);

        // Climbing to 600 starts the layer fade.
        scene.player.transform.position = new Vector3(0, 600, 0);
        Run(0.5f);
        sound.mixer.GetFloat("LayerVol", out float halfway);
        // Halfway through the fade the layer sits between −50 and −30 dB; 0.6 s later it has
        // reached 0 dB.
        Assert.InRange(halfway, -50, -30);
        Run(0.6f);
        sound.mixer.GetFloat("LayerVol", out float full);
        Assert.Equal(0, full);

        // At 2.1 s, past the end of the 2-second clip, a new track and its matching layer have
        // started.
        Run(1);
        Assert.NotSame(first, sound.bgmSource.clip);
        Assert.Equal(sound.bgmSource.clip.name.Replace("Track", "Layer"), sound.bgmLayerSource.clip.name);
        Assert.True(sound.bgmSource.isPlaying && sound.bgmLayerSource.isPlaying);
    }

    [Fact]
    public void OneShotsPlayThenGoAndSnapshotsTransitionOnRealTime()
    {
        GameScene scene = StartScene();
        SoundManager sound = scene.sound;
        PlayerPrefs.SetInt("sfxVolume", 1);

        // 44100 / 2 samples make a half-second clip.
        sound.PlayOneShot(AudioClip.Create("Coin", 44100 / 2, 1, 44100, false), 0.15f);
        // Found by the name Unity gives an instantiated copy.
        GameObject shot = GameObject.Find("OneShot(Clone)");
        Assert.True(shot.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0.15f, shot.GetComponent<AudioSource>().volume);
        Run(0.3f);
        Assert.NotNull(GameObject.Find("OneShot(Clone)"));
        Run(0.3f);
        // The object is gone once the half-second clip has ended.
        Assert.Null(GameObject.Find("OneShot(Clone)"));

        // Time is stopped, so any progress here comes from real time.
        Time.timeScale = 0;
        sound.TransitionSnapshots(sound.mixer.FindSnapshot("Unpaused"), sound.mixer.FindSnapshot("Paused"), 1);
        Run(0.4f);
        // 0.4 s into the 1-second transition, the target has not been reached yet.
        Assert.Same(sound.mixer.FindSnapshot("Unpaused"), sound.mixer.reachedSnapshot);
        Run(0.7f);
        Assert.Same(sound.mixer.FindSnapshot("Paused"), sound.mixer.reachedSnapshot);

        // A new transition first ends the running one at its target.
        sound.TransitionSnapshots(sound.mixer.FindSnapshot("Paused"), sound.mixer.FindSnapshot("Menu"), 1);
        sound.TransitionSnapshots(sound.mixer.FindSnapshot("Menu"), sound.mixer.FindSnapshot("Unpaused"), 1);
        Assert.Same(sound.mixer.FindSnapshot("Menu"), sound.mixer.reachedSnapshot);
    }
}
