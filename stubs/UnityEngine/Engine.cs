// Stand-in for the Unity engine's player loop: scenes, frames, life cycle, coroutines, cloning and destruction (stubs/UnityEngine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public static event Action Updated, LateUpdated, Resetting;

        internal static GameObject constructing;
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly HashSet<Object> all = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> live = new List<Component>();
        static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> sceneNames = new List<string>();
        static List<GameObject> pendingWake;
        static int assetDepth, sceneCount;
        internal const int KeptScene = -1;
        internal static Scene active;
        static string pendingScene;

        public static IEnumerable<GameObject> Roots => roots.FindAll(g => g && !g.asset);

        public static void RegisterScene(string name, Action build) { if (!builders.ContainsKey(name)) sceneNames.Add(name); builders[name] = build; }
        internal static string SceneName(int index) => sceneNames[index];
        internal static void RequestLoad(string name) { if (!builders.ContainsKey(name)) throw new ArgumentException($"Scene '{name}' is not registered"); pendingScene = name; }
        public static void Start(string firstScene) { RequestLoad(firstScene); LoadPending(); }

        public static IDisposable BuildingAssets() { assetDepth++; return new Scope(); }
        sealed class Scope : IDisposable { bool done; public void Dispose() { if (!done) assetDepth--; done = true; } }

        public static void Run(float seconds) { for (int i = (int)MathF.Round(seconds * 60); i > 0; i--) Frame(); }

        public static void Frame()
        {
            Time.Advance();
            ForEach<MonoBehaviour>(m => { if (m.awoken && !m.started && m.isActiveAndEnabled) { m.started = true; Call(m, Msg.Start); } });
            // Fixed steps of 1/60 s of game time: one a frame at timeScale 1, none while time stands still.
            for (Time.inFixed = true; Time.fixedDue + Time.Eps >= FrameTime; Time.fixedDue -= FrameTime)
            {
                ForEach<MonoBehaviour>(m => { if (m.started && m.isActiveAndEnabled) Call(m, Msg.FixedUpdate); });
                Physics2D.Step();
            }
            Time.inFixed = false;
            ForEach<MonoBehaviour>(m => { if (m.started && m.isActiveAndEnabled) Call(m, Msg.Update); });
            Advertisements.Advertisement.Tick();
            Resume(0);
            Guard(Updated);
            ForEach<Animator>(a => { if (a.isActiveAndEnabled) a.Tick(); });
            ForEach<MonoBehaviour>(m => { if (m.started && m.isActiveAndEnabled) Call(m, Msg.LateUpdate); });
            Guard(LateUpdated);
            GUILayout.drawn.Clear();
            // OnGUI runs once a frame here; Unity calls it once per GUI event, so at least a
            // layout and a repaint pass each frame.
            ForEach<MonoBehaviour>(m => { if (m.started && m.isActiveAndEnabled) Call(m, Msg.OnGUI); });
            Resume(1);
            var due = doomed.FindAll(d => d.time <= Time.time + Time.Eps);
            doomed.RemoveAll(d => d.time <= Time.time + Time.Eps);
            foreach (var d in due) DestroyNow(d.obj);
            live.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(c => c.done);
            if (pendingScene != null) LoadPending();
        }

        public static void Quit()
        {
            ForEach<MonoBehaviour>(m => { if (m.awoken && m.gameObject.activeInHierarchy) Call(m, Msg.OnApplicationQuit); });
            PlayerPrefs.Save();
        }

        public static void Reset()
        {
            Guard(Resetting);
            foreach (var o in new List<Object>(all)) o.destroyed = true;
            all.Clear(); roots.Clear(); live.Clear(); doomed.Clear(); coroutines.Clear();
            pendingScene = null; pendingWake = null; assetDepth = 0;
            active = default;
            Time.ResetClock();
            Physics2D.contacts.Clear();
            GUILayout.drawn.Clear();
            PlayerPrefs.Forget();
            SceneManager.Clear();
            Social.Forget();
            Advertisements.Advertisement.Forget();
        }

        static void Guard(Action a) { try { a?.Invoke(); } catch (Exception e) { Debug.LogException(e); } }

        static void ForEach<T>(Action<T> act) where T : Component
        {
            for (int i = 0, n = live.Count; i < n && i < live.Count; i++) if (live[i] is T t && !t.destroyed) act(t);
        }

        static void LoadPending()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var r in roots.ToArray()) if (r.sceneHandle != KeptScene) DestroyNow(r);
            live.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(c => c.done);
            active = new Scene(++sceneCount, name, sceneNames.IndexOf(name));
            pendingWake = new List<GameObject>();
            try { builders[name](); }
            finally
            {
                var wake = pendingWake;
                pendingWake = null;
                foreach (var r in roots.ToArray()) if (r.sceneHandle == active.handle) Sync(r);
                foreach (var g in wake) Sync(g);
            }
            try { SceneManager.RaiseLoaded(active); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static Scene SceneOf(GameObject g)
        {
            var r = g.transform.root.gameObject;
            return r.sceneHandle == KeptScene ? new Scene(KeptScene, "DontDestroyOnLoad", -1) : r.sceneHandle == active.handle ? active : new Scene(r.sceneHandle, "", -1);
        }

        internal static void Track(Object o) { all.Add(o); }

        internal static void AddNew(GameObject g)
        {
            if (assetDepth > 0) { g.asset = true; return; }
            g.sceneHandle = active.handle;
            roots.Add(g);
        }

        internal static Component AddComponent(GameObject g, Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && g.GetComponent(r.m_Type0) == null) AddComponent(g, r.m_Type0);
            Component c;
            var prev = constructing;
            constructing = g;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { constructing = prev; }
            g.comps.Add(c);
            if (!g.asset) { live.Add(c); SyncOne(c); }
            return c;
        }

        internal static void Reparent(Transform t, Transform p)
        {
            var g = t.gameObject;
            if (t.parentT == null) { if (!g.asset) roots.Remove(g); } else t.parentT.children.Remove(t);
            var oldScene = t.root.gameObject.sceneHandle;
            t.parentT = p;
            if (p == null) { g.sceneHandle = oldScene; if (!g.asset) roots.Add(g); } else p.children.Add(t);
            Sync(g);
        }

        internal static void KeepOnLoad(Object o)
        {
            var g = o is Component c ? c.gameObject : o as GameObject;
            // The root of the whole tree is kept even when a child is passed, while Unity acts
            // only on root objects and warns for a child.
            if (g != null) g.transform.root.gameObject.sceneHandle = KeptScene;
        }

        // ---- life cycle ----
        internal static void Sync(GameObject g)
        {
            if (g.asset || g.destroyed) return;
            if (pendingWake != null) { pendingWake.Add(g); return; }
            bool act = g.activeInHierarchy;
            foreach (var c in g.comps.ToArray()) if (!c.destroyed) c.Sync(act && g.activeInHierarchy);
            foreach (var ch in g.transform.children.ToArray()) Sync(ch.gameObject);
        }
        internal static void SyncOne(Component b)
        {
            var g = b.gameObject;
            if (g.asset || b.destroyed) return;
            if (pendingWake != null) { pendingWake.Add(g); return; }
            b.Sync(g.activeInHierarchy);
        }

        internal sealed class Handler { public MethodInfo mi; public bool hasParameter; }
        static readonly Dictionary<(Type, string), Handler> methods = new Dictionary<(Type, string), Handler>();
        static readonly Dictionary<Type, Handler[]> messages = new Dictionary<Type, Handler[]>();
        static readonly string[] msgNames = Enum.GetNames(typeof(Msg));

        internal static Handler FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var h)) return h;
            for (var t = type; h == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (x.Name == name && x.GetParameters().Length <= 1) { h = new Handler { mi = x, hasParameter = x.GetParameters().Length == 1 }; break; }
            return methods[(type, name)] = h;
        }

        internal static bool Call(MonoBehaviour m, Msg msg, object arg = null)
        {
            var t = m.GetType();
            if (!messages.TryGetValue(t, out var hs)) messages[t] = hs = Array.ConvertAll(msgNames, n => FindMethod(t, n));
            return Invoke(m, hs[(int)msg], arg);
        }

        static bool Invoke(MonoBehaviour m, Handler h, object arg)
        {
            if (h == null) return false;
            try
            {
                var r = h.mi.Invoke(m, BindingFlags.DoNotWrapExceptions, null, h.hasParameter ? new[] { arg } : null, null);
                if (r is IEnumerator e) m.StartCoroutine(e);
            }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        internal static void Send(GameObject g, string name, object arg, SendMessageOptions options, MonoBehaviour only = null)
        {
            bool any = false;
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour m && !m.destroyed && (only == null || m == only)) any |= Invoke(m, FindMethod(m.GetType(), name), arg);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {name} has no receiver!");
        }

        // ---- coroutines ----
        internal static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
                var e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); more = false; co.stack.Clear(); }
                if (co.done) return;
                if (!more)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true;
                    foreach (var w in co.waiters.ToArray()) if (w.waitingFor == co) { w.waitingFor = null; Step(w); }
                    return;
                }
                switch (e.Current)
                {
                    case IEnumerator n: co.stack.Push(n); continue;
                    case Coroutine c when !c.done: co.waitingFor = c; co.kind = 3; c.waiters.Add(co); return;
                    case Coroutine _: continue;
                    case WaitForSeconds w: co.kind = 0; co.until = Time.time + w.seconds; co.frame = Time.frameCount; return;
                    case WaitForEndOfFrame _: co.kind = 1; co.until = float.NegativeInfinity; co.frame = Time.frameCount - 1; return;
                    default: co.kind = 0; co.until = float.NegativeInfinity; co.frame = Time.frameCount; return;
                }
            }
        }

        // kind 0: next frame / scaled time, 1: end of frame, 3: waits for a coroutine
        static void Resume(int kind)
        {
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.kind == kind && co.waitingFor == null && co.frame < Time.frameCount && Time.time + Time.Eps >= co.until) Step(co);
        }

        // ---- destruction ----
        internal static void DestroyLater(Object o, float t)
        {
            if ((object)o == null || o.destroyed) return;
            doomed.Add((o, t > 0 ? Time.time + t : float.NegativeInfinity));
        }

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed || o.dying) return;
            if (o is GameObject g)
            {
                Kill(g);
                var t = g.transform;
                if (t.parentT != null) t.parentT.children.Remove(t); else roots.Remove(g);
            }
            else if (o is Transform) Debug.LogError("Can't destroy Transform component.");
            else if (o is Component c)
            {
                Kill(c, true);
                c.gameObject.comps.Remove(c);
            }
            else { o.destroyed = true; all.Remove(o); }
        }

        static void Kill(GameObject g)
        {
            g.dying = true;
            foreach (var c in g.comps.ToArray()) Kill(c, false);
            foreach (var ch in g.transform.children.ToArray()) Kill(ch.gameObject);
            foreach (var c in g.comps) { c.destroyed = true; all.Remove(c); }
            g.destroyed = true;
            all.Remove(g);
        }

        static void Kill(Component c, bool alone)
        {
            c.dying = true;
            if (c is MonoBehaviour m && !c.gameObject.asset)
            {
                if (m.on) { m.on = false; Call(m, Msg.OnDisable); }
                if (m.awoken) Call(m, Msg.OnDestroy);
                m.StopAllCoroutines();
            }
            if (alone) { c.destroyed = true; all.Remove(c); }
        }

        // ---- finding ----
        internal static List<Object> FindAll(Type type, bool inactive)
        {
            var list = new List<Object>();
            foreach (var r in roots.ToArray()) Walk(r, type, inactive, list);
            return list;
        }
        static void Walk(GameObject g, Type type, bool inactive, List<Object> list)
        {
            if (g.destroyed || g.asset || !inactive && !g.activeSelf) return;
            if (type.IsInstanceOfType(g)) list.Add(g);
            else foreach (var c in g.comps) if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
            foreach (var ch in g.transform.children) Walk(ch.gameObject, type, inactive, list);
        }
        internal static GameObject FindGameObject(Predicate<GameObject> p) => (GameObject)FindAll(typeof(GameObject), false).Find(o => p((GameObject)o));

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var src = original as GameObject ?? ((Component)original).gameObject;
            var g = CloneTree(src, map);
            foreach (var kv in map) if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, 0);
            g.name = src.name + "(Clone)";
            var t = g.transform;
            bool asset = assetDepth > 0;
            foreach (var o in map.Values) if (o is GameObject x) x.asset = asset; else if (!asset && o is Component k && !(k is Transform)) live.Add(k);
            t.localPosition = src.transform.position;
            t.localRotation = src.transform.rotation;
            if (parent != null)
            {
                t.parentT = parent;
                parent.children.Add(t);
                if (!pos.HasValue && !worldStays) { t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; }
                else { t.localPosition = parent.InverseTransformPoint(t.localPosition); t.localRotation = Quaternion.Inverse(parent.rotation) * t.localRotation; }
            }
            else if (!asset) { g.sceneHandle = active.handle; roots.Add(g); }
            if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
            if (!asset) Sync(g);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, self = src.self };
            map[src] = g;
            map[src.transform] = g.transform;
            var st = src.transform;
            g.transform.localPosition = st.localPosition;
            g.transform.localRotation = st.localRotation;
            g.transform.localScale = st.localScale;
            var prev = constructing;
            constructing = g;
            try
            {
                foreach (var c in src.comps)
                {
                    if (c is Transform || c.destroyed) continue;
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    g.comps.Add(n);
                    map[c] = n;
                }
            }
            finally { constructing = prev; }
            foreach (var ch in st.children)
            {
                var cg = CloneTree(ch.gameObject, map);
                cg.transform.parentT = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (CopyValue(f.GetValue(src), f.FieldType, map, depth, out var v)) f.SetValue(dst, v);
                }
        }

        static bool CopyValue(object v, Type type, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            if (v == null) return typeof(Object).IsAssignableFrom(type) || type == typeof(string);
            if (v is Object) { if (map.TryGetValue(v, out var m)) result = m; return true; }
            var vt = v.GetType();
            if (vt.IsValueType || v is string) return true;
            if (depth > 7 || v is Delegate) return false;
            if (v is Array a)
            {
                var et = vt.GetElementType();
                var na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) { CopyValue(a.GetValue(i), et, map, depth + 1, out var x); na.SetValue(x, i); }
                result = na;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = vt.GetGenericArguments()[0];
                var nl = (IList)Activator.CreateInstance(vt);
                foreach (var e in (IList)v) { CopyValue(e, et, map, depth + 1, out var x); nl.Add(x); }
                result = nl;
                return true;
            }
            if (!vt.IsDefined(typeof(SerializableAttribute), false) || (vt.Namespace ?? "").StartsWith("System")) return false;
            object n;
            try { n = Activator.CreateInstance(vt, true); } catch (MissingMethodException) { n = RuntimeHelpers.GetUninitializedObject(vt); }
            CopyFields(v, n, map, depth + 1);
            result = n;
            return true;
        }
    }

    public static class Time
    {
        internal const float Eps = 1e-4f;
        static double t, ut;
        internal static float fixedDue;
        internal static bool inFixed;
        static float dt;
        public static float time => (float)t;
        public static float unscaledTime => (float)ut;
        /// <summary>
        /// Counts frames of 1/60 s like unscaledTime, not real elapsed time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => (float)ut;
        public static float deltaTime => inFixed ? Engine.FrameTime : dt;
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// The setter ignores its value, while in Unity it changes the fixed step length.
        /// </summary>
        public static float fixedDeltaTime { get => Engine.FrameTime; set { } }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        /// <summary>
        /// Each frame adds exactly 1/60 s of unscaled time, unlike Unity, which measures each
        /// frame's real length.
        /// </summary>
        internal static void Advance()
        {
            frameCount++;
            dt = Engine.FrameTime * timeScale;
            unscaledDeltaTime = Engine.FrameTime;
            t += dt;
            fixedDue += dt;
            ut += Engine.FrameTime;
        }
        internal static void ResetClock() { t = ut = 0; dt = unscaledDeltaTime = fixedDue = 0; frameCount = 0; timeScale = 1; }
    }

    public static class Debug
    {
        /// <summary>
        /// Log, LogWarning and LogError print only while the UNITY_STUB_LOG environment variable is
        /// set, while Unity always logs them.
        /// </summary>
        static readonly bool on = Environment.GetEnvironmentVariable("UNITY_STUB_LOG") != null;
        public static void Log(object message) { if (on) Console.Error.WriteLine(message); }
        public static void LogWarning(object message) => Log(message);
        public static void LogError(object message) => Log(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }
}
