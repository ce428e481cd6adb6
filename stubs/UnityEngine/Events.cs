// Stand-in for Unity's UnityEngine.Events: events with runtime listeners and the persistent calls a view sets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine.Events
{
    /// <summary>
    /// Events hold persistent calls (a target object, a component type name, a method name and an
    /// optional fixed argument) and runtime listeners; Invoke runs the persistent calls before a
    /// copy of the listeners, and CloneFor copies the persistent calls onto remapped objects.
    /// Unlike Unity, listeners cannot be removed here.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        class Persistent { public GameObject target, root; public string type; public string method; public object arg; }
        List<Persistent> persistent = new List<Persistent>();

        internal void AddPersistent(GameObject target, GameObject root, string type, string method, object arg)
        {
            persistent.Add(new Persistent { target = target, root = root, type = type, method = method, arg = arg });
        }

        internal UnityEventBase CloneFor(Func<GameObject, GameObject> retarget)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.persistent = persistent.Select(p => new Persistent { target = retarget(p.target), root = retarget(p.root), type = p.type, method = p.method, arg = p.arg }).ToList();
            return copy;
        }

        // A persistent call with an "arg" passes it; one without passes the event's own argument, if any.
        protected void InvokePersistent(object[] dynamicArgs)
        {
            foreach (Persistent p in persistent.ToList())
            {
                if (p.target == null) continue;
                object receiver = p.type == "GameObject" || p.type == "UnityEngine.GameObject" ? p.target
                    : p.target.GetComponent(ViewLoader.FindType(p.type) ?? typeof(Component));
                if (receiver == null) continue;
                MethodInfo m = receiver.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(x => x.Name == p.method).OrderBy(x => x.GetParameters().Length == (p.arg != null ? 1 : dynamicArgs.Length) ? 0 : 1).FirstOrDefault();
                if (m == null) throw new MissingMethodException(p.type, p.method);
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null
                    : p.arg is JsonElement e ? new[] { ViewLoader.Convert(e, ps[0].ParameterType, p.root) }
                    : dynamicArgs.Take(ps.Length).ToArray();
                try { m.Invoke(receiver, args); }
                catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction a in listeners.ToList()) a();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> a in listeners.ToList()) a(arg0);
        }
    }
}
