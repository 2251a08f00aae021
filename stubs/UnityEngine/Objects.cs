// A stand-in for the Unity engine, not the engine: its objects, components and frame step, with
// only the members that the game's scripts and the player call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

        /// <summary>
        /// In this stub destruction happens at once and OnDestroy is never sent; Unity waits until
        /// the end of the frame and sends OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            GameObject g = (GameObject)obj;
            if (g.activeInHierarchy)
            {
                g.Notify("OnDisable");
            }
            g.transform.SetParent(null);
            g.Kill();
        }

        /// <summary>Copies one GameObject; fields that point at the original point at the copy.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // This stub copies only this object, not its children, and the copy is active even
            // when the original is not; its behaviours are woken only at the next Engine.Step.
            // Unity copies the whole hierarchy, keeps the original's active state and runs Awake
            // inside Instantiate.
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = new GameObject(source.name);
            copy.transform.position = source.transform.position;
            Dictionary<Object, Object> map = new Dictionary<Object, Object> { [source] = copy, [source.transform] = copy.transform };
            Component[] parts = source.components.Where(c => c != source.transform).ToArray();
            foreach (Component c in parts)
            {
                map[c] = copy.Add(c.GetType());
            }
            foreach (Component c in parts)
            {
                for (Type t = c.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(c);
                        if (value is Object o && map.TryGetValue(o, out Object mine))
                        {
                            value = mine;
                        }
                        f.SetValue(map[c], value);
                    }
                }
            }
            return (T)map[original];
        }

        /// <summary>Components of type T on active objects, in the order the objects were made.</summary>
        public static T[] FindObjectsOfType<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        public bool activeSelf = true;

        /// <summary>A RectTransform among the components takes the place of the plain Transform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Add(Array.Find(components, typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    Add(type);
                }
            }
            all.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Here, behaviours that were never woken get nothing until the next step's Wake, while
        /// Unity runs Awake and OnEnable as soon as the object becomes active.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
            {
                Notify(value ? "OnEnable" : "OnDisable");
            }
        }

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        internal Component Add(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>Sends the message to the awoken behaviours here and in the active children.</summary>
        internal void Notify(string message)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().Where(b => b.awoken).ToArray())
            {
                Engine.Send(b, message);
            }
            foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf).ToArray())
            {
                child.gameObject.Notify(message);
            }
        }

        internal void Kill()
        {
            destroyed = true;
            all.Remove(this);
            components.ForEach(c => c.destroyed = true);
            transform.children.ForEach(c => c.gameObject.Kill());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public new string name => gameObject.name;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>Runs the first step at once, then one step a frame while the behaviour is active.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.coroutines.Add((this, routine));
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition, eulerAngles;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        /// <summary>
        /// Adds up the parents' offsets only; unlike Unity, rotation and scale play no part.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 keep = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = keep;
        }

        public void Rotate(Vector3 eulers) => eulerAngles = eulerAngles + eulers;
    }

    public class RectTransform : Transform
    {
    }

    /// <summary>The host's side of the engine: the build list, the mouse and the frame step.</summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> buildList = new Dictionary<string, Action>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static string sceneToLoad;

        public static void Click(Vector3 screenPoint)
        {
            Input.mousePosition = screenPoint;
            Input.mouseDown = true;
        }

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var running = coroutines.ToArray();
            Wake();
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.started && b && b.gameObject.activeInHierarchy))
            {
                Send(b, "Update");
            }
            foreach (var c in running)
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext())
                {
                    coroutines.Remove(c);
                }
            }
            Input.mouseDown = false;
            if (sceneToLoad != null)
            {
                string scene = sceneToLoad;
                sceneToLoad = null;
                foreach (GameObject g in GameObject.all.ToArray())
                {
                    Object.Destroy(g);
                }
                buildList[scene]();
                Wake();
            }
        }

        /// <summary>Awake and OnEnable for behaviours new in an active hierarchy, then Start.</summary>
        static void Wake()
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.awoken))
            {
                b.awoken = true;
                Send(b, "Awake");
                Send(b, "OnEnable");
            }
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
        }

        /// <summary>Calls the message method, private or not; an exception is printed, as Unity logs it.</summary>
        internal static void Send(MonoBehaviour b, string message)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }
}
