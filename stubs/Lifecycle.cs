// Stand-in for UnityEngine's player loop: Behaviour, MonoBehaviour (Invoke, coroutines), ScriptableObject, Time, Debug,
// and the driver API (class Engine) the host and the tests use to build scenes and run frames on a simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled
        {
            get => enabledField;
            set { if (enabledField == value) return; enabledField = value; Engine.EnabledChanged(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null));
        }
    }

    /// <summary>
    /// CreateInstance here only runs the constructor: no Awake or OnEnable is called. Unity calls
    /// both on a ScriptableObject it creates.
    /// </summary>
    public class ScriptableObject : Object
    {
        // Of a MonoBehaviour type this gives a detached component: no gameObject, not in the scene, no lifecycle.
        public static Object CreateInstance(Type type) => (Object)Activator.CreateInstance(type, true);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal long resumeFrame;
        internal double resumeTime;
        internal object waitFor; // a Coroutine or AsyncOperation being waited on
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is always Engine.FrameTime (0.05 unless changed), the same every frame. In
        /// Unity it is the measured duration of the last frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);

        // One line: the exception type and message, and the top frame, as Unity's console shows it.
        public static void LogException(Exception e)
        {
            var f = new StackTrace(e, true).GetFrames()?.FirstOrDefault();
            var m = f?.GetMethod();
            string at = m == null ? "" : $" (at {m.DeclaringType?.FullName}.{m.Name} ()"
                + (f.GetFileName() != null ? $" in {Path.GetFileName(f.GetFileName())}:{f.GetFileLineNumber()}" : "") + ")";
            Console.Error.WriteLine($"{e.GetType().Name}: {e.Message}{at}");
        }
    }

    public static class Engine
    {
        // ---- driver API ----
        public static float FrameTime = 0.05f;            // simulated seconds per frame
        public static bool QuitRequested;                  // set by Application.Quit

        // Drops every object, prefab asset, registered scene builder and prefab, pending invokes/coroutines, pressed keys; time back to 0.
        public static void Reset()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear(); ticking.Clear(); byName.Clear(); byTag.Clear();
            pendingAwake.Clear(); pendingDestroy.Clear(); timedDestroy.Clear();
            invokes.Clear(); coroutines.Clear(); keysNext.Clear(); keysNow.Clear();
            Input.touches = new Touch[0];
            building = 0; now = 0; frame = 0; QuitRequested = false; pendingLoad = null;
            Resources.registry.Clear();
            SceneManager.ResetAll();
        }

        // One frame: time, Starts, Update, FixedUpdate, LateUpdate, due Invokes, coroutines, async scene loads, end-of-frame Destroys.
        public static void Frame()
        {
            frame++;
            now += FrameTime;
            keysNow = keysNext; keysNext = new HashSet<KeyCode>();
            deferDepth++;
            try { FrameBody(); }
            finally { deferDepth--; }
            keysNow.Clear();
            Compact();
            RunPendingLoad();
        }

        static void FrameBody()
        {
            var snap = ticking.ToArray();
            foreach (var c in snap)
                if (!c.started && Runs(c)) { c.started = true; Call(c, c.msgs.Start); }
            foreach (var c in snap) { var m = c.msgs.Update; if (m != null && c.started && Runs(c)) Call(c, m); }
            // FixedUpdate runs exactly once per frame, after Update. Unity runs it on its own
            // fixed timestep, before Update, zero or more times per frame.
            foreach (var c in snap) { var m = c.msgs.FixedUpdate; if (m != null && c.started && Runs(c)) Call(c, m); }
            foreach (var c in snap) { var m = c.msgs.LateUpdate; if (m != null && c.started && Runs(c)) Call(c, m); }

            RunInvokes();
            // Coroutines resume after LateUpdate and after the due Invokes. Unity resumes
            // coroutines that yielded null or a WaitForSeconds after Update and before LateUpdate.
            RunCoroutines();
            SceneManager.StepAsyncLoads();

            var due = pendingDestroy.ToList(); pendingDestroy.Clear();
            foreach (var t in timedDestroy.Where(t => t.at <= now + 1e-6).ToList()) { timedDestroy.Remove(t); due.Add(t.obj); }
            foreach (var o in due) DestroyNow(o);
        }

        // A LoadScene asked for during a frame or a tap happens when that frame or tap is over, as Unity loads it on the next frame.
        internal static int deferDepth;
        internal static int? pendingLoad;
        static void RunPendingLoad()
        {
            if (deferDepth > 0 || pendingLoad == null) return;
            int i = pendingLoad.Value; pendingLoad = null;
            SceneManager.LoadScene(i);
        }

        // Frame() until that much simulated time has passed (stops early if QuitRequested).
        public static void Run(float seconds)
        {
            double end = now + seconds - 1e-6;
            while (now < end && !QuitRequested) Frame();
        }

        // Runs build with Awake/OnEnable deferred, then calls them on the new active scene components, as after a scene load.
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally
            {
                building--;
                if (building == 0)
                    while (pendingAwake.Count > 0)
                    {
                        var list = pendingAwake.ToArray(); pendingAwake.Clear();
                        foreach (var c in list)
                            if (!c.destroyed && c.go != null && !c.go.IsAsset && c.go.activeInHierarchy) Awaken(c);
                    }
            }
        }

        // A prefab asset: outside the scene, no lifecycle, not found by scene queries; Instantiate makes a scene object of it.
        public static GameObject Asset(string name)
        {
            return new GameObject(name) { assetRoot = true, ownScene = null };
        }

        // The player's tap: OnPointerClick on the object's click handlers (or the nearest parent having one), and its Button's onClick.
        public static void Click(GameObject go)
        {
            deferDepth++;
            try { ClickNow(go); } finally { deferDepth--; }
            RunPendingLoad();
        }

        static void ClickNow(GameObject go)
        {
            if (Object.Dead(go) || !go.activeInHierarchy) return;
            var target = go;
            while (target != null && !target.components.Any(c => Usable(c) && (c is IPointerClickHandler || c is Button))) target = target.transform.parent?.gameObject;
            if (target == null) return;
            var ed = new PointerEventData { position = OnScreen(go.transform.position), pointerCurrentRaycast = new RaycastResult { gameObject = go } };
            foreach (var c in target.components.ToArray())
                if (c is IPointerClickHandler h && Usable(c)) Safe(() => h.OnPointerClick(ed));
            var b = target.GetComponent<Button>();
            if (b != null && Usable(b) && b.interactable) Safe(() => b.onClick.Invoke());
        }

        // A drag of go (or its nearest parent handling drags) onto another object, in a few steps.
        public static void Drag(GameObject go, GameObject onto)
        {
            deferDepth++;
            try { DragNow(go, onto); } finally { deferDepth--; }
            RunPendingLoad();
        }

        static void DragNow(GameObject go, GameObject onto)
        {
            if (Object.Dead(go) || !go.activeInHierarchy) return;
            var target = go;
            while (target != null && !target.components.Any(c => Usable(c) && (c is IBeginDragHandler || c is IDragHandler || c is IEndDragHandler))) target = target.transform.parent?.gameObject;
            if (target == null) return;
            Vector2 from = OnScreen(go.transform.position), to = Object.Dead(onto) ? from : OnScreen(onto.transform.position);
            var ed = new PointerEventData { position = from, pointerCurrentRaycast = new RaycastResult { gameObject = onto } };
            foreach (var h in Handlers<IBeginDragHandler>(target)) Safe(() => h.OnBeginDrag(ed));
            ed.dragging = true;
            const int steps = 4;
            for (int i = 1; i <= steps; i++)
            {
                ed.position = Vector2.Lerp(from, to, i / (float)steps);
                foreach (var h in Handlers<IDragHandler>(target)) Safe(() => h.OnDrag(ed));
            }
            foreach (var h in Handlers<IEndDragHandler>(target)) Safe(() => h.OnEndDrag(ed));
        }

        // Where a world point shows on the screen, in pixels, as Unity's pointer events give it (the inverse of ScreenToWorldPoint).
        static Vector2 OnScreen(Vector3 p)
        {
            var cam = Camera.main;
            if (cam == null) return p;
            // Only orthographicSize and the camera's x and y position are used, so camera rotation
            // and a perspective projection are ignored. Unity's Camera.WorldToScreenPoint accounts
            // for both.
            float unit = 2f * cam.orthographicSize / Screen.height;
            var c = cam.transform.position;
            return new Vector2(Screen.width / 2f + (p.x - c.x) / unit, Screen.height / 2f + (p.y - c.y) / unit);
        }

        // Input.GetKeyDown(key) is true during the next frame only.
        public static void Press(KeyCode key) => keysNext.Add(key);

        // ---- internals ----
        internal static double now;
        internal static long frame;
        internal static int building;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> ticking = new List<Component>(); // MonoBehaviours having Start or an Update
        internal static readonly Dictionary<string, List<GameObject>> byName = new Dictionary<string, List<GameObject>>();
        internal static readonly Dictionary<string, List<GameObject>> byTag = new Dictionary<string, List<GameObject>>();
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<(Object obj, double at)> timedDestroy = new List<(Object, double)>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysNow = new HashSet<KeyCode>();
        static bool dirty;

        class InvokeEntry { public MonoBehaviour target; public string method; public double due; public float rate; public bool cancelled; }

        internal sealed class Messages
        {
            public MethodInfo Awake, Start, Update, FixedUpdate, LateUpdate, OnEnable, OnDisable, OnDestroy;
            public bool Ticks => Start != null || Update != null || FixedUpdate != null || LateUpdate != null;
        }
        static readonly Dictionary<Type, Messages> messages = new Dictionary<Type, Messages>();
        static Messages Msgs(Component c)
        {
            var t = c.GetType();
            if (!messages.TryGetValue(t, out var m))
                messages[t] = m = new Messages
                {
                    Awake = FindMethod(t, "Awake"), Start = FindMethod(t, "Start"), Update = FindMethod(t, "Update"),
                    FixedUpdate = FindMethod(t, "FixedUpdate"), LateUpdate = FindMethod(t, "LateUpdate"),
                    OnEnable = FindMethod(t, "OnEnable"), OnDisable = FindMethod(t, "OnDisable"), OnDestroy = FindMethod(t, "OnDestroy"),
                };
            return m;
        }

        // A parameterless instance method by name, private ones and base classes' included.
        internal static MethodInfo FindMethod(Type t, string name)
        {
            for (var k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(Object); k = k.BaseType)
            {
                var m = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        static void Call(Component c, MethodInfo m)
        {
            if (m == null) return;
            try
            {
                var r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception e) { Debug.LogException(e); }
        }

        static void Safe(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        static bool Usable(Component c) => !c.destroyed && (!(c is Behaviour b) || b.enabled);
        static IEnumerable<T> Handlers<T>(GameObject g) => g.components.ToArray().Where(Usable).OfType<T>();

        static bool Runs(Component c) => !c.destroyed && c.awoken && ((Behaviour)c).enabled && c.go.activeInHierarchy && !c.go.IsAsset;

        internal static bool Live(GameObject g) => !g.destroyed && g.activeInHierarchy && !g.IsAsset;

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var g in objects.ToArray())
            {
                if (!Live(g)) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                else foreach (var c in g.components) if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static void Index(Dictionary<string, List<GameObject>> index, string key, GameObject g, bool add)
        {
            if (!index.TryGetValue(key, out var list)) { if (!add) return; index[key] = list = new List<GameObject>(); }
            if (add) list.Add(g); else list.Remove(g);
        }
        internal static IEnumerable<GameObject> Bucket(Dictionary<string, List<GameObject>> index, string key) =>
            index.TryGetValue(key, out var list) ? list.ToArray() : Enumerable.Empty<GameObject>();

        // A component joins an object: Awake (and OnEnable) now if the object is active in a scene, later if inside a Build.
        internal static void Attach(Component c, GameObject g)
        {
            c.go = g;
            g.components.Add(c);
            if (c is MonoBehaviour) { c.msgs = Msgs(c); if (c.msgs.Ticks) ticking.Add(c); }
            if (g.IsAsset) return;
            if (building > 0) { pendingAwake.Add(c); return; }
            if (g.activeInHierarchy) Awaken(c);
        }

        static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || c.awoken) return;
            c.awoken = true;
            Call(c, c.msgs.Awake);
            if (!c.destroyed && mb.enabled && !c.enableState && c.go.activeInHierarchy) { c.enableState = true; Call(c, c.msgs.OnEnable); }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour) || b.destroyed || b.go == null || !b.awoken || !b.go.activeInHierarchy || b.go.IsAsset) return;
            if (b.enabled && !b.enableState) { b.enableState = true; Call(b, b.msgs.OnEnable); }
            else if (!b.enabled && b.enableState) { b.enableState = false; Call(b, b.msgs.OnDisable); }
        }

        // root became active (or inactive) in the hierarchy: Awake/OnEnable or OnDisable below it, coroutines stop on deactivation.
        internal static void HierarchyActiveChanged(GameObject root, bool nowActive)
        {
            if (root.IsAsset) return;
            Visit(root, root, nowActive);
        }
        static void Visit(GameObject g, GameObject root, bool nowActive)
        {
            if (g != root && !g.activeSelfField) return;
            foreach (var c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                if (nowActive)
                {
                    if (!c.awoken) { if (building == 0) Awaken(c); else pendingAwake.Add(c); }
                    else if (mb.enabled && !c.enableState) { c.enableState = true; Call(c, c.msgs.OnEnable); }
                }
                else
                {
                    if (c.enableState) { c.enableState = false; Call(c, c.msgs.OnDisable); }
                    foreach (var co in coroutines) if (co.owner == c) co.done = true;
                }
            }
            foreach (var child in g.rect.children.ToArray()) Visit(child.go, root, nowActive);
        }

        // ---- Destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (Object.Dead(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            if (t > 0f) timedDestroy.Add((obj, now + t));
            else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.Dead(o)) return;
            dirty = true;
            if (o is GameObject g)
            {
                if (g.rect.parentT != null) g.rect.parentT.children.Remove(g.rect);
                DestroyTree(g);
            }
            else if (o is Component c)
            {
                if (c is Transform) return;
                Unhook(c);
                c.go?.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            foreach (var c in g.components.ToArray()) Unhook(c);
            foreach (var child in g.rect.children.ToArray()) DestroyTree(child.go);
            g.destroyed = true;
            Index(byName, g.name, g, false);
            Index(byTag, g.tag, g, false);
        }

        static void Unhook(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour)
            {
                if (c.enableState) { c.enableState = false; Call(c, c.msgs.OnDisable); }
                if (c.awoken) Call(c, c.msgs.OnDestroy);
            }
            c.destroyed = true;
        }

        static void Compact()
        {
            if (!dirty) return;
            dirty = false;
            objects.RemoveAll(g => g.destroyed);
            ticking.RemoveAll(c => c.destroyed);
            invokes.RemoveAll(i => i.cancelled || Object.Dead(i.target));
            coroutines.RemoveAll(c => c.done || Object.Dead(c.owner));
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate) =>
            invokes.Add(new InvokeEntry { target = target, method = method, due = now + time, rate = rate });

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            foreach (var i in invokes) if (i.target == target && (method == null || i.method == method)) i.cancelled = true;
            dirty = true;
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                int n = 0;
                while (!i.cancelled && i.due <= now + 1e-6 && n++ < 100)
                {
                    if (Object.Dead(i.target)) { i.cancelled = true; break; }
                    var m = FindMethod(i.target.GetType(), i.method);
                    if (m == null) { Debug.LogError($"Trying to Invoke method: {i.target.GetType().Name}.{i.method} couldn't be called."); i.cancelled = true; break; }
                    if (i.rate < 0f) i.cancelled = true;
                    else i.due = i.rate > 0f ? i.due + i.rate : now + 1e-5;
                    Call(i.target, m);
                }
            }
            invokes.RemoveAll(i => i.cancelled);
        }

        // ---- Coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.go != null && !owner.go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.go.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || Object.Dead(co.owner)) { co.done = true; continue; }
                if (frame < co.resumeFrame || now + 1e-6 < co.resumeTime) continue;
                if (co.waitFor is Coroutine other && !other.done) continue;
                if (co.waitFor is AsyncOperation op && !op.isDone) continue;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // Runs the coroutine to its next yield and records what it waits for.
        static void Step(Coroutine co)
        {
            co.waitFor = null; co.resumeTime = 0;
            while (true)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                var y = top.Current;
                co.resumeFrame = frame + 1;
                switch (y)
                {
                    case WaitForSeconds w: co.resumeTime = now + w.seconds; return;
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    case Coroutine c: co.waitFor = c; return;
                    case AsyncOperation op: co.waitFor = op; return;
                    default: return; // null, a number or anything else: the next frame
                }
            }
        }
    }
}
