// Stand-in for the Unity engine's player loop: the messages (Awake, OnEnable, Start, Update, FixedUpdate,
// OnDisable, OnDestroy) as the engine sends them, coroutines on a simulated clock, deferred Destroy,
// Instantiate, and scene loads (the start program builds each scene through SceneBuilder).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Builds the named scene's objects; set by the start program.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>Exceptions thrown by the game's messages, coroutines and calls, as the engine logs them.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static string activeScene { get; private set; } = "";
        internal static bool buildingAssets;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Behaviour> toStart = new List<Behaviour>();
        /// <summary>The awoken behaviours that have an Update or FixedUpdate, so a frame need not walk every object.</summary>
        static readonly List<Behaviour> updaters = new List<Behaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static string pendingScene;
        static AsyncOperation pendingOp;

        /// <summary>Forgets every object, routine and pending load: a fresh engine.</summary>
        public static void Reset()
        {
            roots.Clear(); toStart.Clear(); updaters.Clear(); routines.Clear(); toDestroy.Clear(); Exceptions.Clear();
            // Unity keeps PlayerPrefs between runs; here every reset wipes them, so each run
            // starts with none.
            PlayerPrefs.Clear();
            // Unity seeds Random differently at each start; here every reset seeds it with 0, so
            // runs repeat the same random values.
            Random.InitState(0);
            time = 0; deltaTime = 0; frameCount = 0; activeScene = ""; pendingScene = null; pendingOp = null; building = false;
        }

        /// <summary>Objects made inside build() are assets (prefabs): outside any scene, their scripts never run.</summary>
        public static GameObject Asset(Func<GameObject> build)
        {
            bool was = buildingAssets;
            buildingAssets = true;
            try { return build(); } finally { buildingAssets = was; }
        }

        internal static void AddRoot(GameObject go) { if (!go.isAsset && !roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
        public static IEnumerable<GameObject> Roots() { return roots.Where(r => !r.destroyed).ToList(); }
        internal static IEnumerable<GameObject> SceneObjects()
        {
            return Roots().SelectMany(r => r.transform.SelfAndDescendants()).Select(t => t.gameObject);
        }

        // ---- messages ----
        static MethodInfo Message(Type type, string name)
        {
            if (!messages.TryGetValue((type, name), out var m))
            {
                for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, name)] = m;
            }
            return m;
        }

        static void Send(Component c, string name)
        {
            var m = Message(c.GetType(), name);
            if (m == null) return;
            Guard(() =>
            {
                var r = m.Invoke(c, null);
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            });
        }

        /// <summary>Runs a piece of the game as the engine does: an exception is logged and the run goes on.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
                Exceptions.Add(e);
                Debug.LogException(e);
            }
        }

        static void Wake(Component c)
        {
            if (c is not Behaviour b) return;
            if (!b.awoken)
            {
                b.awoken = true;
                if (Message(b.GetType(), "Update") != null || Message(b.GetType(), "FixedUpdate") != null) updaters.Add(b);
                Send(b, "Awake");
            }
            if (b.enabled && !b.enableSent && b.gameObject.activeInHierarchy)
            {
                b.enableSent = true;
                if (!b.started && !toStart.Contains(b)) toStart.Add(b);
                Send(b, "OnEnable");
            }
        }

        internal static void Added(Component c)
        {
            if (!building && c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void Activate(GameObject go)
        {
            if (building) return;
            foreach (var t in go.transform.SelfAndDescendants())
                if (t.gameObject.activeInHierarchy)
                    foreach (var c in t.gameObject.components.ToList()) Wake(c);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var t in go.transform.SelfAndDescendants())
                foreach (var c in t.gameObject.components.OfType<Behaviour>().ToList())
                {
                    routines.RemoveAll(r => r.owner == c);
                    Disable(c);
                }
        }

        internal static void Enable(Behaviour b) { if (!building) Wake(b); }
        internal static void Disable(Behaviour b)
        {
            if (!b.enableSent) return;
            b.enableSent = false;
            Send(b, "OnDisable");
        }

        // ---- destroy and instantiate ----
        internal static void Destroy(Object obj)
        {
            if (obj != null && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component c && obj is not Transform)
            {
                if (c is Behaviour b) { routines.RemoveAll(r => r.owner == b); Disable(b); Send(b, "OnDestroy"); }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            var go = obj as GameObject ?? ((Transform)obj).gameObject;
            if (go.activeInHierarchy) Deactivate(go);
            foreach (var t in go.transform.SelfAndDescendants().ToList())
                foreach (var comp in t.gameObject.components.ToList())
                {
                    if (comp is Behaviour b) { routines.RemoveAll(r => r.owner == b); Send(b, "OnDestroy"); }
                    comp.destroyed = true;
                    t.gameObject.destroyed = true;
                }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
        }

        internal static Object Clone(Object original, Transform parent)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, map);
            foreach (var c in map.Values.OfType<Component>().Where(c => c is not Transform)) Remap(c, map);
            copy.transform.localPosition = source.transform.localPosition;
            bool wasBuilding = building;
            building = true;
            copy.transform.SetParent(parent, false);
            building = wasBuilding;
            if (!building && copy.activeInHierarchy) Activate(copy);
            return map[original];
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name + (map.Count == 0 ? "(Clone)" : ""), true);
            copy.isAsset = false;
            if (!source.activeSelf) copy.SetActive(false);
            copy.layer = source.layer;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Where(c => c is not Transform))
            {
                // MemberwiseClone copies every field, private and unserialized ones included, and
                // Remap then rewires references and copies collections. Unity's Instantiate copies
                // only serialized fields.
                var cc = (Component)memberwiseClone.Invoke(c, null);
                cc.NewId();
                cc.Attach(copy);
                if (cc is Behaviour b) { b.awoken = false; b.started = false; b.enableSent = false; }
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.SetParentQuiet(copy.transform);
            }
            return copy;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(c);
                    if (v is Object o) { if (map.TryGetValue(o, out var n)) f.SetValue(c, n); }
                    else if (v is Array a)
                    {
                        var na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++)
                            if (na.GetValue(i) is Object e && map.TryGetValue(e, out var ne)) na.SetValue(ne, i);
                        f.SetValue(c, na);
                    }
                    else if (v is IList l && v.GetType().IsGenericType)
                    {
                        var nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var e in l) nl.Add(e is Object eo && map.TryGetValue(eo, out var ne) ? ne : e);
                        f.SetValue(c, nl);
                    }
                    else if (v is Events.UnityEventBase ev) f.SetValue(c, ev.Copy());
                    else if (v is IDictionary d && v.GetType().IsGenericType) f.SetValue(c, Activator.CreateInstance(v.GetType(), d));
                }
        }

        // ---- coroutines ----
        internal sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public Func<bool> ready;
            public bool endOfFrame;
            public bool done;
            public Coroutine handle;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, body = body };
            r.handle = new Coroutine(r);
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        static void Step(Routine r)
        {
            bool more = false;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Exceptions.Add(e); Debug.LogException(e); }
            if (!more) { r.done = true; routines.Remove(r); return; }
            object y = r.body.Current;
            r.endOfFrame = false;
            int frame = frameCount;
            switch (y)
            {
                case WaitForSeconds w: float at = time + w.seconds; r.ready = () => time >= at - 1e-4f; break;
                case WaitForEndOfFrame _: r.endOfFrame = true; r.ready = () => true; break;
                case Coroutine c: r.ready = () => c.routine == null || c.routine.done; break;
                case AsyncOperation op: r.ready = () => op.isDone; break;
                case IEnumerator nested: var sub = StartCoroutine(r.owner, nested); r.ready = () => sub == null || sub.routine.done; break;
                default: r.ready = () => frameCount > frame; break;
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine c)
        {
            if (c?.routine != null && c.routine.owner == owner) { c.routine.done = true; routines.Remove(c.routine); }
        }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            foreach (var r in routines.Where(r => r.owner == owner && r.body == body).ToList()) { r.done = true; routines.Remove(r); }
        }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var r in routines.Where(r => r.owner == owner).ToList()) { r.done = true; routines.Remove(r); }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var r in routines.ToList())
                if (!r.done && r.endOfFrame == endOfFrame && r.ready()) Step(r);
        }

        // ---- frames and scenes ----
        internal static void RequestScene(string name, AsyncOperation op)
        {
            pendingScene = name;
            pendingOp = op;
        }

        /// <summary>Runs one frame of dt simulated seconds.</summary>
        public static void Frame(float dt)
        {
            frameCount++;
            deltaTime = dt;
            time += dt;
            foreach (var b in toStart.ToList())
            {
                toStart.Remove(b);
                if (!b.destroyed && b.isActiveAndEnabled && !b.started) { b.started = true; Send(b, "Start"); }
            }
            updaters.RemoveAll(b => b.destroyed);
            var live = updaters.Where(b => b.started && b.isActiveAndEnabled).ToList();
            // FixedUpdate runs exactly once per frame here, just before Update. In Unity it
            // follows a fixed timestep, so it may run zero or several times in a frame.
            foreach (var b in live) if (!b.destroyed && b.isActiveAndEnabled) Send(b, "FixedUpdate");
            foreach (var b in live) if (!b.destroyed && b.isActiveAndEnabled) Send(b, "Update");
            Resume(false);
            Resume(true);
            foreach (var o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            if (pendingScene != null)
            {
                if (pendingOp == null || pendingOp.allowSceneActivation) LoadNow();
                else pendingOp.progress = 0.9f;
            }
        }

        /// <summary>Runs frames until seconds of simulated time have passed.</summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            float end = time + seconds;
            while (time < end - 1e-4f) Frame(Math.Min(dt, end - time));
        }

        /// <summary>Loads a scene at once, as the first scene of a run is loaded.</summary>
        public static void LoadNow(string name)
        {
            pendingScene = name;
            pendingOp = null;
            LoadNow();
        }

        static void LoadNow()
        {
            string name = pendingScene;
            var op = pendingOp;
            pendingScene = null;
            pendingOp = null;
            foreach (var r in Roots()) DestroyNow(r);
            roots.Clear();
            activeScene = name;
            building = true;
            try { SceneBuilder?.Invoke(name); }
            finally { building = false; }
            foreach (var r in Roots()) if (r.activeInHierarchy) Activate(r);
            if (op != null) { op.progress = 1f; op.isDone = true; }
        }
    }

    /// <summary>
    /// Unlike Unity's Coroutine, this one does not derive from YieldInstruction.
    /// </summary>
    public sealed class Coroutine
    {
        internal EngineLoop.Routine routine;
        internal Coroutine(EngineLoop.Routine r) { routine = r; }
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        /// <summary>
        /// Only deltaTime is offered here; Unity's Time also gives time, frameCount and other
        /// values.
        /// </summary>
        public static float deltaTime { get { return EngineLoop.deltaTime; } }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
