// Stands in for the Unity engine's player loop: not a Unity API, but the control surface the host
// (the start, the tests) drives the engine stand-in with. Frames are a fixed 1/60 s of simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<MonoBehaviour> toWake = new List<MonoBehaviour>();
        private static readonly List<CoroutineState> coroutines = new List<CoroutineState>();
        private static int building;
        private static bool inFrame;
        private static string pendingScene;
        private static bool pendingAdditive;

        internal static string loadedLevel = "";
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly List<TouchScreenKeyboard> keyboards = new List<TouchScreenKeyboard>();

        /// <summary>False answers NotReachable (setting UNITY_OFFLINE=1).</summary>
        public static bool InternetReachable = Environment.GetEnvironmentVariable("UNITY_OFFLINE") != "1";

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Destroys every object and starts the clock again; registered scenes stay.</summary>
        public static void Reset()
        {
            foreach (GameObject go in new List<GameObject>(objects)) {
                if (go.transform.parent == null) {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            behaviours.Clear();
            kept.Clear();
            toDestroy.Clear();
            toWake.Clear();
            coroutines.Clear();
            touches.Clear();
            axes.Clear();
            keyboards.Clear();
            building = 0;
            inFrame = false;
            pendingScene = null;
            loadedLevel = "";
            Time.Reset();
            PlayerPrefs.Reload();
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            return new List<GameObject>(objects);
        }

        public static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) {
                path = t.name + "/" + path;
            }
            return path;
        }

        public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            int i = touches.FindIndex(t => t.fingerId == fingerId);
            Touch touch = new Touch();
            touch.fingerId = fingerId;
            touch.position = position;
            touch.phase = phase;
            if (i >= 0) {
                touches[i] = touch;
            } else {
                touches.Add(touch);
            }
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        /// <summary>The player types into the open on-screen keyboard, which shows the text a frame, and closes it.</summary>
        public static void TypeText(string text)
        {
            TouchScreenKeyboard keyboard = keyboards.FindLast(k => k.active);
            if (keyboard == null) {
                Console.WriteLine("? no keyboard is open");
                return;
            }
            keyboard.text = text;
            Frame();
            keyboard.Close();
        }

        public static void SetSystemInfo(int processorCount, int memoryMB)
        {
            SystemInfo.processorCountValue = processorCount;
            SystemInfo.memoryValue = memoryMB;
        }

        /// <summary>The phone leaves (true) or comes back to (false) the game.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in new List<MonoBehaviour>(behaviours)) {
                if (b && b.awoken && b.gameObject.activeInHierarchy) {
                    Send(b, "OnApplicationPause", paused);
                }
            }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in new List<MonoBehaviour>(behaviours)) {
                if (b && b.awoken) {
                    Send(b, "OnApplicationQuit");
                }
            }
        }

        /// <summary>Objects created inside get Awake and OnEnable when the action ends, as in a scene load.</summary>
        public static void Build(Action build)
        {
            building++;
            try {
                build();
            } finally {
                building--;
            }
            if (building == 0) {
                List<MonoBehaviour> wake = new List<MonoBehaviour>(toWake);
                toWake.Clear();
                foreach (MonoBehaviour b in wake) {
                    Wake(b);
                }
            }
        }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.Advance(FrameTime);
            inFrame = true;
            try {
                foreach (MonoBehaviour b in new List<MonoBehaviour>(behaviours)) {
                    if (Live(b) && !b.started) {
                        b.started = true;
                        Send(b, "Start");
                    }
                }
                foreach (MonoBehaviour b in new List<MonoBehaviour>(behaviours)) {
                    if (Live(b) && b.started) {
                        Send(b, "Update");
                    }
                }
                StepCoroutines(false);
                foreach (MonoBehaviour b in new List<MonoBehaviour>(behaviours)) {
                    if (Live(b) && b.started) {
                        Send(b, "LateUpdate");
                    }
                }
                StepCoroutines(true);
            } finally {
                inFrame = false;
            }
            foreach (Object o in new List<Object>(toDestroy)) {
                DestroyNow(o);
            }
            toDestroy.Clear();
            for (int i = touches.Count - 1; i >= 0; i--) {
                Touch t = touches[i];
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
                    touches.RemoveAt(i);
                } else {
                    t.phase = TouchPhase.Stationary;
                    touches[i] = t;
                }
            }
            if (pendingScene != null) {
                LoadPending();
            }
        }

        private static bool Live(MonoBehaviour b)
        {
            return b && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        // ---- scenes

        internal static void LoadLevel(string name, bool additive)
        {
            pendingScene = name;
            pendingAdditive = additive;
            if (!inFrame) {
                LoadPending();
            }
        }

        private static void LoadPending()
        {
            string name = pendingScene;
            bool additive = pendingAdditive;
            pendingScene = null;
            Action build;
            if (!scenes.TryGetValue(name, out build)) {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (!additive) {
                foreach (GameObject go in new List<GameObject>(objects)) {
                    if (go.transform.parent == null && !kept.Contains(go)) {
                        DestroyNow(go);
                    }
                }
                coroutines.RemoveAll(c => !c.owner);
                loadedLevel = name;
            }
            Build(build);
        }

        internal static void Keep(Object obj)
        {
            Component c = obj as Component;
            GameObject go = c != null ? c.gameObject : obj as GameObject;
            if (go != null) {
                // This stub keeps the whole root hierarchy of any object it is given, child or
                // not; Unity honours DontDestroyOnLoad only for root objects and components on
                // them, and warns for a child.
                kept.Add(go.transform.root.gameObject);
            }
        }

        // ---- objects

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) {
                return;
            }
            behaviours.Add(b);
            if (building > 0) {
                toWake.Add(b);
            } else {
                Wake(b);
            }
        }

        private static void Wake(MonoBehaviour b)
        {
            if (!b || b.awoken || !b.gameObject.activeInHierarchy) {
                return;
            }
            b.awoken = true;
            Send(b, "Awake");
            if (b && b.enabled && b.gameObject.activeInHierarchy) {
                Send(b, "OnEnable");
            }
        }

        internal static void ActivationChanged(List<GameObject> tree, List<bool> before)
        {
            for (int i = 0; i < tree.Count; i++) {
                bool now = tree[i].activeInHierarchy;
                if (now == before[i]) {
                    continue;
                }
                foreach (Component c in tree[i].components.ToArray()) {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null || !b) {
                        continue;
                    }
                    if (now) {
                        if (!b.awoken) {
                            if (building == 0) {
                                Wake(b);
                            }
                        } else if (b.enabled) {
                            Send(b, "OnEnable");
                        }
                    } else if (b.awoken) {
                        coroutines.RemoveAll(co => co.owner == b);
                        if (b.enabled) {
                            Send(b, "OnDisable");
                        }
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if (b == null || !b.awoken || !b.gameObject.activeInHierarchy) {
                return;
            }
            Send(b, b.enabled ? "OnEnable" : "OnDisable");
        }

        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null)) {
                return;
            }
            if (inFrame) {
                toDestroy.Add(obj);
            } else {
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) {
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null) {
                Component c = obj as Component;
                if (c != null) {
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                } else {
                    obj.destroyed = true;
                }
                return;
            }
            List<GameObject> tree = go.Tree();
            foreach (GameObject g in tree) {
                foreach (Component c in g.components.ToArray()) {
                    DestroyComponent(c);
                }
            }
            foreach (GameObject g in tree) {
                g.destroyed = true;
                objects.Remove(g);
                kept.Remove(g);
            }
            go.transform.Detach();
        }

        private static void DestroyComponent(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b.awoken && !b.destroyed) {
                if (b.enabled && b.gameObject.activeInHierarchy) {
                    Send(b, "OnDisable");
                }
                Send(b, "OnDestroy");
            }
            c.destroyed = true;
            if (b != null) {
                behaviours.Remove(b);
                coroutines.RemoveAll(co => co.owner == b);
            }
        }

        // ---- messages

        private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + ":" + name + ":" + parameters;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (m.Name == name && m.GetParameters().Length == parameters) {
                        found = m;
                        break;
                    }
                }
                if (found != null) {
                    break;
                }
            }
            methodCache[key] = found;
            return found;
        }

        private static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), message, args.Length);
            if (m == null) {
                return;
            }
            try {
                object result = m.Invoke(b, args);
                IEnumerator routine = result as IEnumerator;
                if (routine != null) {
                    StartCoroutine(b, routine, message);
                }
            } catch (TargetInvocationException e) {
                Report(e.InnerException);
            }
        }

        /// <summary>Exceptions the game's code threw; the engine logs them and goes on, as Unity does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        private static void Report(Exception e)
        {
            Exceptions.Add(e);
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- coroutines

        private class CoroutineState
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public string methodName;
            public Coroutine handle;
            public object waitingFor;
            public float resumeAt;
            public int steppedFrame;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            CoroutineState state = new CoroutineState();
            state.owner = owner;
            state.routine = routine;
            state.methodName = methodName;
            state.handle = new Coroutine();
            coroutines.Add(state);
            Step(state);
            return state.handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (CoroutineState c in coroutines.FindAll(c => c.owner == owner && (methodName == null || c.methodName == methodName))) {
                c.handle.done = true;
                coroutines.Remove(c);
            }
        }

        private static void Step(CoroutineState state)
        {
            state.steppedFrame = Time.frameCount;
            bool more;
            try {
                more = state.routine.MoveNext();
            } catch (Exception e) {
                Report(e);
                more = false;
            }
            if (!more) {
                state.handle.done = true;
                coroutines.Remove(state);
                return;
            }
            object wait = state.routine.Current;
            state.waitingFor = wait;
            WaitForSeconds seconds = wait as WaitForSeconds;
            if (seconds != null) {
                state.resumeAt = Time.time + seconds.seconds;
            }
            IEnumerator nested = wait as IEnumerator;
            if (nested != null) {
                state.waitingFor = StartCoroutine(state.owner, nested, null);
            }
        }

        private static bool Ready(CoroutineState state, bool endOfFrame)
        {
            object wait = state.waitingFor;
            if (wait is WaitForEndOfFrame) {
                return endOfFrame;
            }
            if (endOfFrame) {
                return false;
            }
            if (wait is WaitForSeconds) {
                return Time.time >= state.resumeAt;
            }
            Coroutine other = wait as Coroutine;
            if (other != null) {
                return other.done;
            }
            WWW www = wait as WWW;
            if (www != null) {
                // This stub blocks here until the download ends and resumes the coroutine in the
                // same frame; Unity does not block, and the coroutine waits across frames until
                // the request is done.
                www.WaitUntilDone();
                return true;
            }
            return state.steppedFrame < Time.frameCount;
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (CoroutineState state in coroutines.ToArray()) {
                if (!coroutines.Contains(state)) {
                    continue;
                }
                if (!state.owner || !state.owner.gameObject.activeInHierarchy) {
                    coroutines.Remove(state);
                    continue;
                }
                if (Ready(state, endOfFrame)) {
                    Step(state);
                }
            }
        }
    }
}
