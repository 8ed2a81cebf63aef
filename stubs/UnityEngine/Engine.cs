// A plain stand-in for the Unity player loop, not Unity itself: the scene, its frames of 0.02 s, coroutines, Invoke,
// Destroy, scene loading, input and contacts. Engine is the host's side: the program that stands in for Unity
// registers the scenes, runs the frames and reports input and contacts through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts a fixed 0.02 s of scaled time, and the falling bodies step inside that
        /// same frame before Update. Unity instead varies the frame time and steps physics
        /// separately in its fixed update.
        /// </summary>
        public const float FrameSeconds = 0.02f;
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        class Routine { public MonoBehaviour owner; public IEnumerator body; public string name; public double resumeAt; public int resumeFrame; public bool stopped; }
        class Call { public MonoBehaviour owner; public string method; public double at; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Call> calls = new List<Call>();
        static readonly List<(GameObject target, double at)> doomed = new List<(GameObject, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int sceneIndex;
        internal static int? pendingScene;
        static bool loading;
        static double now;
        static int frame;
        internal static int framesEnded;

        // A fresh engine, as at the start of the player: no scene, time at 0, PlayerPrefs read anew.
        public static void Reset()
        {
            Unload();
            scenes.Clear();
            pendingScene = null; sceneIndex = 0; now = 0; frame = 0; framesEnded = 0;
            Time.timeScale = 1; Time.deltaTime = FrameSeconds;
            Input.key = null; Input.touch = null;
            PlayerPrefs.Reload();
            Social.Active = null;
            PlayGamesPlatform.Instance = new PlayGamesPlatform();
        }

        public static void Register(int buildIndex, Action build) => scenes[buildIndex] = build;

        // Takes a built object out of the scene: a prefab that Instantiate copies.
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go);
            go.isPrefab = true;
            return go;
        }

        public static void Press(KeyCode key) => Input.key = key;
        public static void Drag(float dx) => Input.touch = new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(dx, 0) };

        // Two objects meet: OnTriggerEnter where either collider is a trigger, else the bodies stop and
        // OnCollisionEnter, on both.
        public static void Contact(GameObject a, GameObject b)
        {
            Collider colliderA = a.GetComponent<Collider>(), colliderB = b.GetComponent<Collider>();
            if (colliderA.isTrigger || colliderB.isTrigger)
            {
                Send(a, "OnTriggerEnter", colliderB);
                Send(b, "OnTriggerEnter", colliderA);
                return;
            }
            // Velocities are simply set to zero here, whereas Unity's physics would resolve the
            // collision itself. Contacts also happen only when the host reports them, not by
            // detection.
            foreach (var body in new[] { a, b }.Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null))
                body.velocity = new Vector3(0, 0, 0);
            Send(a, "OnCollisionEnter", new Collision { gameObject = b });
            Send(b, "OnCollisionEnter", new Collision { gameObject = a });
        }

        // One frame; true when a scene was loaded at its end.
        public static bool Frame()
        {
            Time.deltaTime = FrameSeconds * Time.timeScale;
            now += Time.deltaTime;
            frame++;
            var components = ActiveObjects().SelectMany(g => g.components).ToList();
            var behaviours = components.OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.started && Live(b)))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var body in components.OfType<Rigidbody>().Where(r => r.gameObject.activeInHierarchy))
                body.Step(Time.deltaTime);
            foreach (var b in behaviours.Where(Live)) Send(b, "Update");
            foreach (var call in calls.Where(c => c.at <= now + 1e-6).ToList())
            {
                calls.Remove(call);
                if (!call.owner.destroyed) Send(call.owner, call.method);
            }
            foreach (var routine in routines.ToList())
            {
                if (routine.stopped || !Live(routine.owner)) routines.Remove(routine);
                else if (frame >= routine.resumeFrame && now + 1e-6 >= routine.resumeAt) Step(routine);
            }
            foreach (var b in behaviours.Where(Live)) Send(b, "LateUpdate");
            Input.key = null;
            Input.touch = null;
            framesEnded++;
            foreach (var (target, at) in doomed.Where(d => d.at <= now + 1e-6).ToList())
            {
                doomed.Remove((target, at));
                if (!target.destroyed) target.Remove();
            }
            if (pendingScene == null) return false;
            Load(pendingScene.Value);
            return true;
        }

        static void Load(int index)
        {
            pendingScene = null;
            if (!scenes.ContainsKey(index))
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded");
                return;
            }
            Unload();
            sceneIndex = index;
            loading = true;
            scenes[index]();
            loading = false;
            foreach (var root in roots.ToList()) Wake(root);
        }

        // The scene's objects gone, with their coroutines, Invokes and Destroys.
        static void Unload()
        {
            foreach (var root in roots.ToList()) root.Remove();
            routines.Clear(); calls.Clear(); doomed.Clear();
        }

        // The active objects of the scene, parents before children, in the hierarchy's order.
        internal static IEnumerable<GameObject> ActiveObjects() => roots.ToList().SelectMany(Active);

        static IEnumerable<GameObject> Active(GameObject go) =>
            go.activeInHierarchy ? new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Active(c.gameObject))) : Enumerable.Empty<GameObject>();

        static bool Live(MonoBehaviour b) => !b.destroyed && b.gameObject.activeInHierarchy;

        // Awake, once, on each component of an object that has become active in the scene.
        internal static void Wake(GameObject go)
        {
            if (loading) return;
            foreach (var active in Active(go).ToList())
                foreach (var b in active.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
        }

        internal static void Destroy(GameObject target, float seconds)
        {
            if (target != null && !target.destroyed) doomed.Add((target, now + seconds));
        }

        internal static void Invoke(MonoBehaviour owner, string method, float seconds) =>
            calls.Add(new Call { owner = owner, method = method, at = now + seconds });

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            var routine = new Routine { owner = owner, body = body, name = name };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (var routine in routines.Where(r => r.owner == owner && r.name == name).ToList())
            {
                routine.stopped = true;
                routines.Remove(routine);
            }
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds that much game time.
        static void Step(Routine routine)
        {
            bool more;
            try { more = routine.body.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (routine.stopped) return;
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            routine.resumeFrame = frame + 1;
            routine.resumeAt = routine.body.Current is WaitForSeconds wait ? now + wait.seconds : now;
        }

        static void Send(GameObject go, string message, object argument)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Send(b, message, argument);
        }

        // Calls a message method by name, private or public, as Unity does; an exception is logged, not thrown.
        static void Send(MonoBehaviour b, string message, object argument = null)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = b.GetType().GetMethod(message, AnyInstance);
            if (method == null) return;
            try { method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { argument }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime = Engine.FrameSeconds;
    }

    /// <summary>
    /// This stub defines only Escape and Moved, unlike Unity's full KeyCode and TouchPhase enums.
    /// </summary>
    public enum KeyCode { Escape }
    public enum TouchPhase { Moved }
    public struct Touch { public TouchPhase phase; public Vector2 deltaPosition; }

    public static class Input
    {
        internal static KeyCode? key;
        internal static Touch? touch;
        public static bool GetKeyDown(KeyCode code) => key == code;
        public static int touchCount => touch == null ? 0 : 1;
        /// <summary>
        /// The index is ignored: this stub returns its single touch, and with no touch, touch.Value
        /// throws. Unity returns the touch at the given index.
        /// </summary>
        public static Touch GetTouch(int index) => touch.Value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public GameObject[] GetRootGameObjects() => Engine.roots.ToArray();
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.sceneIndex };
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            // The scene loads at the end of the current frame, exactly as with LoadScene. Unity's
            // async load instead proceeds in the background over several frames.
            LoadScene(sceneBuildIndex);
            return new AsyncOperation();
        }
    }
}
