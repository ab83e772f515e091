// Stand-in for the Unity engine's player loop: the scene list, the lifecycle calls that the engine
// makes on scripts (found by reflection, private methods included), the frame loop with its fixed
// steps, Invoke timers and coroutines. The start in example/ drives it; Unity is not rebuilt here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FixedStep = 0.02f;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> Released = new HashSet<KeyCode>();
        /// <summary>Each script error, as the engine logs it; the frame goes on without that call.</summary>
        public static readonly List<string> Errors = new List<string>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool building;
        static int pending = -1;
        static long frame;
        static double fixedClock;
        /// <summary>Scaled seconds since the engine was reset.</summary>
        internal static double Clock { get; private set; }
        public static int ActiveScene { get; private set; } = -1;
        public static IReadOnlyDictionary<string, object> Prefs => PlayerPrefs.Values;

        /// <summary>Destroys every object and forgets scenes, timers, saved values and keys.</summary>
        public static void Reset()
        {
            foreach (var go in Objects.Where(o => o.transform.parent is null).ToList()) go.Kill();
            Objects.Clear(); scenes.Clear(); timers.Clear(); routines.Clear(); Released.Clear(); Errors.Clear();
            PlayerPrefs.Values.Clear(); Physics.Touching.Clear();
            Time.timeScale = 1; AudioListener.volume = 1; AudioListener.pause = false;
            pending = ActiveScene = -1; Clock = fixedClock = 0;
        }

        /// <summary>Adds a scene to the build order; its builder creates the scene's objects.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>The active object of that name, else any object of that name.</summary>
        public static GameObject Find(string name) => GameObject.Find(name) ?? Objects.FirstOrDefault(o => o.name == name);

        /// <summary>Releases a key: Input.GetKeyUp is true for it in the next frame.</summary>
        public static void Release(KeyCode key) => Released.Add(key);

        public static IReadOnlyList<Component> Components(GameObject go) => go.components.ToList();

        public static string SceneName(int index) => index < 0 ? "" : scenes[index].name;

        internal static void Load(int index)
        {
            if (index < 0 || index >= scenes.Count)
                throw new ArgumentException("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
            pending = index;
        }

        internal static int SceneIndex(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return index;
        }

        /// <summary>Loads a scene at once, as the engine does for the first scene, and runs its
        /// first frame.</summary>
        public static void LoadNow(string name)
        {
            Load(SceneIndex(name));
            ApplyLoad();
            Frame();
        }

        static void ApplyLoad()
        {
            int index = pending;
            pending = -1;
            foreach (var go in Objects.Where(o => o.transform.parent is null && !o.kept).ToList()) go.Kill();
            ActiveScene = index;
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            foreach (var go in Objects.Where(o => o.transform.parent is null).ToList()) Refresh(go);
            Console.WriteLine("scene " + scenes[index].name);
        }

        /// <summary>Runs frames of the given length for the given seconds.</summary>
        public static void Run(float seconds, float frameLength = 1f / 60)
        {
            for (int n = (int)Math.Round(seconds / frameLength); n > 0; n--) Frame(frameLength);
        }

        /// <summary>One frame: Start, the fixed steps with their triggers, Update, timers,
        /// coroutines, OnAnimatorMove, then a pending scene load.</summary>
        public static void Frame(float length = 1f / 60)
        {
            frame++;
            StartAll();
            Clock += length * Time.timeScale;
            while (fixedClock + FixedStep <= Clock + 1e-6)
            {
                fixedClock += FixedStep;
                Time.deltaTime = FixedStep;
                Each("FixedUpdate", b => true);
                Physics.Step();
            }
            Time.deltaTime = length * Time.timeScale;
            Each("Update", b => true);
            RunTimers();
            RunRoutines();
            Each("OnAnimatorMove", b => b.GetComponent<Animator>() != null);
            Released.Clear();
            if (pending >= 0) ApplyLoad();
        }

        static IEnumerable<Behaviour> Live() =>
            Objects.ToList().SelectMany(o => o.components.OfType<Behaviour>().ToList()).Where(b => b.live);

        static void StartAll()
        {
            for (var list = Live().Where(b => !b.started).ToList(); list.Count > 0; list = Live().Where(b => !b.started).ToList())
                foreach (var b in list)
                    if (b.live && !b.started) { b.started = true; Call(b, "Start"); }
        }

        static void Each(string method, Func<Behaviour, bool> when)
        {
            foreach (var b in Live().Where(b => b.started).ToList())
                if (b.live && when(b)) Call(b, method);
        }

        /// <summary>Awake once the object is active, then OnEnable or OnDisable as the component's
        /// enabled state in the hierarchy changes. Scene objects wait until their builder ends.</summary>
        internal static void Refresh(Behaviour b)
        {
            if (building || b.destroyed) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
            bool live = b.gameObject.activeInHierarchy && b.enabled && !b.destroyed;
            if (live == b.live) return;
            b.live = live;
            Call(b, live ? "OnEnable" : "OnDisable");
        }

        internal static void Refresh(GameObject go)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToList()) Refresh(b);
            foreach (var child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        /// <summary>Calls a method by name on a script, as the engine's messages do, and logs
        /// what it throws. Returns whether the script has such a method.</summary>
        public static bool Call(object target, string method, params object[] args)
        {
            var m = Method(target.GetType(), method, args.Length);
            if (m == null) return false;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(target, method, e.InnerException); }
            return true;
        }

        /// <summary>The instance method of that name and parameter count, private ones included.</summary>
        public static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        static void Report(object target, string method, Exception e)
        {
            string line = "error: " + target.GetType().Name + "." + method + ": " + e.GetType().Name + ": " + e.Message;
            Errors.Add(line);
            Console.WriteLine(line);
        }

        class Timer { public MonoBehaviour owner; public string method; public double due; public float repeat; }

        internal static void AddTimer(MonoBehaviour owner, string method, float delay, float repeat) =>
            timers.Add(new Timer { owner = owner, method = method, due = Clock + delay, repeat = repeat });

        static void RunTimers()
        {
            foreach (var t in timers.Where(t => t.due <= Clock + 1e-6).OrderBy(t => t.due).ToList())
            {
                if (t.owner.destroyed || t.repeat <= 0) timers.Remove(t);
                else t.due += t.repeat;
                if (!t.owner.destroyed) Call(t.owner, t.method);
            }
        }

        internal static bool Invoking(MonoBehaviour owner, string method) =>
            timers.Any(t => t.owner == owner && t.method == method);

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Coroutine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
            return r;
        }

        internal static void StopRoutine(Coroutine r) => routines.Remove(r);

        /// <summary>Runs the routine to its next yield; with waitFirst, only once what it waits
        /// for is over. What it throws, its wait included, is logged and ends it.</summary>
        static void Advance(Coroutine r, bool waitFirst = false)
        {
            try
            {
                if (waitFirst && !Ready(r)) return;
                r.frame = frame;
                if (!r.body.MoveNext()) { routines.Remove(r); return; }
                if (r.body.Current is WaitForSeconds w) r.until = Clock + w.seconds;
            }
            catch (Exception e) { routines.Remove(r); Report(r.owner, "coroutine", e); }
        }

        /// <summary>Coroutines stop when their object is inactive or destroyed; each resumes at
        /// most once a frame, and not in the frame that it yielded.</summary>
        static void RunRoutines()
        {
            foreach (var r in routines.ToList())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
                if (r.frame != frame) Advance(r, true);
            }
        }

        static bool Ready(Coroutine r) =>
            r.body.Current is WaitForSeconds ? Clock + 1e-6 >= r.until : !(r.body.Current is WaitUntil u) || u.predicate();
    }
}
