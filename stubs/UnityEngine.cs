// Stand-in for the Unity engine (UnityEngine and UnityEngine.SceneManagement), not Unity itself:
// only the members that src/ calls, and a small frame loop (Engine) that the host in example/ drives.
// Transforms add their parent's position and Euler angles; there is no physics and no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o)
        {
            // Unity also turns an Object false after Destroy. Here only a scene load marks objects
            // destroyed.
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Copies a prefab with its children and components into the scene. References inside the
        /// prefab are pointed at the copy's own parts.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            foreach (Object part in map.Values)
            {
                for (Type t = part.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Object value = f.GetValue(part) as Object;
                        // Only fields that hold an Object directly are redirected. References
                        // inside arrays or lists still point at the prefab, unlike Unity's
                        // Instantiate.
                        if (value != null && map.ContainsKey(value)) { f.SetValue(part, map[value]); }
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components.Skip(1))
            {
                // The component is a shallow copy, so array and list fields are shared with the
                // prefab, whereas Unity copies serialized arrays.
                var k = (Component)c.MemberwiseClone();
                map[c] = k;
                copy.components.Add(k);
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, map).transform.parent = copy.transform;
            }
            return copy;
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            // Unlike Unity, OnEnable and OnDisable are never called here, and coroutines stop only
            // when Engine.Frame next checks them.
            active = value;
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.name = name;
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => c.GetType().Name == type);
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                // Inactive children are searched too, unlike Unity's default
                // GetComponentInChildren, which skips them.
                if (found == null) { found = child.gameObject.GetComponentInChildren<T>(); }
            }
            return found;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found == null && transform.parent != null ? transform.parent.gameObject.GetComponentInParent<T>() : found;
        }

        /// <summary>Calls the named method on every component that has it, enabled or not.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToList()) { Engine.Call(c, methodName, value); }
        }

        /// <summary>Finds an active object of the scene by name.</summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation;
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // The parent's position is simply added, whereas in Unity the parent's rotation and
            // scale also transform the offset.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation
        {
            // Rotations combine by adding Euler angles, unlike Unity's quaternion product. This
            // matches Unity only for turns about a single axis.
            get { return parentTransform == null ? localRotation : new Quaternion { eulerAngles = parentTransform.rotation.eulerAngles + localRotation.eulerAngles }; }
            set { localRotation = parentTransform == null ? value : new Quaternion { eulerAngles = value.eulerAngles - parentTransform.rotation.eulerAngles }; }
        }

        /// <summary>Setting the parent keeps the world position and rotation, as in Unity.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentTransform != null) { parentTransform.children.Remove(this); }
                parentTransform = value;
                if (value != null) { value.children.Add(this); }
                position = p;
                rotation = r;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            double degrees = 180 / Math.PI;
            rotation = Quaternion.Euler((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * degrees), (float)(Math.Atan2(d.x, d.z) * degrees), 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public override string ToString()
        {
            // Drops trailing zeros, so (1, 0.5, 0) prints where Unity prints fixed decimals.
            return FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
        }
    }

    /// <summary>Stand-in rotation: Euler angles in degrees.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float drag;
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
    }

    public class Renderer : Behaviour { }
    public class Canvas : Behaviour { }
    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message ?? "Null");
        }
    }

    /// <summary>Saved settings, in memory only. A missing key gives 0.</summary>
    public static class PlayerPrefs
    {
        public static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : 0;
        }

        public static float GetFloat(string key)
        {
            return values.TryGetValue(key, out object v) && v is float f ? f : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get { return Engine.scene; } }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }
    }

    public class HideInInspector : Attribute { }

    /// <summary>
    /// Unity's player loop, driven by the host: each frame starts and updates the enabled components
    /// of active objects, steps the coroutines, then carries out a scene load.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static string scene;
        public static Action<string> sceneLoaded;
        internal static string pendingScene;
        private static readonly List<Routine> routines = new List<Routine>();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
        }

        /// <summary>Takes a prefab and its children out of the scene.</summary>
        public static void Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children) { Prefab(child.gameObject); }
        }

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            List<Routine> running = routines.ToList();
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            // Only Start and Update are called, unlike Unity, which also calls Awake, OnEnable,
            // FixedUpdate and LateUpdate.
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started && Live(b)))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.started && Live(b))) { Call(b, "Update"); }
            foreach (Routine r in running)
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); }
                else if ((r.wait -= Time.deltaTime) <= 0) { Step(r); }
            }
            keysDown.Clear();
            if (pendingScene != null) { Load(pendingScene); }
        }

        /// <summary>Destroys every object of the scene, then has the host build the named one.</summary>
        public static void Load(string name)
        {
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
                foreach (Component c in o.components) { c.destroyed = true; }
            }
            objects.Clear();
            routines.Clear();
            pendingScene = null;
            scene = name;
            sceneLoaded(name);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Step(r);
        }

        private static bool Live(MonoBehaviour b)
        {
            return b.enabled && b && b.gameObject.activeInHierarchy;
        }

        private static void Step(Routine r)
        {
            bool more = false;
            try { more = r.steps.MoveNext(); }
            catch (Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message); }
            if (!more) { routines.Remove(r); }
            else { r.wait = r.steps.Current is WaitForSeconds w ? w.seconds : 0; }
        }

        /// <summary>Calls a component's method by name, if it has one, logging what it throws.</summary>
        internal static void Call(Component c, string method, params object[] args)
        {
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(c, args); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The load is carried out at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }
    }
}
