// Stand-in for the engine's object model: UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour and the
// inspector attributes. Placeholder rules for the scene and prefab data that don't exist are explained in the README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string _name;
        internal bool destroyed;
        public virtual string name { get => _name; set => _name = value; }
        public HideFlags hideFlags { get; set; }
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object u ? this == u : (o == null && this == null);
        public override int GetHashCode() => id;

        public static void Destroy(Object o) { Destroy(o, 0); }
        public static void Destroy(Object o, float t)
        {
            if (o == null) return;
            if (t > 0) { Engine.Later(t, () => Destroy(o)); return; }
            Engine.QueueDestroy(o);
        }
        public static void DestroyObject(Object o) { Destroy(o); }
        /// <summary>
        /// Unlike Unity, which accepts only a root object and warns for a child, this stub marks
        /// the root of a child's hierarchy as kept.
        /// </summary>
        public static void DontDestroyOnLoad(Object o)
        {
            var go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, position, rotation);
        public static Object Instantiate(Object original) => Engine.Clone(original, null, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type t) => FindObjectsOfType(t).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        /// <summary>
        /// Only components are searched, so asking for GameObject gives an empty array here, where
        /// Unity returns the active game objects.
        /// </summary>
        public static Object[] FindObjectsOfType(Type t) =>
            Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => t.IsInstanceOfType(c) && !c.destroyed).Cast<Object>().ToArray();
    }

    /// <summary>A blank asset (sprite, clip, texture, material, text...) named after its path.</summary>
    public class Asset : Object { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true, dontDestroy, isAsset, placeholder;
        public readonly Transform transform;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            isAsset = Engine.buildingAsset;
            // Every object gets a RectTransform and the rect argument is ignored, where Unity
            // gives a plain Transform to an object made with new GameObject.
            transform = new RectTransform();
            transform.Attach(this);
            components.Add(transform);
            if (!isAsset) Engine.AddRoot(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !destroyed && activeSelfFlag && (transform.parent == null ? !isAsset : transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t) => Engine.AddComponent(this, t);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t)
        {
            foreach (var c in components) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
            // On a placeholder object a missing component is added and returned, where Unity's
            // GetComponent returns null.
            if (placeholder && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface) return AddComponent(t);
            return null;
        }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool inactive, List<T> list)
        {
            if (!inactive && !g.activeInHierarchy && !g.isAsset) return;
            list.AddRange(g.GetComponents<T>());
            foreach (var ch in g.transform.children.ToArray()) Collect(ch.gameObject, inactive, list);
        }

        public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) found |= Engine.CallMethod(c, method, value);
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        public void BroadcastMessage(string method) { BroadcastMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string method, object value, SendMessageOptions options)
        {
            // The options argument is ignored, so unlike Unity no error is logged when no
            // component receives the message.
            foreach (var mb in GetComponentsInChildren<MonoBehaviour>()) Engine.CallMethod(mb, method, value);
        }

        /// <summary>Searches the live, active objects only; never creates one. A path "a/b" starts at a root.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var r in Engine.LiveObjects().Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
                {
                    var c = r.transform.FindExisting(parts[1]);
                    if (c != null && c.gameObject.activeInHierarchy) return c.gameObject;
                }
                return null;
            }
            return Engine.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.LiveObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type t) => go.GetComponent(t);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public void SendMessage(string m, object v) { go.SendMessage(m, v); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; if (go != null && go.activeInHierarchy) Engine.EnabledChanged(this, value); }
        }
        public bool isActiveAndEnabled => _enabled && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledCalled;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string method) => StartCoroutine(method, null);
        public Coroutine StartCoroutine(string method, object arg)
        {
            var m = Engine.FindMethod(GetType(), method);
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg }));
        }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
        public void Invoke(string method, float time) { Engine.AddInvoke(this, method, time, -1); }
        public void InvokeRepeating(string method, float time, float rate) { Engine.AddInvoke(this, method, time, rate); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public static void print(object o) { Debug.Log(o); }
    }

    [AttributeUsage(AttributeTargets.All)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string m) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public readonly Type type; }
}
