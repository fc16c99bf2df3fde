// Stand-in for the Unity engine's player loop, and the host's side of it. It is not Unity: the
// example and the tests build the scene's objects, then call Step once a frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        static List<GameObject> objects = new List<GameObject>();
        static List<GameObject> destroyQueue = new List<GameObject>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        internal static int sceneToLoad = -1;

        /// <summary>
        /// One frame: time and input move on, new objects wake (Awake, then OnEnable), Start runs
        /// before a behaviour's first Update, then Update, the coroutines, the destroys and a
        /// scene load.
        /// </summary>
        public static void Step(float deltaTime, bool mouseButton = false, Vector3 mousePosition = default(Vector3))
        {
            frame++;
            Time.Advance(deltaTime);
            Input.Feed(mouseButton, mousePosition);

            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    Wake(go, false);

            foreach (Behaviour behaviour in Behaviours())
            {
                if (behaviour.awoken && !behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }

            foreach (Behaviour behaviour in Behaviours())
                if (behaviour.started && Runs(behaviour))
                    Call(behaviour, "Update");

            foreach (Coroutine coroutine in coroutines.ToArray())
                coroutine.Resume();
            coroutines.RemoveAll(c => c.done);

            foreach (GameObject go in destroyQueue.ToArray())
                DestroyNow(go);
            destroyQueue.Clear();

            if (sceneToLoad >= 0)
            {
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.parent == null)
                        DestroyNow(go);
                SceneManagement.SceneManager.activeIndex = sceneToLoad;
                sceneToLoad = -1;
            }
        }

        /// <summary>
        /// Takes the object out of the scene, as a prefab asset that Instantiate copies.
        /// </summary>
        public static GameObject MakePrefab(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
                MakePrefab(child.gameObject);
            return go;
        }

        /// <summary>
        /// Sends an application message, such as OnApplicationPause or OnApplicationQuit, to every
        /// script of the scene's active objects.
        /// </summary>
        public static void SendToAll(string message, object value = null)
        {
            foreach (Behaviour behaviour in Behaviours())
                if (behaviour is MonoBehaviour && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, message, value);
        }

        /// <summary>
        /// Empties the scene and sets time, input, preferences, physics and the social platform
        /// back to a fresh start.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            sceneToLoad = -1;
            SceneManagement.SceneManager.activeIndex = 0;
            Time.Reset();
            Input.Feed(false, Vector3.zero);
            PlayerPrefs.DeleteAll();
            Physics2D.ignored.Clear();
            Social.Active = null;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.ToArray();
        }

        internal static void Destroy(GameObject go)
        {
            if (go != null)
                destroyQueue.Add(go);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (!objects.Contains(go))
                return;
            if (active)
                Wake(go, true);
            else
            {
                foreach (Component component in go.components)
                    if (component is Behaviour behaviour && behaviour.awoken && behaviour.enabled)
                        Call(behaviour, "OnDisable");
                EndCoroutines(go);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    ActiveChanged(child.gameObject, active);
        }

        /// <summary>
        /// Awake once, even while the behaviour is disabled, then OnEnable when enabled. With
        /// reenable, awoken behaviours get OnEnable again, as on SetActive(true).
        /// </summary>
        static void Wake(GameObject go, bool reenable)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (!(component is Behaviour behaviour) || (behaviour.awoken && !reenable))
                    continue;
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
                if (behaviour.enabled && go.activeInHierarchy)
                    Call(behaviour, "OnEnable");
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
                return;
            foreach (Transform child in go.transform.children.ToArray())
                DestroyNow(child.gameObject);
            go.destroyed = true;
            objects.Remove(go);
            EndCoroutines(go);
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
        }

        /// <summary>
        /// Coroutines end when their object is deactivated or destroyed.
        /// </summary>
        static void EndCoroutines(GameObject go)
        {
            coroutines.ForEach(c => c.done |= c.owner.gameObject == go);
        }

        static bool Runs(Behaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static List<Behaviour> Behaviours()
        {
            List<Behaviour> behaviours = new List<Behaviour>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component component in go.components)
                    if (component is Behaviour behaviour)
                        behaviours.Add(behaviour);
            return behaviours;
        }

        /// <summary>
        /// Finds a script's method by name, private ones included, and calls it with the value
        /// when it takes one. Returns false when the script has no such method.
        /// </summary>
        internal static bool Call(Behaviour behaviour, string methodName, object value = null)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == methodName && m.GetParameters().Length <= 1)
                            method = m;
                methods[(type, methodName)] = method;
            }
            if (method == null)
                return false;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }
    }
}
