// Stand-in for the Unity player loop: the one static entry that the host and the tests call to run frames.
// It sends the MonoBehaviour messages in Unity's order, resumes coroutines, runs Invoke timers, steps the
// simple 2D physics, processes Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;
        // Everything a message or a coroutine threw: Unity logs it and goes on, and so does this loop.
        public static readonly List<Exception> Exceptions = new List<Exception>();
        // Hooks for the other stand-ins (tweens, network) that advance with the frames.
        public static event Action BeforeUpdate;
        public static event Action AfterUpdate;
        // For the stand-ins that keep state of their own: a new start of the player forgets it too.
        public static event Action Resetting;

        internal static bool building, buildingAsset;
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<(float at, Action run)> timers = new List<(float, Action)>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        class Invocation { public MonoBehaviour target; public string method; public float at, repeat; }

        /// Runs one frame.
        public static void Step()
        {
            Time.Advance();
            BeforeUpdate?.Invoke();
            StartPending();
            // Physics steps once before FixedUpdate, and FixedUpdate runs exactly once per frame,
            // whereas Unity runs FixedUpdate and then the physics step zero or more times per
            // frame as fixedDeltaTime dictates.
            Physics2D.Step();
            Send("FixedUpdate");
            Send("Update");
            RunTimers();
            ResumeCoroutines(false);
            AfterUpdate?.Invoke();
            Send("LateUpdate");
            ResumeCoroutines(true);
            FlushDestroy();
            SceneManagement.SceneManager.ProcessPending();
        }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }
        public static void RunSeconds(float seconds) { float end = Time.time + seconds; while (Time.time < end) Step(); }

        /// Runs frames until the condition holds; real time too passes for the network stand-ins to answer.
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            float end = Time.time + maxSeconds;
            while (!condition())
            {
                if (Time.time > end && watch.Elapsed.TotalSeconds > maxSeconds) return false;
                Step();
                if (Pending) System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        // True while a web request is in flight.
        internal static int inFlight;
        static bool Pending => inFlight > 0;

        /// Forgets every object, timer, pref and scene: a new start of the player.
        public static void Reset()
        {
            foreach (GameObject go in GameObject.live.ToArray())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            GameObject.live.Clear();
            toStart.Clear(); toDestroy.Clear(); timers.Clear(); invokes.Clear(); Exceptions.Clear();
            PlayerPrefs.DeleteAll();
            Application.ResetState();
            Time.ResetClock();
            SceneManagement.SceneManager.ResetScenes();
            Resetting?.Invoke();
        }

        // ---- building scenes and clones: objects are made first, then woken together, as a scene load does
        internal static T Building<T>(Func<T> make)
        {
            bool was = building;
            building = true;
            try { return make(); }
            finally { building = was; }
        }

        /// Makes an asset (a prefab) outside the scene: it gets no messages and is not found.
        public static GameObject Asset(Func<GameObject> make)
        {
            bool was = buildingAsset;
            buildingAsset = true;
            try { return Building(make); }
            finally { buildingAsset = was; }
        }

        internal static void Activate(GameObject root)
        {
            if (root.asset || !root.activeInHierarchy) return;
            foreach (GameObject go in root.Walk(false).ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            foreach (GameObject go in root.Walk(false).ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.enabled && !mb.enabledCalled && go.activeInHierarchy) Enable(mb);
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable"); }
                        mb.StopAllCoroutines();
                    }
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform t in go.transform.children.ToArray())
                foreach (GameObject g in Subtree(t.gameObject)) yield return g;
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Enable(mb);
        }

        static void Enable(MonoBehaviour mb)
        {
            mb.enabledCalled = true;
            Call(mb, "OnEnable");
            if (!mb.started && !toStart.Contains(mb)) toStart.Add(mb);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || building || mb.gameObject == null || mb.gameObject.asset) return;
            if (!mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { Awaken(mb); return; }
            if (mb.enabled && !mb.enabledCalled) Enable(mb);
            else if (!mb.enabled && mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable"); }
        }

        static void StartPending()
        {
            while (toStart.Count > 0)
            {
                MonoBehaviour[] batch = toStart.ToArray();
                toStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    MethodInfo m = FindMethod(mb.GetType(), "Start", null);
                    if (m == null) continue;
                    object r = Invoke(mb, m, null);
                    if (r is IEnumerator e) mb.StartCoroutine(e);
                }
            }
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.live.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) list.Add(mb);
            return list;
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (!mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                Call(mb, message);
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (GameObject go in GameObject.live.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb)) continue;
                    foreach (Coroutine co in mb.coroutines.ToArray())
                    {
                        if (co.finished || co.WaitsForEndOfFrame != endOfFrame) continue;
                        if (endOfFrame || co.Ready()) co.Step();
                    }
                }
            }
        }

        // ---- messages
        internal static MethodInfo FindMethod(Type type, string name, object arg)
        {
            if (messages.TryGetValue((type, name), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToList();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == (arg == null ? 0 : 1)) ?? candidates.FirstOrDefault();
            }
            messages[(type, name)] = found;
            return found;
        }

        internal static object Call(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, null);
            if (m == null) return null;
            // A message method with one parameter receives null here, while Unity passes the real
            // argument, such as the collider or the pause flag.
            object r = Invoke(mb, m, m.GetParameters().Length == 0 ? null : new object[] { null });
            if (r is IEnumerator e && message != "Start" && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
            return r;
        }

        internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Report(e.InnerException, mb); }
            catch (Exception e) { Report(e, mb); }
            return null;
        }

        internal static void Report(Exception e, Object context)
        {
            Exceptions.Add(e);
            Debug.LogException(e, context);
        }

        // ---- Invoke / timers
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat) =>
            invokes.Add(new Invocation { target = mb, method = method, at = Time.time + time, repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour mb, string method) =>
            invokes.RemoveAll(i => i.target == (object)mb && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method) =>
            invokes.Any(i => i.target == (object)mb && (method == null || i.method == method));
        internal static void Schedule(float at, Action run) => timers.Add((at, run));

        static void RunTimers()
        {
            foreach (var t in timers.Where(t => t.at <= Time.time).ToList())
            {
                timers.Remove(t);
                try { t.run(); } catch (Exception e) { Report(e, null); }
            }
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.at > Time.time) continue;
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (i.repeat > 0f) i.at += i.repeat; else invokes.Remove(i);
                if (!i.target.isActiveAndEnabled && i.repeat > 0f) continue;
                MethodInfo m = FindMethod(i.target.GetType(), i.method, null);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + i.method + " couldn't be called."); continue; }
                object r = Invoke(i.target, m, null);
                if (r is IEnumerator e) i.target.StartCoroutine(e);
            }
        }

        // ---- destroy
        internal static void QueueDestroy(Object obj) { if (!toDestroy.Contains(obj)) toDestroy.Add(obj); }

        internal static void FlushDestroy()
        {
            while (toDestroy.Count > 0)
            {
                Object[] batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in batch) if (!o.destroyed) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Deactivate(go);
                    foreach (GameObject g in Subtree(go).Reverse().ToArray())
                    {
                        foreach (Component c in g.components.ToArray())
                            if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                        foreach (Component c in g.components) c.destroyed = true;
                        g.destroyed = true;
                        GameObject.live.Remove(g);
                    }
                    go.transform.parent?.children.Remove(go.transform);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted.");
                    break;
                case Component c:
                    if (c is MonoBehaviour m)
                    {
                        if (m.enabledCalled) { m.enabledCalled = false; Call(m, "OnDisable"); }
                        m.StopAllCoroutines();
                        if (m.awoken) Call(m, "OnDestroy");
                    }
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        // A placeholder grows only the engine's own components, never one of the game's scripts.
        internal static bool Growable(Type type) =>
            type.Assembly == typeof(EngineLoop).Assembly && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract;

        // ---- what the inspector would have filled in a scene or a prefab
        /// Gives the inspector fields of the game's components in these objects what a scene file would: blank
        /// objects for the built-in types, the scene's own instance for the game's types, empty arrays and lists.
        /// A field that held a value at an earlier fill and is null now was set so by the scene table: it stays null.
        public static void FillInspectorFields(IEnumerable<GameObject> roots)
        {
            var all = roots.SelectMany(r => Subtree(r)).ToList();
            var scene = all.SelectMany(g => g.components).ToList();
            foreach (Component c in scene.ToArray())
            {
                if (c.GetType().Assembly == typeof(EngineLoop).Assembly) continue;
                HashSet<FieldInfo> held = heldAtFill.GetOrCreateValue(c);
                for (Type t = c.GetType(); t != null && t.Assembly != typeof(EngineLoop).Assembly; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!Object.Serialized(f)) continue;
                        if (f.GetValue(c) == null && !held.Contains(f)) f.SetValue(c, Blank(f.FieldType, f.Name, c, scene));
                        if (f.GetValue(c) != null) held.Add(f);
                    }
            }
        }

        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Component, HashSet<FieldInfo>> heldAtFill =
            new System.Runtime.CompilerServices.ConditionalWeakTable<Component, HashSet<FieldInfo>>();

        static object Blank(Type type, string fieldName, Component owner, List<Component> scene)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            // A GameObject or built-in component field gets a new placeholder child of the owner,
            // where Unity leaves an unassigned reference null.
            if (type == typeof(GameObject)) return Placeholder(fieldName, owner);
            if (typeof(Component).IsAssignableFrom(type))
            {
                // A field of the game's own component type takes the first matching component in
                // these objects, where Unity keeps it null unless the scene assigned one.
                if (type.Assembly != typeof(EngineLoop).Assembly) return scene.FirstOrDefault(type.IsInstanceOfType);
                if (type.IsAbstract) return null;
                if (type == typeof(Transform) || type == typeof(RectTransform)) return Placeholder(fieldName, owner).transform;
                return Placeholder(fieldName, owner).AddComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var o = (Object)Activator.CreateInstance(type, true);
                o.name = fieldName;
                return o;
            }
            if (!type.IsValueType && !type.IsAbstract && !type.IsInterface && type.IsDefined(typeof(SerializableAttribute), false)
                && type.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(type))
                return Activator.CreateInstance(type);
            return null;
        }

        static GameObject Placeholder(string name, Component owner)
        {
            var go = new GameObject(name) { placeholder = true };
            go.transform.SetParent(owner.transform, false);
            return go;
        }
    }
}
