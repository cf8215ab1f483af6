// Stand-in for UnityEngine.Events: UnityEvent and UnityAction. A "persistent" listener is the scene's wiring of a
// button to a method (target + method name), which the start sets up and Instantiate carries over to the clone.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();
        internal readonly List<(Object target, string method, object arg)> persistent = new List<(Object, string, object)>();
        public void RemoveAllListeners() { listeners.Clear(); }
        /// <summary>Wires a method of a scene object, as the scene file would.</summary>
        public void AddPersistentListener(Object target, string method, object arg = null) { persistent.Add((target, method, arg)); }
        protected void Raise(object[] args)
        {
            foreach (var (t, m, a) in persistent.ToList())
                if (t is Component c && c != null) Engine.CallMethod(c, m, a ?? (args.Length > 0 ? args[0] : null));
            foreach (var d in listeners.ToList())
                try { d.DynamicInvoke(args); } catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }
        internal UnityEventBase CloneFor(Func<Object, Object> remap)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var p in persistent) e.persistent.Add((remap(p.target), p.method, p.arg));
            return e;
        }
    }
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction a) { listeners.Add(a); }
        public void Invoke() { Raise(new object[0]); }
    }
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 v) { Raise(new object[] { v }); }
    }
}
