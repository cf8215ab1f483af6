// Stand-in for the engine's player loop, which the real engine runs and a game never sees: the frame loop (Start,
// Update, coroutines, Invoke, LateUpdate, end of frame, destruction, scene loads), scene builders and prefab
// registrations made by the start, and instantiation. The start (example/) and the tests drive it with Step/Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
        static readonly Queue<Action> mainThread = new Queue<Action>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<MonoBehaviour> deferred;
        internal static bool buildingAsset;
        internal static string pendingScene;
        internal static AsyncOperation pendingOp;
        public static string ActiveScene { get; private set; } = "";
        public static int SceneIndex { get; private set; }

        class InvokeEntry { public MonoBehaviour mb; public string method; public float time, rate; }

        // ---- registrations made by the start ----
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterPrefab(string path, Action<GameObject> build) { prefabs[path] = build; assets.Remove("GameObject:" + path); }

        /// <summary>Ends the current run: every object and pending call is dropped (used between tests).</summary>
        public static void Reset()
        {
            Unload(roots.ToArray());
            roots.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); timers.Clear(); assets.Clear();
            lock (mainThread) mainThread.Clear();
            pendingScene = null; pendingOp = null; ActiveScene = "";
            Time.Reset(); Input.Clear(); FingerGestures.Reset();
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Step(float dt = 1 / 30f)
        {
            Time.Advance(dt);
            Action a;
            while (true) { lock (mainThread) { if (mainThread.Count == 0) break; a = mainThread.Dequeue(); } Safe(a); }
            foreach (var t in timers.Where(t => t.Key <= Time.time).ToList()) { timers.Remove(t); Safe(t.Value); }
            var live = Behaviours();
            foreach (var mb in live) if (!mb.started && Alive(mb)) { mb.started = true; var r = Call(mb, "Start", null); if (r is IEnumerator e) StartCoroutine(mb, e); }
            foreach (var mb in live) if (mb.started && Alive(mb)) Call(mb, "Update", null);
            RunCoroutines(false);
            foreach (var i in invokes.ToList())
            {
                if (i.mb.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.time || !i.mb.gameObject.activeInHierarchy) continue;
                if (i.rate < 0) invokes.Remove(i); else i.time += Math.Max(i.rate, 1e-4f);
                CallMethod(i.mb, i.method, null);
            }
            foreach (var mb in live) if (mb.started && Alive(mb)) Call(mb, "LateUpdate", null);
            // As in the engine, objects destroyed this frame are gone before the end-of-frame coroutines run.
            void DestroyQueued() { foreach (var o in destroyQueue.ToList()) DestroyNow(o); destroyQueue.Clear(); }
            DestroyQueued();
            RunCoroutines(true);
            DestroyQueued();
            if (pendingScene != null && (pendingOp == null || pendingOp.allowSceneActivation)) LoadNow();
            Input.EndFrame();
        }

        /// <summary>Runs frames until cond holds or the seconds (of wall time) pass; true if it held.</summary>
        public static bool RunUntil(Func<bool> cond, float seconds = 10, float dt = 1 / 30f)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end) { if (cond()) return true; Step(dt); System.Threading.Thread.Sleep(1); }
            return cond();
        }

        public static void Post(Action a) { lock (mainThread) mainThread.Enqueue(a); }
        internal static void Later(float t, Action a) { timers.Add(new KeyValuePair<float, Action>(Time.time + t, a)); }

        static bool Alive(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        // ---- scene graph ----
        internal static void AddRoot(GameObject g) { if (!roots.Contains(g)) roots.Add(g); }
        internal static void RemoveRoot(GameObject g) { roots.Remove(g); }
        public static IEnumerable<GameObject> Roots => roots.Where(r => !r.destroyed).ToList();
        public static IEnumerable<GameObject> LiveObjects()
        {
            var list = new List<GameObject>();
            foreach (var r in roots.ToArray()) Walk(r.transform, list);
            return list;
        }
        static void Walk(Transform t, List<GameObject> list)
        {
            if (t.gameObject.destroyed) return;
            list.Add(t.gameObject);
            foreach (var c in t.children.ToArray()) Walk(c, list);
        }
        static List<MonoBehaviour> Behaviours() => LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        internal static void SetAsset(GameObject g, bool asset)
        {
            g.isAsset = asset;
            foreach (var c in g.transform.children) SetAsset(c.gameObject, asset);
        }
        internal static GameObject Placeholder(string name) => new GameObject(name, true) { placeholder = true };

        // ---- components and life cycle ----
        internal static Component AddComponent(GameObject g, Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t)) return g.transform;
            foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (g.components.All(c => !rc.type.IsInstanceOfType(c))) AddComponent(g, rc.type);
            var comp = (Component)Activator.CreateInstance(t, true);
            comp.go = g;
            g.components.Add(comp);
            FillInspectorReferences(comp);
            if (comp is MonoBehaviour mb && !g.isAsset)
            {
                if (deferred != null) deferred.Add(mb);
                else if (g.activeInHierarchy) Wake(mb);
            }
            return comp;
        }
        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy && !mb.enabledCalled) { mb.enabledCalled = true; Call(mb, "OnEnable", null); }
        }
        static void Sleep(MonoBehaviour mb)
        {
            if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable", null); }
        }
        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            if (g.isAsset) return;
            var mbs = new List<MonoBehaviour>();
            void collect(GameObject o) { if (o == g || o.activeSelf) { mbs.AddRange(o.components.OfType<MonoBehaviour>()); foreach (var c in o.transform.children.ToArray()) collect(c.gameObject); } }
            collect(g); // g itself counts even when it was just switched off
            foreach (var mb in mbs)
            {
                if (nowActive) { if (deferred != null) deferred.Add(mb); else Wake(mb); }
                else { Sleep(mb); StopCoroutines(mb); }
            }
        }
        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (b is MonoBehaviour mb) { if (value) Wake(mb); else Sleep(mb); }
        }
        /// <summary>Adds components without waking them until the whole batch exists, as a scene load does.</summary>
        public static void Batch(Action build)
        {
            var outer = deferred; var mine = new List<MonoBehaviour>(); deferred = mine;
            try { build(); } finally { deferred = outer; }
            foreach (var mb in mine) if (!mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        /// <summary>
        /// Every still-null field of an engine object type gets a blank placeholder here, or, on a
        /// placeholder object, the child with the field's name, whereas Unity leaves an unassigned
        /// inspector reference null.
        /// </summary>
        static void FillInspectorReferences(Component comp)
        {
            var t = comp.GetType();
            if (t.Assembly == typeof(Engine).Assembly) return;
            foreach (var f in Fields(t))
            {
                if (f.GetValue(comp) != null || f.FieldType.Assembly != typeof(Engine).Assembly) continue;
                if (!typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract) continue;
                // On a placeholder (a missing prefab's object) the referenced parts would have been its children.
                var g = comp.gameObject;
                if (g.placeholder && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
                {
                    var child = g.transform.Find(f.Name);
                    f.SetValue(comp, f.FieldType == typeof(GameObject) ? (Object)child.gameObject : child.GetComponent(f.FieldType));
                }
                else f.SetValue(comp, Blank(f.FieldType, f.Name));
            }
        }
        /// <summary>A blank placeholder of an engine object type: an asset, or a placeholder object outside the scene
        /// (as a prefab is) that Instantiate makes live.</summary>
        public static Object Blank(Type type, string name)
        {
            if (typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type))
            {
                bool outer = buildingAsset; buildingAsset = true;
                try
                {
                    var g = Placeholder(name);
                    return type == typeof(GameObject) ? (Object)g : g.GetComponent(type) ?? g.AddComponent(type);
                }
                finally { buildingAsset = outer; }
            }
            var a = (Object)Activator.CreateInstance(type, true); a.name = name; return a;
        }
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == typeof(Engine).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly) yield return f;
        }

        internal static MethodInfo FindMethod(Type t, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((t, name), out var m)) return m;
                for (var x = t; x != null && m == null; x = x.BaseType)
                    m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(mi => mi.Name == name).OrderBy(mi => mi.GetParameters().Length).FirstOrDefault();
                return methods[(t, name)] = m;
            }
        }
        static object Call(Component c, string name, object arg)
        {
            var m = FindMethod(c.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }
        internal static bool CallMethod(Component c, string name, object arg)
        {
            var m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            object r = null;
            try { r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            if (r is IEnumerator e2 && c is MonoBehaviour mb) StartCoroutine(mb, e2);
            return true;
        }
        internal static void Safe(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

        // ---- destruction ----
        internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var c in g.transform.children.ToArray()) DestroyNow(c.gameObject);
                bool active = g.activeInHierarchy;
                foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb) { if (active) Sleep(mb); if (mb.awoken) Call(mb, "OnDestroy", null); }
                foreach (var c in g.components) c.destroyed = true;
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                roots.Remove(g);
                g.destroyed = true;
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) { if (mb.gameObject.activeInHierarchy) Sleep(mb); if (mb.awoken) Call(mb, "OnDestroy", null); StopCoroutines(mb); }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        // ---- scenes ----
        /// <summary>As the engine unloads a scene: every component is disabled while the whole scene still exists, then destroyed.</summary>
        static void Unload(GameObject[] gos)
        {
            foreach (var mb in gos.SelectMany(g => g.GetComponentsInChildren<MonoBehaviour>())) Sleep(mb);
            foreach (var g in gos) DestroyNow(g);
        }
        internal static void LoadNow()
        {
            var name = pendingScene; pendingScene = null;
            if (!scenes.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder registered"); return; }
            Unload(roots.Where(g => !g.dontDestroy).ToArray());
            coroutines.RemoveAll(c => c.owner.destroyed);
            // SceneIndex goes up by one on each load, while the level number Unity passes to
            // OnLevelWasLoaded is the scene's build index.
            ActiveScene = name; SceneIndex++;
            Batch(build);
            if (pendingOp != null) { pendingOp.Done(); pendingOp = null; }
            foreach (var g in roots.ToArray().Where(r => r.dontDestroy))
                foreach (var mb in g.GetComponentsInChildren<MonoBehaviour>()) CallMethod(mb, "OnLevelWasLoaded", SceneIndex);
            SceneManagement.SceneManager.RaiseLoaded(name);
        }

        // ---- resources ----
        internal static Object Load(string path, Type type)
        {
            // An untyped load gives what the folder holds: "sound/" holds audio clips, the other folders prefabs.
            if (type == typeof(Object)) type = path.StartsWith("sound/") ? typeof(AudioClip) : typeof(GameObject);
            var key = type.Name + ":" + path;
            if (assets.TryGetValue(key, out var a) && !a.destroyed) return a;
            var name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject))
            {
                buildingAsset = true;
                try
                {
                    var g = new GameObject(name, true);
                    // A path with no registered prefab gives a placeholder object here, unlike
                    // Resources.Load in Unity, which returns null for a missing asset.
                    if (prefabs.TryGetValue(path, out var build)) build(g); else g.placeholder = true;
                    a = g;
                }
                finally { buildingAsset = false; }
            }
            else if (typeof(Component).IsAssignableFrom(type)) return ((GameObject)Load(path, typeof(GameObject))).GetComponent(type);
            else { a = (Object)Activator.CreateInstance(type, true); a.name = name; }
            return assets[key] = a;
        }

        // ---- instantiation ----
        internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                // Field values are copied as they are, so an array or List is shared by the
                // original and the copy, whereas Unity's Instantiate gives the copy its own
                // serialized copies.
                foreach (var f in Fields(original.GetType())) f.SetValue(copy, f.GetValue(original));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            GameObject result = null;
            Batch(() =>
            {
                result = CloneTree(srcGo, map);
                result.name = srcGo.name + "(Clone)";
                foreach (var kv in map.ToList()) if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
                if (parent != null) result.transform.SetParent(parent, false);
                if (pos.HasValue) result.transform.position = pos.Value;
                if (rot.HasValue) result.transform.rotation = rot.Value;
            });
            return original is Component oc ? (Object)map[oc] : result;
        }
        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, true) { placeholder = src.placeholder, tag = src.tag, layer = src.layer };
            g.activeSelfFlag = src.activeSelfFlag;
            map[src] = g; map[src.transform] = g.transform;
            var st = (RectTransform)src.transform; var dt = (RectTransform)g.transform;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            dt.sizeDelta = st.sizeDelta; dt.anchorMin = st.anchorMin; dt.anchorMax = st.anchorMax; dt.pivot = st.pivot;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = g; g.components.Add(nc); map[c] = nc;
                if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
                if (nc is MonoBehaviour mb && deferred != null) deferred.Add(mb);
            }
            foreach (var ch in src.transform.children.ToArray())
                CloneTree(ch.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }
        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, Remap(f.GetValue(src), map));
        }
        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is UnityEventBase ev) return ev.CloneFor(x => (Object)Remap(x, map));
            if (v is Array arr && !arr.GetType().GetElementType().IsPrimitive)
            {
                var na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(Remap(arr.GetValue(i), map), i);
                return na;
            }
            if (v is Array pa) return pa.Clone();
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in list) nl.Add(Remap(x, map));
                return nl;
            }
            // Any other reference, such as an instance of a serializable class, is handed to the
            // copy as the same object, whereas Unity's Instantiate gives the copy its own
            // deserialized instance.
            return v;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner) { foreach (var c in coroutines.Where(c => c.owner == owner).ToList()) Finish(c); }
        static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                if (co.endOfFrame != endOfFrame || !Ready(co)) continue;
                Advance(co);
            }
        }
        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case null: return true;
                case WaitForSeconds w: return Time.time >= co.until;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                default: return true;
            }
        }
        static void Advance(Coroutine co)
        {
            co.wait = null; co.endOfFrame = false;
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (!more) { co.stack.Pop(); continue; }
                var cur = top.Current;
                if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = cur;
                if (cur is WaitForSeconds ws) co.until = Time.time + ws.seconds;
                else if (cur is WaitForEndOfFrame) { co.endOfFrame = true; co.wait = null; }
                if (Ready(co) && (cur is Coroutine || cur is AsyncOperation || cur is WWW)) continue; // anything else (null, a number) waits a frame
                return;
            }
            Finish(co);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string m, float t, float rate) { invokes.Add(new InvokeEntry { mb = mb, method = m, time = Time.time + t, rate = rate }); }
        internal static void CancelInvoke(MonoBehaviour mb, string m) { invokes.RemoveAll(i => i.mb == mb && (m == null || i.method == m)); }
    }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal float until;
        internal bool done, endOfFrame;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// This is a plain event: a handler added after Done has run is never called, so one added
        /// to a LoadAsync or UnloadUnusedAssets result never fires, unlike Unity, which calls a
        /// late handler at once.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Done() { isDone = true; progress = 1; completed?.Invoke(this); }
    }
    public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }

    public static class Resources
    {
        public static Object Load(string path) => Engine.Load(path, typeof(Object));
        public static Object Load(string path, Type t) => Engine.Load(path, t);
        public static T Load<T>(string path) where T : Object => (T)Engine.Load(path, typeof(T));
        /// <summary>
        /// The asset is loaded and the request is marked done before it is returned, whereas in
        /// Unity the request finishes on a later frame.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { var r = new ResourceRequest { asset = Load<T>(path) }; r.Done(); return r; }
        /// <summary>
        /// This unloads nothing and is done at once, whereas Unity's call frees assets that nothing
        /// references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var r = new AsyncOperation(); r.Done(); return r; }
    }
}
