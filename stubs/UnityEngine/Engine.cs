// Stand-in for the Unity player's loop, the part the host drives (not in Unity's scripting API):
// scenes registered in build order, one frame a call, and the lifecycle messages, Invokes and
// coroutines of the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public float resumeAt;
            public int frame;
            public bool done;
        }

        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>Exceptions thrown by the scripts, logged and passed over as Unity does.</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        internal static readonly List<Routine> routines = new List<Routine>(), invokes = new List<Routine>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int sceneIndex = -1, pendingScene = -1;
        internal static bool building;
        internal static string dataPath = ".";
        static int frameCount;
        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;

        /// <summary>A new run: no objects, scenes or time, and PlayerPrefs read from that folder.</summary>
        public static void Reset(string persistentDataPath)
        {
            foreach (var go in objects.ToList())
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            errors.Clear();
            routines.Clear();
            invokes.Clear();
            scenes.Clear();
            sceneIndex = pendingScene = -1;
            frameCount = 0;
            quit = false;
            Time.time = Time.deltaTime = 0f;
            Time.timeScale = 1f;
            dataPath = persistentDataPath;
            Directory.CreateDirectory(dataPath);
            PlayerPrefs.Load();
            AudioListener.volume = 1f;
            QualitySettings.level = 5;
            RenderSettings.skybox = null;
        }

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        internal static int IndexOf(string name) => scenes.FindIndex(s => s.name == name);

        internal static int sceneCount => scenes.Count;

        internal static string SceneName => sceneIndex < 0 ? string.Empty : scenes[sceneIndex].name;

        /// <summary>An object that is in no scene until it is instantiated, as a prefab.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        /// <summary>Unloads the scene (keeping DontDestroyOnLoad objects) and builds scene index.</summary>
        public static void Load(int index)
        {
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
                Remove(go);
            sceneIndex = index;
            int first = objects.Count;
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            foreach (var go in objects.Skip(first).Where(o => o.transform.parent == null).ToList())
                Activate(go);
        }

        /// <summary>One frame: Starts, Updates, due Invokes, coroutines, then a pending scene load.</summary>
        public static void Frame()
        {
            frameCount++;
            // Every frame lasts exactly one sixtieth of a second times timeScale. In Unity,
            // deltaTime follows the measured frame time.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            foreach (var b in Live())
                if (!b.started && Running(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (var b in Live())
                if (b.started && Running(b))
                    Send(b, "Update");
            foreach (var r in invokes.ToList())
                if (Time.time >= r.resumeAt)
                {
                    invokes.Remove(r);
                    if (r.owner)
                        Send(r.owner, r.name);
                }
            foreach (var r in routines.ToList())
                if (!r.done && r.frame < frameCount && Time.time >= r.resumeAt)
                    Step(r);
            if (pendingScene >= 0)
            {
                int next = pendingScene;
                pendingScene = -1;
                Load(next);
            }
        }

        static List<MonoBehaviour> Live() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static bool Running(Behaviour b) => b && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var m))
                methods[(type, name)] = m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name);
            return m;
        }

        /// <summary>Calls the script's message method of that name, if it has one.</summary>
        public static void Send(Behaviour b, string message, params object[] args)
        {
            var m = Method(b.GetType(), message);
            if (m == null)
                return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e)
            {
                errors.Add(e.InnerException);
                Debug.LogError(e.InnerException);
            }
        }

        /// <summary>Sends the message to every script on the object.</summary>
        public static void Send(GameObject go, string message, params object[] args)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                Send(b, message, args);
        }

        internal static void Wake(Behaviour b)
        {
            if (building || !b || !b.gameObject.activeInHierarchy)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && b && b.gameObject.activeInHierarchy)
                Send(b, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (building || !go.activeInHierarchy)
                return;
            foreach (var b in go.components.OfType<Behaviour>().ToList())
                Wake(b);
            foreach (var t in go.transform.children.ToList())
                Activate(t.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToList())
            {
                if (b.awoken && b.enabled)
                    Send(b, "OnDisable");
                if (b is MonoBehaviour m)
                    Stop(m, null);
            }
            foreach (var t in go.transform.children.ToList())
                if (t.gameObject.activeSelf)
                    Deactivate(t.gameObject);
        }

        internal static void Remove(GameObject go)
        {
            if (go.activeInHierarchy)
                Deactivate(go);
            foreach (var t in go.transform.children.ToList())
                Remove(t.gameObject);
            go.transform.parent?.children.Remove(go.transform);
            foreach (var c in go.components)
                c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static void Run(MonoBehaviour owner, string name, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return;
            }
            var r = new Routine { owner = owner, name = name, body = body };
            routines.Add(r);
            Step(r);
        }

        /// <summary>Runs the coroutine up to its next yield: WaitForSeconds(t) waits t seconds of scaled time, anything else a frame.</summary>
        static void Step(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e)
            {
                errors.Add(e);
                Debug.LogError(e);
                more = false;
            }
            if (!more || r.done)
            {
                r.done = true;
                routines.Remove(r);
                return;
            }
            // Only WaitForSeconds waits for time here. Every other yielded value, including a
            // nested coroutine, resumes on the next frame, unlike Unity, which waits for a nested
            // coroutine to finish.
            r.resumeAt = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0f);
            r.frame = frameCount;
        }

        internal static void Stop(MonoBehaviour owner, string name)
        {
            foreach (var r in routines.Where(r => r.owner == (object)owner && (name == null || r.name == name)).ToList())
            {
                r.done = true;
                routines.Remove(r);
            }
        }
    }
}
