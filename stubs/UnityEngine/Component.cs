// Stand-in for Unity's Component, Behaviour and MonoBehaviour: messages found by reflection, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public bool CompareTag(string t) { return owner.CompareTag(t); }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            // Destroying a Transform here destroys its whole game object; Unity refuses to destroy
            // a Transform, logs an error and leaves the object in place.
            if (this is Transform) { owner.DestroyNow(); return; }
            if (this is Behaviour b) { b.OnBecameInactive(); b.OnDestroyed(); }
            destroyed = true;
            owner.components.Remove(this);
        }
    }

    public partial class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, enabledCalled, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (owner == null || !owner.activeInHierarchy || !awoken) return;
                if (value) { enabledCalled = true; Messages.Call(this, "OnEnable"); }
                else if (enabledCalled) { enabledCalled = false; Messages.Call(this, "OnDisable"); }
            }
        }
        public bool isActiveAndEnabled { get { return isEnabled && owner != null && owner.activeInHierarchy; } }

        internal virtual void OnBecameActive()
        {
            if (destroyed) return;
            if (!awoken)
            {
                awoken = true;
                EngineHost.Register(this);
                Messages.Call(this, "Awake");
            }
            if (isEnabled && !enabledCalled && !destroyed && owner.activeInHierarchy)
            {
                enabledCalled = true;
                Messages.Call(this, "OnEnable");
            }
        }

        internal virtual void OnBecameInactive()
        {
            if (enabledCalled)
            {
                enabledCalled = false;
                Messages.Call(this, "OnDisable");
            }
            (this as MonoBehaviour)?.StopAllCoroutines();
        }

        internal void OnDestroyed()
        {
            if (awoken && !destroyed) Messages.Call(this, "OnDestroy");
            EngineHost.Unregister(this);
        }
    }

    public partial class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineHost.StartCoroutine(this, routine);
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
            return StartCoroutine(routine);
        }
        public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time); }

        public static void print(object message) { Debug.Log(message); }
    }

    // Finds and calls Unity's message methods by name, whatever their access.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            if (found == null && argCount == 1) found = Find(type, name, 0);
            cache[key] = found;
            return found;
        }

        internal static bool Has(Type type, string name) { return Find(type, name, 0) != null; }

        // Calls the message; an IEnumerator result runs as a coroutine. Exceptions are logged, as Unity does.
        internal static bool Call(Behaviour target, string name, object arg = null)
        {
            if (!(target is MonoBehaviour mb)) return false;
            MethodInfo m = Find(target.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return false;
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
                object result = m.Invoke(target, args);
                // Any message that returns IEnumerator runs as a coroutine here, Awake and
                // OnEnable included; Unity runs Start that way but never Awake.
                if (result is IEnumerator e && mb.gameObject.activeInHierarchy) EngineHost.StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
            return true;
        }
    }
}
