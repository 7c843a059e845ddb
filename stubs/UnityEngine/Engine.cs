// Stand-in for Unity's player loop (Unity is not on this machine): Engine.Frame() runs one frame of the scene on
// simulated time; the host and tests drive it. Holds the scene's objects, coroutines, Invoke timers and Destroy queue.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<GameObject> pending = new List<GameObject>();
        internal static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static double time;
        /// <summary>
        /// Every frame advances simulated time by this fixed step. Unity's deltaTime follows the
        /// real time between frames.
        /// </summary>
        internal static float deltaTime = 1f / 30f;
        internal static int frameCount, building;
        const double Eps = 1e-6;
        // Awake/OnEnable wait while a scene builder runs (until it is done) and for objects made with new GameObject
        // outside a frame (until the next frame starts; a prefab registered before then never wakes), so fields set
        // after AddComponent are seen by Awake as in a loaded scene. Elsewhere they run at once, as in Unity.
        static bool inFrame;
        internal static bool Defer(GameObject go) => building > 0 || go.fresh;

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Frame(); }

        public static void Frame()
        {
            inFrame = true;
            Flush();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.startDone && mb.awoken && mb.isActiveAndEnabled) { mb.startDone = true; Message(mb, "Start"); }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.startDone && (Hooks(mb) & 1) != 0 && mb.isActiveAndEnabled) Message(mb, "Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.frame < frameCount && Ready(co)) Step(co);
            foreach (var t in invokes.ToArray())
                if (time + Eps >= t.at && invokes.Remove(t) && !t.owner.destroyed) Message(t.owner, t.method);
            LeanTween.Tick(deltaTime);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.startDone && (Hooks(mb) & 2) != 0 && mb.isActiveAndEnabled) Message(mb, "LateUpdate");
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.wait is WaitForEndOfFrame) Step(co);
            ProcessDestroys();
            SceneManager.LoadPending();
            coroutines.RemoveAll(c => c.done);
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            inFrame = false;
            Input.Clear();
            time += deltaTime;
            frameCount++;
        }

        // A restart: everything goes without messages; prefs are read again from their file; GAME_SEED (if set) seeds Random.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) Kill(go, false);
            objects.Clear(); behaviours.Clear(); pending.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear();
            SceneManager.Clear();
            LeanTween.Clear();
            Input.Clear();
            time = 0; frameCount = 0; building = 0; inFrame = false;
            PlayerPrefs.Load();
            Application.QuitRequested = false;
            if (int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out int seed)) Random.InitState(seed);
            SdkStandIns.Reset();
        }

        // Not in Unity's API: delivers OnApplicationPause(paused) to every active behaviour, as the OS does on going to background.
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.isActiveAndEnabled) Message(mb, "OnApplicationPause", paused);
        }

        internal static void Adopt(GameObject go, bool made)
        {
            if (made && !inFrame) { go.fresh = true; pending.Add(go); }
            foreach (GameObject g in go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject))
            {
                objects.Add(g);
                behaviours.AddRange(g.components.OfType<MonoBehaviour>());
            }
            if (go.activeInHierarchy) Activate(go);
        }

        static void Flush()
        {
            while (pending.Count > 0)
            {
                GameObject[] list = pending.ToArray();
                pending.Clear();
                foreach (GameObject go in list) go.fresh = false;
                foreach (GameObject go in list) if (go.activeInHierarchy) Activate(go);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (Defer(go)) { if (!pending.Contains(go)) pending.Add(go); return; }
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (mb.destroyed) continue;
                if (!mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
                if (mb.enabledSelf && !mb.onEnabled && go.activeInHierarchy) { mb.onEnabled = true; Message(mb, "OnEnable"); }
            }
            foreach (Transform c in go.transform.children.ToArray())
                if (c.gameObject.activeInHierarchy) Activate(c.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                StopCoroutines(mb, c => true);
                if (mb.onEnabled) { mb.onEnabled = false; Message(mb, "OnDisable"); }
            }
            foreach (Transform c in go.transform.children.ToArray()) Deactivate(c.gameObject);
        }

        internal static void Enable(MonoBehaviour mb, bool on)
        {
            if (on) Activate(mb.gameObject);
            else if (mb.onEnabled) { mb.onEnabled = false; Message(mb, "OnDisable"); }
        }

        static void ProcessDestroys()
        {
            for (var due = Due(); due.Length > 0; due = Due())
                foreach (Object o in due) DestroyNow(o);
        }
        static Object[] Due()
        {
            var due = destroyQueue.Where(d => d.at <= time + Eps).ToArray();
            destroyQueue.RemoveAll(d => d.at <= time + Eps);
            return due.Select(d => d.obj).ToArray();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                Kill(go, true);
                go.transform.parentT?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                // Unity also refuses to destroy a Transform, but it logs an error. Here the call
                // just does nothing.
                if (c is Transform) return;
                if (c is MonoBehaviour mb && mb.onEnabled) { mb.onEnabled = false; Message(mb, "OnDisable"); }
                KillComponent(c, true);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static void Kill(GameObject go, bool messages)
        {
            foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject, messages);
            foreach (Component c in go.components.ToArray()) KillComponent(c, messages);
            go.destroyed = true;
        }

        static void KillComponent(Component c, bool messages)
        {
            if (c is MonoBehaviour mb)
            {
                if (messages && mb.awoken) Message(mb, "OnDestroy");
                StopCoroutines(mb, co => true);
                invokes.RemoveAll(t => t.owner == mb);
            }
            c.destroyed = true;
        }

        // Scene load: every root not kept by DontDestroyOnLoad goes (with messages), then the builder runs.
        internal static void LoadScene(Action build)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null && !go.keep) DestroyNow(go);
            building++;
            try { build?.Invoke(); }
            catch (Exception e) { LogException(e); }
            finally { building--; }
            Flush();
        }

        internal static void Unregister(GameObject go)
        {
            var tree = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
            objects.RemoveAll(tree.Contains);
            pending.RemoveAll(tree.Contains);
            behaviours.RemoveAll(b => tree.Contains(b.gameObject));
        }

        // --- coroutines ---
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = name };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static bool Ready(Coroutine co) => co.wait switch
        {
            WaitForSeconds _ => time + Eps >= co.until,
            WaitForEndOfFrame _ => false,
            Coroutine c => c.done,
            WWW w => w.isDone,
            _ => true
        };

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            co.frame = frameCount;
            if (co.done) return;
            if (!more) { Finish(co); return; }
            co.wait = co.routine.Current;
            if (co.wait is WaitForSeconds w) co.until = time + w.seconds;
            else if (co.wait is IEnumerator e)
            {
                co.wait = null;
                Coroutine child = StartCoroutine(co.owner, e, null);
                if (child != null && !child.done) { co.wait = child; child.parent = co; }
            }
            else if (co.wait is Coroutine c && !c.done) c.parent = co;
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            Coroutine p = co.parent;
            if (p != null && !p.done && p.wait == co) Step(p);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == owner && !co.done && which(co)) co.done = true;
        }

        // --- messages by reflection (private ones too) ---
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var ms)) return ms;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m)));
            return methodCache[(type, name)] = list.ToArray();
        }

        // Bit 1: has Update, bit 2: has LateUpdate (looked up once per behaviour).
        static int Hooks(MonoBehaviour mb) => mb.hooks >= 0 ? mb.hooks
            : mb.hooks = (Methods(mb.GetType(), "Update").Length > 0 ? 1 : 0) | (Methods(mb.GetType(), "LateUpdate").Length > 0 ? 2 : 0);

        // Calls the method; a value is given to a one-parameter method that takes it, else a parameterless one is called.
        internal static object Call(MonoBehaviour mb, string name, object value, out bool found)
        {
            MethodInfo[] ms = Methods(mb.GetType(), name);
            found = false;
            if (ms.Length == 0) return null;
            MethodInfo m = value == null
                ? ms.FirstOrDefault(x => x.GetParameters().Length == 0) ?? ms.FirstOrDefault()
                : ms.FirstOrDefault(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                  ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0);
            found = m != null;
            if (m == null) return null;
            object[] args = null;
            if (m.GetParameters().Length == 1)
            {
                Type p = m.GetParameters()[0].ParameterType;
                args = new[] { value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
            }
            try { return m.Invoke(mb, args); }
            catch (Exception e) { LogException(e); return null; }
        }

        // A message: a method returning IEnumerator runs as a coroutine, as Unity does for Start and SendMessage.
        internal static bool Message(MonoBehaviour mb, string name, object value = null)
        {
            if (Call(mb, name, value, out bool found) is IEnumerator e && mb.gameObject.activeInHierarchy) StartCoroutine(mb, e, name);
            return found;
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.Out.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message);
            // Prints to the console only the exception's type, its message and at most three stack
            // lines, with reflection frames left out. Unity's Debug.LogException writes the whole
            // exception to its log.
            foreach (string line in (e.StackTrace ?? "").Split('\n').Where(l => l.Trim().Length > 0 && !l.Contains(" System.Reflection.") && !l.Contains("InvokeStub_")).Take(3)) Console.Out.WriteLine(line.TrimEnd());
        }
    }
}
