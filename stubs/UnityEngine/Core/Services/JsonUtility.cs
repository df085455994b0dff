// Stand-in of the Unity engine: JsonUtility. Serialises like the engine: the public fields and the
// [SerializeField] private fields (base class first) of [Serializable] classes and structs, nested, with
// lists and arrays of them, enums as ints; a null nested object, string or list is written empty.
// The JSON text itself is read and written by System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's JsonUtility, this stub has no ToJson overload with prettyPrint, no
    /// FromJson(string, Type) and no FromJsonOverwrite; only these two calls exist.
    /// </summary>
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            Type type = obj.GetType();
            if (!IsSerializableObjectType(type))
                throw new ArgumentException("JSON must represent an object type.");
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    WriteObject(w, obj, type, 0);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            Type type = typeof(T);
            if (!IsSerializableObjectType(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    throw new ArgumentException("JSON must represent an object type.");
                object obj = CreateInstance(type);
                obj = ReadObject(doc.RootElement, obj, type, 0);
                return (T)obj;
            }
        }

        // ---- which fields and types take part ----

        static bool IsSerializableObjectType(Type t)
            => !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !t.IsArray && !t.IsAbstract && !t.IsInterface
               && !IsList(t) && (t.IsClass || (t.IsValueType && !t.IsPrimitive));

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool IsSimple(Type t)
            => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal);

        static bool IsNestedObjectType(Type t)
            => !IsSimple(t) && !t.IsArray && !IsList(t) && !t.IsAbstract && !t.IsInterface
               && !typeof(UnityEngine.Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
               && !IsSystemType(t) && t.IsDefined(typeof(SerializableAttribute), false);

        // The runtime's own types (Dictionary, HashSet...) are [Serializable] too, but the engine skips them.
        static bool IsSystemType(Type t) => t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System.", StringComparison.Ordinal));

        static bool IsElementType(Type t) => IsSimple(t) || IsNestedObjectType(t);

        static bool IsFieldTypeSupported(Type t)
        {
            if (IsSimple(t) || IsNestedObjectType(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            if (IsList(t)) return IsElementType(t.GetGenericArguments()[0]);
            return false;
        }

        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            if (s_Fields.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!IsFieldTypeSupported(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            s_Fields[type] = list;
            return list;
        }

        static object CreateInstance(Type type)
        {
            if (type.IsValueType) return Activator.CreateInstance(type);
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) return ctor.Invoke(null);
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        // ---- writing ----

        static void WriteObject(Utf8JsonWriter w, object obj, Type type, int depth)
        {
            ISerializationCallbackReceiver cb = obj as ISerializationCallbackReceiver;
            if (cb != null) cb.OnBeforeSerialize();
            w.WriteStartObject();
            foreach (FieldInfo f in SerializedFields(type))
            {
                if (depth >= MaxDepth && IsNestedObjectType(f.FieldType)) continue;
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object value, Type type, int depth)
        {
            if (type == typeof(string)) { w.WriteStringValue((string)value ?? ""); return; }
            if (type == typeof(bool)) { w.WriteBooleanValue((bool)value); return; }
            if (type.IsEnum) { w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture)); return; }
            if (type == typeof(char)) { w.WriteNumberValue((char)value); return; }
            if (type == typeof(float)) { WriteFloat(w, (float)value); return; }
            if (type == typeof(double)) { WriteDouble(w, (double)value); return; }
            if (type == typeof(decimal)) { w.WriteNumberValue((decimal)value); return; }
            if (type == typeof(ulong)) { w.WriteNumberValue((ulong)value); return; }
            if (type.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture)); return; }
            if (type.IsArray || IsList(type))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                w.WriteStartArray();
                if (value != null)
                    foreach (object item in (IEnumerable)value)
                    {
                        if (IsNestedObjectType(et) && depth + 1 >= MaxDepth) break;
                        WriteValue(w, item, et, depth + 1);
                    }
                w.WriteEndArray();
                return;
            }
            // A nested object; null is written as a default one.
            if (value == null) value = CreateInstance(type);
            WriteObject(w, value, type, depth + 1);
        }

        static void WriteFloat(Utf8JsonWriter w, float f)
        {
            if (float.IsNaN(f) || float.IsInfinity(f)) w.WriteStringValue(f.ToString(CultureInfo.InvariantCulture));
            else w.WriteRawValue(f.ToString("R", CultureInfo.InvariantCulture));
        }

        static void WriteDouble(Utf8JsonWriter w, double d)
        {
            if (double.IsNaN(d) || double.IsInfinity(d)) w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
            else w.WriteRawValue(d.ToString("R", CultureInfo.InvariantCulture));
        }

        // ---- reading ----

        // Fields missing from the JSON keep the values the constructor gave them.
        static object ReadObject(JsonElement e, object obj, Type type, int depth)
        {
            foreach (FieldInfo f in SerializedFields(type))
            {
                JsonElement v;
                if (!e.TryGetProperty(f.Name, out v)) continue;
                if (depth >= MaxDepth && IsNestedObjectType(f.FieldType)) continue;
                object current = f.GetValue(obj);
                f.SetValue(obj, ReadValue(v, f.FieldType, current, depth));
            }
            ISerializationCallbackReceiver cb = obj as ISerializationCallbackReceiver;
            if (cb != null) cb.OnAfterDeserialize();
            return obj;
        }

        static object ReadValue(JsonElement v, Type type, object current, int depth)
        {
            if (type == typeof(string))
                return v.ValueKind == JsonValueKind.String ? v.GetString() : (v.ValueKind == JsonValueKind.Null ? "" : v.GetRawText());
            if (type == typeof(bool))
                return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (type.IsEnum)
            {
                if (v.ValueKind == JsonValueKind.String) return Enum.Parse(type, v.GetString());
                return Enum.ToObject(type, (long)Number(v));
            }
            if (type == typeof(float)) return (float)Number(v);
            if (type == typeof(double)) return Number(v);
            if (type == typeof(decimal)) return (decimal)Number(v);
            if (type == typeof(ulong)) return v.ValueKind == JsonValueKind.Number && v.TryGetUInt64(out ulong u) ? u : (ulong)Number(v);
            if (type.IsPrimitive)
            {
                long l;
                object n = v.ValueKind == JsonValueKind.Number && v.TryGetInt64(out l) ? l : (long)Number(v);
                return Convert.ChangeType(n, type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray || IsList(type))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                if (v.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement item in v.EnumerateArray())
                        items.Add(ReadValue(item, et, null, depth + 1));
                if (!type.IsArray) return items;
                Array arr = Array.CreateInstance(et, items.Count);
                items.CopyTo(arr, 0);
                return arr;
            }
            object obj = current ?? CreateInstance(type);
            if (v.ValueKind != JsonValueKind.Object) return obj;
            return ReadObject(v, obj, type, depth + 1);
        }

        static double Number(JsonElement v)
        {
            if (v.ValueKind == JsonValueKind.Number) return v.GetDouble();
            if (v.ValueKind == JsonValueKind.String)
                return double.Parse(v.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture);
            if (v.ValueKind == JsonValueKind.True) return 1;
            return 0;
        }
    }
}
