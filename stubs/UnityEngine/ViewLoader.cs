// Part of the engine stand-in (no Unity counterpart): turns a view file (the JSON form of a prefab, see DESIGN.md
// "Views") into a GameObject asset, and copies a hierarchy for Instantiate as Unity's serialization would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Turns a JSON view into a GameObject tree and copies a hierarchy for Instantiate, a job Unity
    /// does with prefabs and has no public class for.
    /// </summary>
    public static class ViewLoader
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            t = assemblies.Select(a => a.GetType(name)).FirstOrDefault(x => x != null)
                ?? assemblies.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                    .FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
            return types[name] = t;
        }

        /// <summary>The element type of a List&lt;T&gt; or array type, or null for any other type.</summary>
        internal static Type ListElement(Type type)
        {
            if (type.IsArray) return type.GetElementType();
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        /// <summary>Builds a List&lt;T&gt; or an array of the given type from its elements, each made by convert.</summary>
        internal static object MakeList(Type type, IEnumerable items, Func<object, Type, object> convert)
        {
            Type el = ListElement(type);
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(el));
            foreach (object x in items) list.Add(convert(x, el));
            if (!type.IsArray) return list;
            Array arr = Array.CreateInstance(el, list.Count);
            list.CopyTo(arr, 0);
            return arr;
        }

        public static GameObject Load(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                var pending = new List<(Component c, JsonElement e)>();
                GameObject root = Build(doc.RootElement, null, false, pending);
                foreach (var (c, e) in pending)
                    foreach (JsonProperty p in e.EnumerateObject())
                        if (p.Name != "type") SetMember(c, p.Name, p.Value, root);
                return root;
            }
        }

        static GameObject Build(JsonElement e, Transform parent, bool rect, List<(Component, JsonElement)> pending)
        {
            string layer = Str(e, "layer");
            rect |= layer == "UI";
            var go = new GameObject(Str(e, "name") ?? "GameObject", true, rect);
            if (layer != null) go.layer = LayerMask.NameToLayer(layer);
            if (!string.IsNullOrEmpty(Str(e, "tag"))) go.tag = Str(e, "tag");
            if (e.TryGetProperty("active", out JsonElement a) && a.ValueKind == JsonValueKind.False) go.SetActive(false);
            Transform t = go.transform;
            if (e.TryGetProperty("position", out JsonElement pos)) t.localPosition = (Vector3)Convert(pos, typeof(Vector3), null);
            if (e.TryGetProperty("scale", out JsonElement sc)) t.localScale = (Vector3)Convert(sc, typeof(Vector3), null);
            if (e.TryGetProperty("rotation", out JsonElement rot)) t.localEulerAngles = (Vector3)Convert(rot, typeof(Vector3), null);
            if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
            if (e.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement ce in comps.EnumerateArray())
                {
                    Type type = FindType(ce.GetProperty("type").GetString()) ?? throw new Exception("view: unknown component type " + ce.GetProperty("type").GetString());
                    Component c = typeof(Transform).IsAssignableFrom(type) ? t : go.AddComponentInternal((Component)Activator.CreateInstance(type, true));
                    pending.Add((c, ce));
                }
            if (e.TryGetProperty("children", out JsonElement kids))
                foreach (JsonElement k in kids.EnumerateArray()) Build(k, t, rect, pending);
            return go;
        }

        static string Str(JsonElement e, string key)
        {
            return e.TryGetProperty(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
        }

        /// <summary>Sets a field or property by name from its JSON value; object references are paths from the view's root.</summary>
        public static void SetMember(object target, string name, JsonElement value, GameObject root)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, Convert(value, f.FieldType, root, f.GetValue(target))); return; }
                PropertyInfo p = t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, root, p.GetValue(target))); return; }
            }
            throw new Exception("view: " + target.GetType().Name + " has no member " + name);
        }

        public static GameObject FindPath(GameObject root, string path)
        {
            if (string.IsNullOrEmpty(path)) return root;
            Transform t = root.transform.Find(path);
            if (t == null) throw new Exception("view: no object at path " + path + " under " + root.name);
            return t.gameObject;
        }

        public static object Convert(JsonElement v, Type type, GameObject root, object current = null)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(GameObject)) return FindPath(root, v.GetString());
            if (typeof(Component).IsAssignableFrom(type) || (type.IsInterface && v.ValueKind == JsonValueKind.String))
                return FindPath(root, v.GetString()).GetComponent(type);
            if (typeof(UnityEventBase).IsAssignableFrom(type))
            {
                var ev = (UnityEventBase)(current ?? Activator.CreateInstance(type));
                foreach (JsonElement call in v.EnumerateArray())
                {
                    string[] parts = call.GetProperty("call").GetString().Split('.');
                    string path = call.TryGetProperty("target", out JsonElement tp) ? tp.GetString() : "";
                    object arg = call.TryGetProperty("arg", out JsonElement ae) ? (object)ae.Clone() : null;
                    ev.AddPersistent(FindPath(root, path), root, string.Join(".", parts.Take(parts.Length - 1)), parts.Last(), arg);
                }
                return ev;
            }
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(v.GetString(), type);
            if (ListElement(type) != null) return MakeList(type, v.EnumerateArray(), (x, el) => Convert((JsonElement)x, el, root));
            if (v.ValueKind == JsonValueKind.Array)
            {
                float[] n = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                float N(int i) { return i < n.Length ? n[i] : (type == typeof(Color) && i == 3 ? 1f : 0f); }
                if (type == typeof(Vector2)) return new Vector2(N(0), N(1));
                if (type == typeof(Vector3)) return new Vector3(N(0), N(1), N(2));
                if (type == typeof(Vector4)) return new Vector4(N(0), N(1), N(2), N(3));
                if (type == typeof(Quaternion)) return Quaternion.Euler(N(0), N(1), N(2));
                if (type == typeof(Color)) return new Color(N(0), N(1), N(2), N(3));
                if (type == typeof(Rect)) return new Rect(N(0), N(1), N(2), N(3));
                if (type == typeof(LayerMask)) return (LayerMask)v.EnumerateArray().Aggregate(0, (m, x) => m | 1 << LayerMask.NameToLayer(x.GetString()));
            }
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt32());
            if (type == typeof(LayerMask)) return (LayerMask)v.GetInt32();
            if (v.ValueKind == JsonValueKind.Object)
            {
                object o = current ?? Activator.CreateInstance(type);
                foreach (JsonProperty p in v.EnumerateObject()) SetMember(o, p.Name, p.Value, root);
                return o;
            }
            if (type == typeof(object)) return v.Clone();
            return JsonSerializer.Deserialize(v.GetRawText(), type);
        }
    }

    // Copies a hierarchy as Unity's Instantiate does: serialized fields of the game's components, every field of the
    // engine's own, with references into the hierarchy pointed at the copies.
    internal static class Cloner
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly string[] structural = { "children", "parentTransform", "owner", "awoken", "enabledCalled", "started", "destroyed" };

        internal static GameObject CloneHierarchy(GameObject source)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObjects(source, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);
            return copy;
        }

        static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false, src.transform is RectTransform) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf) go.SetActive(false);
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) { go.transform.parentTransform = parent; parent.children.Add(go.transform); }
            foreach (Component c in src.components)
                if (!(c is Transform) && !c.destroyed)
                    map[c] = go.AddComponentInternal((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in src.transform.children) CopyObjects(child.gameObject, go.transform, map);
            return go;
        }

        static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Members))
                {
                    if (f.IsInitOnly || structural.Contains(f.Name) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!IsEngine(t) && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (!IsEngine(t) && !Serializable(f.FieldType)) continue;
                    f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map));
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsEngine(t)) return true;
            // A nested container counts here when its innermost element does, so a List<List<int>>
            // field is copied into the clone. Unity does not serialize nested lists or jagged
            // arrays, so after its Instantiate such a field holds whatever the clone's own
            // initializer gave it.
            if (ViewLoader.ListElement(t) != null) return Serializable(ViewLoader.ListElement(t));
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object Copy(object v, Type type, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (v is UnityEventBase ev) return ev.CloneFor(x => map.TryGetValue(x, out object m) ? (GameObject)m : x);
            if (v is Delegate) return null;
            if (ViewLoader.ListElement(v.GetType()) != null) return ViewLoader.MakeList(v.GetType(), (IList)v, (x, el) => Copy(x, el, map));
            Type vt = v.GetType();
            if (vt.IsValueType && IsEngine(vt)) return v;
            if (vt.IsDefined(typeof(SerializableAttribute), false) && vt.GetConstructor(Type.EmptyTypes) != null && !vt.IsValueType)
            {
                object copy = Activator.CreateInstance(vt);
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }
    }
}
