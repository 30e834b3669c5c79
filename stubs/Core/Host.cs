// Stand-in for Unity: the host side that the engine would be. It keeps the scene, runs the frame
// loop (50 steps a second: FixedUpdate, physics, coroutines, Update, animators, LateUpdate, end of
// frame, then the deferred destroys), sends the messages by name and runs the coroutines. The
// example and the tests drive it; the game's scripts never call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal interface ITicker { void Tick(float dt); }

    public static partial class Host
    {
        /// <summary>
        /// Every Step is one frame of exactly this length, with one FixedUpdate and one physics
        /// step. Unity's frame time varies, and it runs as many fixed steps per frame as time owes,
        /// which may be zero or several.
        /// </summary>
        public const float StepSeconds = 0.02f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Component> tickers = new List<Component>();
        static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static string pendingScene;
        static int nextOrder, phase, updatePhase;
        static bool loading;

        /// <summary>Every exception a script threw, as Unity would log it.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static string ActiveScene = "main";

        /// <summary>Ends every object and clears the engine's state, for a new start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); tickers.Clear(); pendingStarts.Clear(); coroutines.Clear();
            pendingDestroy.Clear(); Errors.Clear();
            pendingScene = null; ActiveScene = "main";
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            Shader.known.Clear();
            PlayerPrefs.Reload();
        }

        /// <summary>A prefab template: kept out of the scene, its scripts never run.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.isPrefab = true;
            return go;
        }

        /// <summary>Builds a scene as a scene file would load: Awake runs once every object is made.</summary>
        public static void BuildScene(Action build)
        {
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.awoken && Runnable(mb)) Wake(mb);
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        internal static void Register(GameObject go) { go.order = nextOrder++; objects.Add(go); }
        internal static void RegisterComponent(Component c)
        {
            c.order = nextOrder++;
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c is ITicker) tickers.Add(c);
        }
        internal static void ComponentAdded(Component c)
        {
            RegisterComponent(c);
            if (!loading && c is MonoBehaviour mb && Runnable(mb)) Wake(mb);
        }

        internal static bool Runnable(Component c) { return !c.destroyed && c.gameObject.InScene && c.gameObject.activeInHierarchy; }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in objects.ToArray()) if (go.InScene) yield return go;
        }

        /// <summary>A scene object by name, active or not (the active one first).</summary>
        public static GameObject Find(string name)
        {
            GameObject found = GameObject.Find(name);
            if (found != null) return found;
            foreach (GameObject go in SceneObjects()) if (go.name == name) return go;
            return null;
        }

        internal static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) { yield return g; continue; }
                foreach (Component c in go.components.ToArray()) if (c is T t && !c.destroyed) yield return t;
            }
        }

        internal static void Activate(GameObject go)
        {
            if (loading || !go.InScene || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>())
                if (!mb.awoken) Wake(mb);
        }

        /// <summary>
        /// Only Awake is sent here before Start is queued, and no OnEnable follows. Unity calls
        /// OnEnable right after Awake on an enabled script.
        /// </summary>
        static void Wake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Invoke(mb, "Awake");
            if (!mb.startQueued) { mb.startQueued = true; pendingStarts.Add(mb); }
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!Runnable(c.owner)) c.stopped = true;
        }

        static void RunStarts()
        {
            bool progress = true;
            while (progress)
            {
                progress = false;
                pendingStarts.Sort((a, b) => a.order.CompareTo(b.order));
                foreach (MonoBehaviour mb in pendingStarts.ToArray())
                {
                    if (mb.destroyed) { pendingStarts.Remove(mb); continue; }
                    if (mb.started || !mb.enabled || !Runnable(mb)) continue;
                    mb.started = true;
                    pendingStarts.Remove(mb);
                    Invoke(mb, "Start");
                    progress = true;
                }
            }
        }

        /// <summary>One frame of the game.</summary>
        public static void Step()
        {
            Time.BeginFrame(StepSeconds);
            RunStarts();
            phase++;
            CallAll("FixedUpdate");
            Physics2D.Step();
            phase++;
            Resume(Coroutine.Fixed);
            RunStarts();
            updatePhase = ++phase;
            CallAll("Update");
            phase++;
            Resume(Coroutine.Update);
            foreach (Component t in tickers.ToArray())
                if (Runnable(t) && (!(t is Behaviour b) || b.enabled)) ((ITicker)t).Tick(Time.deltaTime);
            phase++;
            CallAll("LateUpdate");
            phase++;
            Resume(Coroutine.EndOfFrame);
            ProcessDestroys();
            if (pendingScene != null) LoadPendingScene();
            Input.EndFrame();
            phase++;
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / StepSeconds);
            for (int i = 0; i < frames; i++) Step();
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.enabled && Runnable(mb)) Invoke(mb, message);
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
            return methods[key] = found;
        }

        /// <summary>Calls a message by name on one script, public or private, as Unity does.</summary>
        internal static bool Invoke(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
            if (m == null) return false;
            try
            {
                if (m.Invoke(mb, args) is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        /// <summary>Sends a message to every script on the object.</summary>
        internal static void SendMessage(GameObject go, string message, params object[] args)
        {
            // A message that no script on the object defines is dropped silently. Unity's default
            // SendMessage logs an error that the message has no receiver.
            if (go == null || !go.InScene || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Invoke(mb, message, args);
        }

        internal static void LogException(Exception e)
        {
            string text = e.GetType().Name + ": " + e.Message;
            string trace = e.StackTrace?.Split('\n')[0].Trim();
            Errors.Add(text);
            Console.WriteLine(text + (trace == null ? "" : " " + trace));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = MethodName(routine) };
            if (!Runnable(owner))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static string MethodName(IEnumerator routine)
        {
            string n = routine.GetType().Name;
            int a = n.IndexOf('<'), b = n.IndexOf('>');
            return a >= 0 && b > a ? n.Substring(a + 1, b - a - 1) : n;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == owner && (methodName == null || c.methodName == methodName)) c.stopped = true;
        }

        static void Advance(Coroutine c)
        {
            while (true)
            {
                c.lastPhase = phase;
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { LogException(e); more = false; }
                if (c.stopped || !more)
                {
                    c.done = true;
                    coroutines.Remove(c);
                    Coroutine waiter = c.waiter;
                    c.waiter = null;
                    if (!c.stopped && waiter != null && !waiter.stopped) Advance(waiter);
                    return;
                }
                object y = c.routine.Current;
                c.custom = null;
                switch (y)
                {
                    case WaitForSeconds ws: c.kind = Coroutine.Seconds; c.resumeAt = Time.timeAsDouble + ws.seconds; return;
                    case WaitForFixedUpdate _: c.kind = Coroutine.Fixed; return;
                    case WaitForEndOfFrame _: c.kind = Coroutine.EndOfFrame; return;
                    case CustomYieldInstruction cy: c.kind = Coroutine.Update; c.custom = cy; return;
                    case IEnumerator inner: y = StartCoroutine(c.owner, inner); break;
                }
                if (y is Coroutine child)
                {
                    if (child.done) continue;
                    child.waiter = c;
                    c.kind = Coroutine.Child;
                    return;
                }
                c.kind = Coroutine.Update;
                return;
            }
        }

        static void Resume(int kind)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.stopped || c.owner.destroyed) { c.done = true; coroutines.Remove(c); continue; }
                if (c.lastPhase >= (kind == Coroutine.Update ? updatePhase : phase)) continue;
                bool ready = false;
                if (kind == Coroutine.Update)
                {
                    if (c.kind == Coroutine.Seconds) ready = Time.timeAsDouble >= c.resumeAt - 1e-6;
                    else if (c.kind == Coroutine.Update) ready = c.custom == null || !c.custom.keepWaiting;
                }
                else ready = c.kind == kind;
                if (ready) Advance(c);
            }
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (ReferenceEquals(obj, null)) return;
            pendingDestroy.Add(obj);
        }

        static void ProcessDestroys()
        {
            var due = new List<Object>(pendingDestroy);
            pendingDestroy.Clear();
            var gone = new HashSet<Collider2D>();
            foreach (Object obj in due)
            {
                if (obj is GameObject go) gone.UnionWith(go.GetComponentsInChildren<Collider2D>(true));
                else if (obj is Collider2D c) gone.Add(c);
            }
            if (gone.Count > 0) Physics2D.EndContacts(gone);
            foreach (Object obj in due) DestroyNow(obj);
            if (due.Count > 0)
            {
                objects.RemoveAll(o => o.destroyed);
                behaviours.RemoveAll(b => b.destroyed);
                tickers.RemoveAll(t => t.destroyed);
            }
        }

        /// <summary>
        /// No OnDisable or OnDestroy message reaches the destroyed scripts. Unity sends both when
        /// it destroys a GameObject or a script.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.transform.parentRef?.children.Remove(go.transform);
                go.transform.parentRef = null;
                MarkDestroyed(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner.destroyed) { co.stopped = true; co.done = true; coroutines.Remove(co); }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            Physics2D.Reset();
            foreach (GameObject go in SceneObjects())
                if (go.transform.parentRef == null && !go.keepOnLoad) DestroyNow(go);
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            tickers.RemoveAll(t => t.destroyed);
            // No other scene is built here: the game has left for it.
            ActiveScene = name;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal const int Update = 0, Seconds = 1, Fixed = 2, EndOfFrame = 3, Child = 4;
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done, stopped;
        internal int kind, lastPhase;
        internal double resumeAt;
        internal CustomYieldInstruction custom;
        internal Coroutine waiter;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }
}
