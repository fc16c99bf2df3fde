// Stand-in for the Unity engine's runtime services: Time, Input, Debug, Application, PlayerPrefs,
// JsonUtility, LayerMask and Physics2D's layer matrix. It is not Unity; Engine feeds time and input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// time and deltaTime follow timeScale; realtimeSinceStartup does not.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance(float realDelta)
        {
            deltaTime = realDelta * timeScale;
            time += deltaTime;
            realtimeSinceStartup += realDelta;
        }

        internal static void Reset()
        {
            timeScale = 1;
            time = deltaTime = realtimeSinceStartup = 0;
        }
    }

    /// <summary>
    /// Hides a public field from the inspector; there is no inspector here.
    /// </summary>
    public class HideInInspector : Attribute
    {
    }

    public static class Input
    {
        static bool button, buttonDown;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && Input.button;
        }

        /// <summary>
        /// True only on the frame the button goes down.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && buttonDown;
        }

        internal static void Feed(bool pressed, Vector3 position)
        {
            buttonDown = pressed && !button;
            button = pressed;
            mousePosition = position;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// The folder that UNITY_PERSISTENT_DATA_PATH names, the working folder without it.
        /// </summary>
        public static string persistentDataPath
        {
            get { return Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Directory.GetCurrentDirectory(); }
        }

        public static bool isEditor
        {
            get { return false; }
        }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static bool HasKey(string key)
        {
            return ints.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    /// <summary>
    /// Hands on to System.Text.Json with public fields included. Text that is not JSON throws.
    /// </summary>
    public static class JsonUtility
    {
        static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public static class LayerMask
    {
        static Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "Player", 8 }, { "Hazard", 9 }, { "Enemies", 10 }
        };

        public static int NameToLayer(string layerName)
        {
            return layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }

    /// <summary>
    /// Only the layer collision matrix; there is no physics simulation.
    /// </summary>
    public static class Physics2D
    {
        internal static HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
                ignored.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
            else
                ignored.Remove((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return ignored.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
        }
    }
}
