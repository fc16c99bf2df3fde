// Stand-in for the Unity engine's built-in components that the game's scripts use. Nothing is
// rendered, animated, simulated or heard: each keeps the state the scripts set and read.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// The first active, enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled && go.activeInHierarchy && go.tag == "MainCamera")
                        return camera;
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Keeps the state last played and the triggers set.
    /// </summary>
    public class Animator : Behaviour
    {
        string state;
        System.Collections.Generic.HashSet<string> triggers = new System.Collections.Generic.HashSet<string>();

        public void Play(string stateName)
        {
            state = stateName;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public bool GetBool(string name)
        {
            return triggers.Contains(name);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = state };
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name)
        {
            return state == name;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>
    /// Plays on real time: isPlaying is true from Play until the clip's length has passed.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        bool playing, paused;
        float startTime;

        public bool isPlaying
        {
            get { return playing && !paused && clip != null && Time.realtimeSinceStartup < startTime + clip.length; }
        }

        public void Play()
        {
            playing = clip != null;
            paused = false;
            startTime = Time.realtimeSinceStartup;
        }

        public void Pause()
        {
            if (!isPlaying)
                return;
            paused = true;
            startTime = Time.realtimeSinceStartup - startTime;
        }

        public void UnPause()
        {
            if (!paused)
                return;
            paused = false;
            startTime = Time.realtimeSinceStartup - startTime;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    /// <summary>
    /// Keeps velocity, isKinematic and the sum of the forces added.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;

        public Vector2 totalForce { get; private set; }

        public void AddForce(Vector2 force)
        {
            totalForce += force;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}
