// Stand-in for the Unity engine (UnityEngine): the driver the host and tests use (scenes, frames, messages, input).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float time)> destroyLater = new List<(Object, float)>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingOp;
        static bool building, cloning;
        static float fixedAccum;
        static Vector2 lastTouch;

        public static string ActiveScene { get; private set; } = "";
        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; internal set; }
        /// <summary>Raised before a scene's objects are destroyed by a scene load.</summary>
        public static event Action SceneLoading;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Marks a GameObject built by the host as a prefab: it stays out of the scene.</summary>
        public static GameObject MakePrefab(GameObject go) { go.prefabRoot = true; return go; }

        /// <summary>One touch for the next frame; deltaPosition is taken from the previous touch.</summary>
        public static void SetTouch(float x, float y, TouchPhase phase)
        {
            var pos = new Vector2(x, y);
            Input.next.Add(new Touch { position = pos, deltaPosition = phase == TouchPhase.Began ? Vector2.zero : pos - lastTouch, phase = phase });
            lastTouch = pos;
        }
        public static void PressKey(KeyCode key) { Input.nextKeys.Add(key); }

        public static void Reset()
        {
            SceneLoading?.Invoke();
            foreach (GameObject go in objects.ToArray()) Kill(go, false);
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyLater.Clear(); destroyQueue.Clear();
            pendingScene = null; pendingOp = null; building = cloning = false; fixedAccum = 0;
            ActiveScene = ""; FrameCount = 0; QuitRequested = false;
            Time.Reset(); Input.Clear(); Screen.width = 1280; Screen.height = 720; Screen.orientation = ScreenOrientation.Portrait;
            AudioListener.volume = 1f; QualitySettings.SetQualityLevel(5); RenderTexture.active = null;
        }

        /// <summary>Loads a scene at once: destroys the scene's objects (not DontDestroyOnLoad ones) and runs its builder.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' is not registered"); return; }
            SceneLoading?.Invoke();
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) Kill(go, true);
            ActiveScene = name;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray())
                if (go.Live) foreach (Component c in go.components.ToArray()) if (!c.awoken) Activate(c);
        }

        internal static void RequestLoad(string name, AsyncOperation op) { pendingScene = name; pendingOp = op; }

        /// <summary>Runs frames of dt seconds (unscaled) for the given time.</summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (float t = 0; t < seconds - 1e-4f && !QuitRequested; t += dt) Frame(dt);
        }

        public static void Frame(float dt)
        {
            FrameCount++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            foreach (Component c in LiveComponents()) if (!c.started) { c.started = true; Send(c, "Start"); }
            fixedAccum += Time.deltaTime;
            // Catch-up is capped at ten fixed steps a frame, and any leftover beyond one step is
            // then dropped; Unity instead bounds catch-up through Time.maximumDeltaTime.
            for (int i = 0; i < 10 && Time.fixedDeltaTime > 0 && fixedAccum >= Time.fixedDeltaTime; i++)
            {
                float d = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Time.deltaTime = d;
                fixedAccum -= Time.fixedDeltaTime;
            }
            if (fixedAccum > Time.fixedDeltaTime) fixedAccum = 0;
            Broadcast("Update");
            foreach (var inv in invokes.ToArray())
            {
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (Time.time < inv.time) continue;
                invokes.Remove(inv);
                // A method name that isn't found is skipped silently, whereas Unity logs an error
                // when an Invoke target can't be called.
                Call(inv.owner, FindMethod(inv.owner.GetType(), inv.method));
            }
            StepCoroutines(false);
            Broadcast("LateUpdate");
            StepCoroutines(true);
            foreach (var d in destroyLater.ToArray())
                if (Time.time >= d.time) { destroyLater.Remove(d); destroyQueue.Add(d.obj); }
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            Input.EndFrame();
            if (pendingScene != null)
            {
                string s = pendingScene; AsyncOperation op = pendingOp;
                pendingScene = null; pendingOp = null;
                LoadScene(s);
                // Progress goes from 0 straight to 1 when the load runs at the end of the frame,
                // with none of the in-between values Unity reports during an async load.
                if (op != null) { op.progress = 1f; op.isDone = true; }
            }
        }

        /// <summary>Application quit: OnApplicationQuit on every live component.</summary>
        public static void Quit()
        {
            foreach (Component c in LiveComponents()) Send(c, "OnApplicationQuit");
            // Only OnApplicationQuit is sent; unlike Unity, quitting here sends no OnDisable or
            // OnDestroy and destroys no objects.
            QuitRequested = true;
        }

        // ---- objects and messages ----
        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => g.Live).ToArray(); }

        static IEnumerable<Component> LiveComponents()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.Live) continue;
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && c.Enabled && go.Live) yield return c;
            }
        }

        static void Broadcast(string message)
        {
            foreach (Component c in LiveComponents()) if (c.started) Send(c, message);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
                m = t.GetMethod(name, AnyInstance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        static void Send(Component c, string message) { Call(c, FindMethod(c.GetType(), message)); }

        static void Call(Component c, MethodInfo m)
        {
            if (m == null) return;
            try
            {
                // Any message that returns an IEnumerator runs as a coroutine; Unity accepts this
                // only for some messages, such as Start, and reports an error for others, such as
                // Update.
                if (m.Invoke(c, null) is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        public static void LogException(Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

        static void Activate(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c.Enabled && !c.destroyed && c.gameObject.Live) Send(c, "OnEnable");
        }

        internal static void Added(Component c) { if (!building && c.gameObject.Live) Activate(c); }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building || !b.gameObject.Live) return;
            if (b.enabled) Activate(b);
            else if (b.awoken) Send(b, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now || building || cloning || go.IsPrefab || go.destroyed) return;
            foreach (GameObject g in Subtree(go))
                foreach (Component c in g.components.ToArray())
                {
                    if (now) { Activate(c); continue; }
                    if (c.awoken && c.Enabled) Send(c, "OnDisable");
                    if (c is MonoBehaviour mb) StopCoroutines(mb, co => true);
                }
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            if (t > 0) destroyLater.Add((obj, Time.time + t));
            else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go) Kill(go, true);
            else if (obj is Component c && !(c is Transform))
            {
                if (c.gameObject.Live && c.awoken)
                {
                    if (c.Enabled) Send(c, "OnDisable");
                    Send(c, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Kill(GameObject go, bool messages)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject, messages);
            bool live = go.Live;
            foreach (Component c in go.components.ToArray())
            {
                if (messages && c.awoken && !go.IsPrefab)
                {
                    if (live && c.Enabled) Send(c, "OnDisable");
                    Send(c, "OnDestroy");
                }
                c.destroyed = true;
            }
            go.destroyed = true;
            Transform p = go.transform.parent;
            if (p != null) p.children.Remove(go.transform);
            objects.Remove(go);
        }

        // ---- instantiate ----
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool place)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            cloning = true;
            GameObject copy;
            try
            {
                copy = CloneTree(src, null, map);
                copy.name = src.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform) || pair.Key is RectTransform) CopyFields((Component)pair.Key, (Component)pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, false);
                if (place) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            }
            finally { cloning = false; }
            if (!building && copy.Live)
                foreach (GameObject g in Subtree(copy))
                    foreach (Component c in g.components.ToArray()) Activate(c);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, src.transform.GetType());
            g.tag = src.tag; g.layer = src.layer; g.active = src.activeSelf;
            Transform t = g.transform, st = src.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            if (parent != null) t.SetParent(parent, false);
            map[src] = g; map[st] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component d = g.AttachClone(c.GetType());
                map[c] = d;
            }
            foreach (Transform child in st.children) CloneTree(child.gameObject, t, map);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            bool all = !(from is MonoBehaviour);
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                    if ((all || Serialized(f)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, Remap(f.GetValue(from), map, 0));
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        static object Remap(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out object r) ? r : o;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map, depth), i);
                return n;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(type);
                foreach (object e in (IList)v) n.Add(Remap(e, map, depth));
                return n;
            }
            if (type.IsSerializable && depth < 8 && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object n = Activator.CreateInstance(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                        if (Serialized(f) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(n, Remap(f.GetValue(v), map, depth + 1));
                return n;
            }
            // Any other reference, such as a class without a parameterless constructor or one
            // nested past eight levels, ends up shared by the original and the clone. Unity's
            // Instantiate instead gives the clone its own copy of serialized data and leaves other
            // fields at their initial values.
            return v;
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            if (!owner.gameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.waitFrame = FrameCount;
                if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || FrameCount <= co.waitFrame) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.time >= co.waitUntil;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                case WWW w: return w.isDone;
                default: return true;
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && (co.owner.destroyed || !co.owner.gameObject.Live)) co.done = true;
                if (!co.done && Ready(co, endOfFrame)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines) if (co.owner == (object)owner && which(co)) co.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) { invokes.Add((owner, method, Time.time + delay)); }
    }
}
