// Stand-in for Unity's GameObject: components, activation with Awake/OnEnable/OnDisable, tags, layers, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool dontDestroy;
        internal bool inScene;
        bool selfActive = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Type transformType = types.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            AddComponentInternal((Component)Activator.CreateInstance(transformType));
            if (!EngineHost.buildingAsset) AttachToScene();
            else isAsset = true;
            foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(string name, bool asset, bool rect)
        {
            this.name = name;
            isAsset = asset;
            AddComponentInternal(rect ? new RectTransform() : new Transform());
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset || !selfActive) return false;
                Transform p = transform.parent;
                return p == null ? inScene : p.gameObject.activeInHierarchy;
            }
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform c in transform.children.ToArray())
                foreach (GameObject g in c.gameObject.SelfAndDescendants()) yield return g;
        }

        internal void AttachToScene()
        {
            if (transform.parent == null && !inScene)
            {
                inScene = true;
                EngineHost.AddRoot(this);
            }
            if (activeInHierarchy) ActivateTree();
        }

        // Runs Awake and OnEnable on every object of this hierarchy that is now active.
        internal void ActivateTree()
        {
            foreach (GameObject g in SelfAndDescendants().ToList())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToList()) (c as Behaviour)?.OnBecameActive();
            }
        }

        public void SetActive(bool value)
        {
            // Calling SetActive on a destroyed object is silently ignored here, whereas Unity
            // throws MissingReferenceException.
            if (value == selfActive || destroyed) return;
            bool wasActive = activeInHierarchy;
            if (!value && wasActive) DeactivateTreeFrom();
            selfActive = value;
            if (value && activeInHierarchy) ActivateTree();
        }

        void DeactivateTreeFrom()
        {
            foreach (GameObject g in SelfAndDescendants().ToList())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToList()) (c as Behaviour)?.OnBecameInactive();
            }
        }

        internal Component AddComponentInternal(Component c)
        {
            c.owner = this;
            c.name = name;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            Component c = (Component)Activator.CreateInstance(type, true);
            AddComponentInternal(c);
            if (activeInHierarchy) (c as Behaviour)?.OnBecameActive();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type)
        {
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            Collect(this, type, includeInactive, list);
            return list.ToArray();
        }
        static void Collect(GameObject g, Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !g.activeSelf) return;
            list.AddRange(g.GetComponents(type));
            foreach (Transform c in g.transform.children) Collect(c.gameObject, type, includeInactive, list);
        }

        public bool CompareTag(string t) { return tag == t; }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour mb) received |= Messages.Call(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) DeactivateTreeFrom();
            foreach (GameObject g in SelfAndDescendants().Reverse().ToList())
            {
                foreach (Component c in g.components.ToList())
                {
                    (c as Behaviour)?.OnDestroyed();
                    c.destroyed = true;
                }
                g.destroyed = true;
            }
            Transform p = transform.parent;
            if (p != null) p.children.Remove(transform);
            EngineHost.RemoveRoot(this);
        }

        public static GameObject Find(string name)
        {
            bool path = name.Contains("/");
            string trimmed = name.TrimStart('/');
            foreach (GameObject root in EngineHost.Roots.ToList())
            {
                if (!root.activeInHierarchy) continue;
                if (path)
                {
                    int slash = trimmed.IndexOf('/');
                    if (root.name != trimmed.Substring(0, slash)) continue;
                    Transform t = root.transform.Find(trimmed.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    continue;
                }
                foreach (GameObject g in root.SelfAndDescendants())
                    if (g.name == name && g.activeInHierarchy) return g;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// A tag that no object carries gives an empty array here, and FindGameObjectWithTag gives
        /// null, even when the tag is not defined; Unity throws for an undefined tag.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineHost.Roots.ToList().SelectMany(r => r.SelfAndDescendants()).Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }
}
