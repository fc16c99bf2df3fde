// Stand-in for Unity's scene manager and audio mixer. A load takes effect at the end of the frame;
// the mixer keeps its parameters and the snapshot last reached, and plays nothing.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static int activeIndex;

        /// <summary>
        /// At the end of the frame the scene's objects are destroyed and the scene becomes the
        /// active one. Engine does not build scenes: the host builds the new scene's objects.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.sceneToLoad = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = activeIndex };
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        Dictionary<string, float> parameters = new Dictionary<string, float>();
        Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();

        public AudioMixerSnapshot reachedSnapshot { get; internal set; }

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }

        public AudioMixerSnapshot FindSnapshot(string name)
        {
            if (!snapshots.ContainsKey(name))
                snapshots[name] = new AudioMixerSnapshot { name = name, audioMixer = this };
            return snapshots[name];
        }

        /// <summary>
        /// The snapshot with the largest weight counts as reached.
        /// </summary>
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            int heaviest = 0;
            for (int i = 1; i < weights.Length; i++)
                if (weights[i] > weights[heaviest])
                    heaviest = i;
            reachedSnapshot = snapshots[heaviest];
        }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; internal set; }

        public void TransitionTo(float timeToReach)
        {
            audioMixer.reachedSnapshot = this;
        }
    }
}
