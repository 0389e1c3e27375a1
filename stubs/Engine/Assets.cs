// Plain stand-in for Unity's serialization: which fields are serialized, the empty defaults the
// deserializer leaves, the field copy of Instantiate, JsonUtility, ScriptableObject and
// Resources.Load from the output folder's Resources/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    internal static class Serialization
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || f.Name.Contains('<')) continue;
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)) yield return f;
                }
            }
        }

        static bool Serializable(Type t)
        {
            // Nested collections also pass this check, so fields of type int[][] or
            // List<List<int>> count as serialized, while Unity's serializer skips them.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsPlain(t);
        }

        static bool IsPlain(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
            && (t.IsValueType ? !t.IsPrimitive && !t.IsEnum : t.GetConstructor(Type.EmptyTypes) != null)
            || t.Namespace == "UnityEngine" && t.IsValueType && !t.IsEnum;

        static bool IsNested(Type t) => IsPlain(t) && t.Namespace != "UnityEngine";

        /// <summary>Null strings become "", null arrays and lists empty, null [Serializable] classes new.</summary>
        internal static void FillDefaults(object target, int depth)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value == null)
                {
                    if (t == typeof(string)) value = "";
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                    else if (IsNested(t)) value = Activator.CreateInstance(t);
                    else continue;
                }
                if (IsNested(t)) FillDefaults(value, depth + 1);
                f.SetValue(target, value);
            }
        }

        /// <summary>Instantiate's copy: serialized fields, with references inside the copied tree remapped.</summary>
        internal static void CopySerialized(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string s: return s;
                case Array a:
                    Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                    return copy;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            if (!IsNested(value.GetType())) return value;
            object clone = Activator.CreateInstance(value.GetType());
            CopySerialized(value, clone, map);
            return clone;
        }

        internal static JsonNode ToNode(object value)
        {
            switch (value)
            {
                case null: return null;
                case Object _: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case Enum e: return JsonValue.Create(Convert.ToInt32(e));
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                case IConvertible c when value.GetType().IsPrimitive: return JsonValue.Create(c.ToInt64(null));
                case IList list:
                    var array = new JsonArray();
                    foreach (object item in list) array.Add(ToNode(item));
                    return array;
            }
            var obj = new JsonObject();
            foreach (FieldInfo f in SerializedFields(value.GetType()))
            {
                JsonNode node = ToNode(f.GetValue(value));
                // A field holding a UnityEngine.Object is left out of the JSON, while Unity's
                // JsonUtility.ToJson writes such references as instance IDs.
                if (node != null || !typeof(Object).IsAssignableFrom(f.FieldType)) obj[f.Name] = node;
            }
            return obj;
        }

        internal static object FromNode(JsonNode node, Type type, object existing)
        {
            if (node == null || typeof(Object).IsAssignableFrom(type)) return existing;
            if (type == typeof(string)) return node.GetValue<string>();
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<int>());
            if (type.IsPrimitive) return node.Deserialize(type);
            if (type.IsArray)
            {
                JsonArray items = node.AsArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(FromNode(items[i], type.GetElementType(), null), i);
                return array;
            }
            if (typeof(IList).IsAssignableFrom(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonNode item in node.AsArray()) list.Add(FromNode(item, type.GetGenericArguments()[0], null));
                return list;
            }
            object target = existing ?? Activator.CreateInstance(type);
            Overwrite(node.AsObject(), target);
            return target;
        }

        internal static void Overwrite(JsonObject obj, object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (obj.TryGetPropertyValue(f.Name, out JsonNode node)) f.SetValue(target, FromNode(node, f.FieldType, f.GetValue(target)));
            }
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint) =>
            Serialization.ToNode(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });

        public static T FromJson<T>(string json)
        {
            // Types derived from ScriptableObject are created and filled here, whereas Unity's
            // FromJson rejects them with an exception.
            object target = typeof(ScriptableObject).IsAssignableFrom(typeof(T)) ? ScriptableObject.CreateInstance(typeof(T)) : Activator.CreateInstance(typeof(T));
            FromJsonOverwrite(json, target);
            return (T)target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            Serialization.Overwrite(JsonNode.Parse(json).AsObject(), objectToOverwrite);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            // Neither Awake nor OnEnable is called on the new instance, unlike Unity's
            // CreateInstance.
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialization.FillDefaults(instance, 0);
            return instance;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Type> assetTypes = new Dictionary<string, Type>
        {
            [".controller"] = typeof(RuntimeAnimatorController),
            [".png"] = typeof(Texture2D),
            [".mat"] = typeof(Material),
        };

        static string FileOf(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault(f => !f.EndsWith(".meta"));
        }

        public static Object Load(string path)
        {
            string file = FileOf(path);
            if (file == null) return null;
            return Make(file, assetTypes.TryGetValue(Path.GetExtension(file), out Type t) ? t : typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            string file = FileOf(path);
            // T is created from any file found, even a file of another kind, while Unity's Load<T>
            // returns null when the asset at the path is not a T.
            return file == null ? null : Make(file, typeof(T)) as T;
        }

        /// <summary>
        /// For anything other than a ScriptableObject the file's content is never read: the asset
        /// is a new empty instance that carries only the file name, where Unity loads the imported
        /// data; a ScriptableObject is filled from the file as JSON.
        /// </summary>
        static Object Make(string file, Type type)
        {
            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                asset = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
            }
            else asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }
    }
}
