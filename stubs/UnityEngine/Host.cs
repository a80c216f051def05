// Stand-in for the Unity engine: the frame loop that runs the scripts (Awake, OnEnable, Start,
// Update, coroutines, LateUpdate, OnDisable, OnDestroy, end-of-frame Destroy, level loading) and
// the static services Time, Input, Application, Screen and Debug. Host is the stand-in's own API
// for the program that plays the engine's part: register levels, run frames, press keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<string> keysDown = new HashSet<string>();
        private static readonly HashSet<string> keysPressed = new HashSet<string>();
        private static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        private static readonly Dictionary<int, string> levelNames = new Dictionary<int, string>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static readonly List<Task> requests = new List<Task>();
        private static string pendingLevel;

        public static float FrameTime = 1f / 60f;

        /// <summary>The level the engine builds for Application.LoadLevel(index) or LoadLevel(name).</summary>
        public static void RegisterLevel(int index, string name, Action build)
        {
            levelNames[index] = name;
            levels[name] = build;
        }

        internal static void RequestLevel(string name)
        {
            if (levels.ContainsKey(name)) pendingLevel = name;
            else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered");
        }

        internal static void RequestLevel(int index)
        {
            string name;
            if (levelNames.TryGetValue(index, out name)) RequestLevel(name);
            else Debug.LogError("Level " + index + " couldn't be loaded because it has not been registered");
        }

        /// <summary>The key counts as pressed down during the next frame.</summary>
        public static void Press(string key) { keysPressed.Add(key); }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Frame(); }

        public static void Wait(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - FrameTime / 2) Frame();
        }

        internal static void Track(Task request)
        {
            lock (requests) requests.Add(request);
        }

        /// <summary>
        /// A frame starts once the requests already made have ended (within ten seconds), so that
        /// runs do not depend on how fast the disk or the network answers.
        /// </summary>
        public static void Frame()
        {
            Task[] pending;
            lock (requests)
            {
                pending = requests.ToArray();
                requests.Clear();
            }
            Task.WaitAll(pending, 10000);
            if (pendingLevel != null)
            {
                foreach (GameObject root in roots.ToArray()) if (!root.kept) DestroyNow(root);
                Application.loadedLevelName = pendingLevel;
                Action build = levels[pendingLevel];
                pendingLevel = null;
                build();
            }
            keysDown.Clear();
            keysDown.UnionWith(keysPressed);
            keysPressed.Clear();
            Time.frameCount++;
            // Every frame lasts exactly FrameTime, whereas Unity's deltaTime is the measured time
            // of the previous frame.
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            foreach (Behaviour b in behaviours.ToArray())
                if (b.live && !b.started) { b.started = true; Send(b, "Start"); }
            foreach (Behaviour b in behaviours.ToArray()) if (b.live && b.started) Send(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.startFrame == Time.frameCount) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy || !Step(c)) coroutines.Remove(c);
            }
            foreach (Behaviour b in behaviours.ToArray()) if (b.live && b.started) Send(b, "LateUpdate");
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        /// <summary>Destroys every object, kept ones too, and sets the clock back to 0.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            pendingLevel = null;
            Time.time = 0;
            Time.frameCount = 0;
        }

        private static void DestroyNow(Object o)
        {
            if (!o) return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (GameObject g in go.Tree())
                {
                    foreach (Component c in g.components) Finish(c);
                    g.destroyed = true;
                }
                go.transform.Detach();
            }
            else if (o is Component)
            {
                Finish((Component)o);
                ((Component)o).gameObject.components.Remove((Component)o);
            }
            else o.destroyed = true;
        }

        private static void Finish(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                if (b.live) Disable(b);
                if (b.awoken) Send(b, "OnDestroy");
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour && go.activeInHierarchy) Wake((Behaviour)c);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour && ((Behaviour)c).live) Disable((Behaviour)c);
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.isEnabled && !b.live && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Disable(Behaviour b)
        {
            b.live = false;
            Send(b, "OnDisable");
        }

        /// <summary>The method of that name without parameters, public or not, declared by the type or a base type.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[key] = m;
        }

        /// <summary>Like Unity, an exception in a script is logged and the loop goes on.</summary>
        internal static void Send(Component c, string name)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return;
            try
            {
                IEnumerator routine = m.Invoke(c, null) as IEnumerator;
                if (routine != null) StartCoroutine((MonoBehaviour)c, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, startFrame = Time.frameCount };
            if (Step(c)) coroutines.Add(c);
            return c;
        }

        private static bool Step(Coroutine c)
        {
            object wait = c.wait;
            if (wait is WaitForSeconds && Time.time < c.resumeAt) return true;
            if (wait is WWW && !((WWW)wait).isDone) return true;
            if (wait is Coroutine && !((Coroutine)wait).done) return true;
            try
            {
                if (!c.routine.MoveNext()) return !(c.done = true);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return !(c.done = true);
            }
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)c.wait).seconds;
            return true;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal int startFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Any key name is accepted, and one not pressed through Host gives false; Unity reads the real
    /// keyboard and throws an ArgumentException for a key name it does not know.
    /// </summary>
    public static class Input
    {
        /// <summary>True during the frame after the host pressed the key.</summary>
        public static bool GetKeyDown(string name) { return Host.keysDown.Contains(name); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, writable fields here; in Unity, Screen.width and height are read-only properties
        /// giving the current window or display size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Application
    {
        /// <summary>
        /// Unity's persistentDataPath is a read-only folder chosen per platform, unlike this
        /// default under the system temp path.
        /// </summary>
        private static string dataPath = Path.Combine(Path.GetTempPath(), "comics-data");

        /// <summary>A folder the host can set; created when it is read.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        /// <summary>
        /// Fixed to true; in Unity it is false for code running in the Editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static string loadedLevelName { get; internal set; }

        /// <summary>Next frame, destroys the objects not kept by DontDestroyOnLoad and builds the level.</summary>
        public static void LoadLevel(int index) { Host.RequestLevel(index); }
        public static void LoadLevel(string name) { Host.RequestLevel(name); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        /// <summary>
        /// The context object is dropped; Unity uses it to highlight that object in the Editor when
        /// the message is clicked.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
    }
}
