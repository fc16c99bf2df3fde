// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform,
// RectTransform, Behaviour, MonoBehaviour and coroutines. It is not Unity: it holds only what the
// game's scripts use, and Engine runs it frame by frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Object
    {
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// Takes effect at the end of the frame. The scripts only destroy GameObjects.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // A component passed here reaches Engine.Destroy as null through the cast, unlike
            // Unity, where Destroy removes that component.
            Engine.Destroy(obj as GameObject);
        }

        /// <summary>
        /// Copies the object with its components and children into the scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = original.Clone(null);
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool destroyed;
        bool active = true;

        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.Register(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            if (wasActive != activeInHierarchy)
                Engine.ActiveChanged(this, value);
        }

        /// <summary>
        /// Adding a RectTransform, or a UI graphic, turns the Transform into a RectTransform.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            if (typeof(UI.Graphic).IsAssignableFrom(typeof(T)) && !(transform is RectTransform))
                AddComponent<RectTransform>();

            T component = new T();
            component.gameObject = this;
            if (component is Transform t)
            {
                if (transform != null)
                    transform.ReplaceWith(t);
                transform = t;
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found)
                    return found;
            return default(T);
        }

        /// <summary>
        /// Calls the method of that name, private ones included, on every script of the object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component component in components.ToArray())
                if (component is MonoBehaviour behaviour && Engine.Call(behaviour, methodName, value))
                    received = true;
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Finds an active object in the scene by name.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = (GameObject)MemberwiseClone();
            copy.components = new List<Component>();
            foreach (Component component in components)
            {
                Component c = component.CloneTo(copy);
                copy.components.Add(c);
                if (c is Transform t)
                    copy.transform = t;
            }
            copy.transform.children = new List<Transform>();
            copy.transform.parentTransform = null;
            if (parent != null)
                copy.transform.SetParent(parent, false);
            Engine.Register(copy);
            foreach (Transform child in transform.children)
                child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            gameObject.SendMessage(methodName, value);
        }

        internal virtual Component CloneTo(GameObject target)
        {
            // MemberwiseClone leaves every reference field pointing where the original's did,
            // unlike Unity's Instantiate, which repoints references inside the copied hierarchy to
            // the copies.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = target;
            return copy;
        }
    }

    /// <summary>
    /// Position is the parent's position plus localPosition; rotation and scale do not carry to the
    /// children.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parent != null)
                parent.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            if (worldPositionStays)
                position = world;
        }

        public void SetAsFirstSibling()
        {
            // With no parent this throws, unlike Unity, which reorders root objects among
            // themselves.
            parent.children.Remove(this);
            parent.children.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            parent.children.Remove(this);
            parent.children.Add(this);
        }

        /// <summary>
        /// Only world space is used by the scripts.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo)
        {
            // relativeTo is ignored, so Space.Self also moves along world axes, unlike Unity,
            // which then uses the object's own rotated axes.
            position += translation;
        }

        internal void ReplaceWith(Transform other)
        {
            other.localPosition = localPosition;
            other.localScale = localScale;
            other.rotation = rotation;
            other.parentTransform = parentTransform;
            other.children = children;
            foreach (Transform child in children)
                child.parentTransform = other;
            if (parent != null)
                parent.children[parent.children.IndexOf(this)] = other;
            gameObject.components.Remove(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// This is just localPosition's x and y, unlike Unity, where anchoredPosition is measured
        /// from the anchors and pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy)
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }

        internal override Component CloneTo(GameObject target)
        {
            Behaviour copy = (Behaviour)base.CloneTo(target);
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine at once up to its first yield; Engine resumes it after the Updates.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }
    }

    public class YieldInstruction
    {
    }

    /// <summary>
    /// Waits scaled time.
    /// </summary>
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        float resumeTime;
        int lastFrame;

        /// <summary>
        /// Once a frame: yield null waits one frame, WaitForSeconds until Time.time reaches it.
        /// </summary>
        internal void Resume()
        {
            if (!done && lastFrame != Engine.frame && Time.time >= resumeTime)
                Advance();
        }

        internal void Advance()
        {
            lastFrame = Engine.frame;
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            // A yielded Coroutine only waits one frame here, unlike Unity, where yielding a
            // Coroutine waits until it finishes.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeTime = wait == null ? 0 : Time.time + wait.seconds;
        }
    }
}
