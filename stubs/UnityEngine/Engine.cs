// Stand-in for the Unity engine, which is not rebuilt here: objects, their life cycle, frames,
// coroutines, scenes and input, with only what the scripts and the engine's part call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>Copies the prefab's transform and components into the scene, then wakes the copy.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.components.Clear();
            foreach (var c in original.components)
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            copy.transform = (Transform)copy.components[0];
            Engine.Send(copy.components, "Awake");
            return copy;
        }

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static void DestroyImmediate(Object obj)
        {
            var go = (GameObject)obj;
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            Engine.objects.Remove(go);
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>A new object is in the scene; the engine's part removes a prefab from Engine.objects.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>The object's own components first, then those of the objects under it.</summary>
        public T[] GetComponentsInChildren<T>() =>
            Engine.objects.Where(o => o.transform.Under(transform)).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Transform parent;

        internal bool Under(Transform t) => this == t || parent != null && parent.Under(t);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield at once; Engine.Frame resumes it.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        public static void print(object message) => Console.WriteLine(message);

        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime = 1f / 60f;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), fresh = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>Holds keys from the next frame on; one not held before reads as down in that frame.</summary>
        public static void Hold(params KeyCode[] keys)
        {
            foreach (var k in keys)
                if (held.Add(k)) fresh.Add(k);
        }

        public static void Release() => held.Clear();
    }

    /// <summary>Runs frames of 1/60 s for the objects of the scene; the engine's part drives it.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        static List<(MonoBehaviour owner, IEnumerator routine, int frame, float until)> routines = new List<(MonoBehaviour, IEnumerator, int, float)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static int frame, fixedSteps;

        /// <summary>Starts afresh: no object at all, time zero, no key held.</summary>
        public static void Reset()
        {
            objects.ToList().ForEach(Object.DestroyImmediate);
            routines.Clear();
            touching.Clear();
            Input.Release();
            Input.fresh.Clear();
            frame = fixedSteps = 0;
            Time.time = 0f;
            SceneManagement.SceneManager.next = -1;
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds * 60f); n > 0; n--)
                Frame();
        }

        public static void Frame()
        {
            frame++;
            Time.time = frame / 60f;
            Input.down = Input.fresh;
            Input.fresh = new HashSet<KeyCode>();
            // Fixed steps of 1/50 s catch up with the frame's time.
            while (6 * (fixedSteps + 1) <= 5 * frame)
            {
                fixedSteps++;
                Each("FixedUpdate");
                Triggers();
            }
            Each("Update");
            foreach (var r in routines.ToList())
            {
                if (r.owner.destroyed)
                    routines.Remove(r);
                else if (frame > r.frame && Time.time >= r.until)
                {
                    routines.Remove(r);
                    Resume(r.owner, r.routine);
                }
            }
            if (SceneManagement.SceneManager.next >= 0)
                LoadScene();
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, frame, routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f));
        }

        // Sends a message to the scripts among these components that are still there.
        internal static void Send(IEnumerable<Component> components, string message, params object[] args)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed) b.Send(message, args);
        }

        static void Each(string message)
        {
            foreach (var b in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (b.destroyed) continue;
                if (!b.started)
                {
                    b.started = true;
                    b.Send("Start");
                }
                b.Send(message);
            }
        }

        // Two colliders, one a trigger, that begin to overlap tell the scripts of both objects.
        static void Triggers()
        {
            var colliders = objects.SelectMany(o => o.components.OfType<Collider2D>()).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Send(a.gameObject.components, "OnTriggerEnter2D", b);
                    Send(b.gameObject.components, "OnTriggerEnter2D", a);
                }
            touching = now;
        }

        // Destroys every object not kept, then builds the scene and wakes what the builder made.
        static void LoadScene()
        {
            int index = SceneManagement.SceneManager.active = SceneManagement.SceneManager.next;
            SceneManagement.SceneManager.next = -1;
            objects.Where(o => !o.kept).ToList().ForEach(Object.DestroyImmediate);
            var before = objects.ToList();
            SceneManagement.SceneManager.builders[index]();
            Send(objects.Except(before).SelectMany(o => o.components), "Awake");
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>The builder of each scene by build index, registered by the engine's part.</summary>
        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static int next = -1, active;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => next = sceneBuildIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };
    }
}
