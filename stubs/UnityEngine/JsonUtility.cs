// Stand-in for Unity's JsonUtility: public and [SerializeField] fields, nested [Serializable] classes, lists and
// arrays, enums as numbers; hands on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            return t.GetFields(Members).Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly);
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return ToNode(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }

        static JsonNode ToNode(object v)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsEnum) return JsonValue.Create(System.Convert.ToInt64(v));
            if (v is string s) return JsonValue.Create(s);
            if (t.IsPrimitive) return JsonValue.Create(JsonSerializer.SerializeToElement(v, t));
            if (v is Object o) return new JsonObject { ["instanceID"] = o.GetInstanceID() };
            if (v is IList list) return new JsonArray(list.Cast<object>().Select(ToNode).ToArray());
            var node = new JsonObject();
            // Fields are walked for any class, whether or not it carries [Serializable], whereas
            // Unity leaves out fields whose custom class type lacks that attribute.
            foreach (FieldInfo f in Fields(t))
            {
                object fv = f.GetValue(v);
                if (fv == null && f.FieldType == typeof(string)) fv = "";
                if (fv == null && !f.FieldType.IsValueType && f.FieldType.GetConstructor(Type.EmptyTypes) != null && !typeof(Object).IsAssignableFrom(f.FieldType))
                    fv = Activator.CreateInstance(f.FieldType);
                node[f.Name] = ToNode(fv);
            }
            return node;
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // Malformed text throws the JsonException of System.Text.Json here, whereas Unity's
            // FromJson reports a parse error as an ArgumentException.
            return FromNode(JsonNode.Parse(json), type);
        }

        static object FromNode(JsonNode n, Type type)
        {
            if (n == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsEnum) return Enum.ToObject(type, n.GetValue<JsonElement>().GetInt64());
            if (type == typeof(string)) return n is JsonValue sv && sv.GetValue<JsonElement>().ValueKind == JsonValueKind.String ? sv.GetValue<string>() : n.ToJsonString();
            if (type.IsPrimitive) return n.GetValue<JsonElement>().Deserialize(type);
            if (typeof(Object).IsAssignableFrom(type)) return null;
            if (ViewLoader.ListElement(type) != null) return ViewLoader.MakeList(type, n.AsArray(), (x, el) => FromNode((JsonNode)x, el));
            if (!(n is JsonObject obj)) return n.GetValue<JsonElement>().Deserialize(type);
            object result = type.IsValueType || type.GetConstructor(Members, Type.EmptyTypes) != null ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            foreach (FieldInfo f in Fields(type))
                if (obj.TryGetPropertyValue(f.Name, out JsonNode fn)) f.SetValue(result, FromNode(fn, f.FieldType));
            return result;
        }
    }
}
