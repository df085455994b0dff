// Stand-in of the Unity engine: reads a .prefab file (the JSON form documented in Resources.cs) into a
// template GameObject that is in no scene and never runs. Component types are found by name across
// the loaded assemblies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine.StandIn
{
    internal static class PrefabReader
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        private sealed class PendingFields
        {
            internal object target;
            internal JsonElement fields;
        }

        internal static GameObject Read(string json, string defaultName)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                List<PendingFields> pending = new List<PendingFields>();
                GameObject root = Build(doc.RootElement, defaultName, pending);
                foreach (PendingFields p in pending) SetMembers(p.target, p.fields, root);
                return root;
            }
        }

        private static GameObject Build(JsonElement e, string defaultName, List<PendingFields> pending)
        {
            JsonElement v;
            string name = e.TryGetProperty("name", out v) ? v.GetString() : defaultName;
            GameObject go = new GameObject(name, typeof(Transform), null);
            if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
            if (e.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
            if (e.TryGetProperty("active", out v)) go.m_ActiveSelf = v.GetBoolean();
            if (e.TryGetProperty("components", out v))
            {
                foreach (JsonElement c in v.EnumerateArray())
                {
                    string typeName = c.ValueKind == JsonValueKind.String ? c.GetString() : c.GetProperty("type").GetString();
                    Type type = FindType(typeName);
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                    {
                        Debug.LogError("Prefab '" + name + "': no component type named " + typeName);
                        continue;
                    }
                    Component comp = go.GetComponent(type);
                    if (comp == null || !(comp is Transform)) comp = go.AddComponent(type);
                    if (comp == null || c.ValueKind != JsonValueKind.Object) continue;
                    JsonElement f;
                    if (c.TryGetProperty("enabled", out f) && comp is Behaviour) ((Behaviour)comp).m_Enabled = f.GetBoolean();
                    if (c.TryGetProperty("fields", out f))
                    {
                        PendingFields p = new PendingFields();
                        p.target = comp;
                        p.fields = f.Clone();
                        pending.Add(p);
                    }
                }
            }
            Transform t = go.m_Transform;
            if (e.TryGetProperty("position", out v)) t.m_LocalPosition = (Vector3)Convert(v, typeof(Vector3), null);
            // Rotation is read as Euler angles in degrees, while a prefab saved by Unity stores
            // the local rotation as a quaternion in YAML.
            if (e.TryGetProperty("rotation", out v)) t.m_LocalRotation = Quaternion.Euler((Vector3)Convert(v, typeof(Vector3), null));
            if (e.TryGetProperty("scale", out v)) t.m_LocalScale = (Vector3)Convert(v, typeof(Vector3), null);
            if (e.TryGetProperty("children", out v))
            {
                foreach (JsonElement c in v.EnumerateArray())
                {
                    GameObject child = Build(c, "GameObject", pending);
                    child.m_Transform.m_Parent = t;
                    t.m_Children.Add(child.m_Transform);
                }
            }
            return go;
        }

        // A type by full name, else by simple name, in any loaded assembly.
        internal static Type FindType(string name)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found) && found != null) return found;
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly a in assemblies)
            {
                found = a.GetType(name, false);
                if (found != null) break;
            }
            if (found == null)
            {
                foreach (Assembly a in assemblies)
                {
                    if (a.IsDynamic) continue;
                    Type[] types;
                    try { types = a.GetTypes(); }
                    catch (ReflectionTypeLoadException ex) { types = ex.Types; }
                    foreach (Type t in types)
                    {
                        if (t != null && t.Name == name && typeof(Object).IsAssignableFrom(t)) { found = t; break; }
                    }
                    if (found != null) break;
                }
            }
            s_Types[name] = found;
            return found;
        }

        private static void SetMembers(object target, JsonElement fields, GameObject root)
        {
            Type type = target.GetType();
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                FieldInfo f = FindField(type, p.Name);
                if (f != null)
                {
                    f.SetValue(target, Convert(p.Value, f.FieldType, root));
                    continue;
                }
                // A writable property is set when no field has the name; Unity's serialiser never
                // sets properties when it loads a prefab, only serialised fields.
                PropertyInfo prop = type.GetProperty(p.Name, Members);
                if (prop != null && prop.CanWrite)
                {
                    prop.SetValue(target, Convert(p.Value, prop.PropertyType, root));
                    continue;
                }
                Debug.LogError("Prefab: " + type.Name + " has no field " + p.Name);
            }
        }

        private static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                // This finds private instance fields whether or not they carry [SerializeField],
                // so the file can set any private field; Unity fills a private field only when it
                // has that attribute.
                FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        private static object Convert(JsonElement v, Type type, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            JsonElement r;
            if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("ref", out r) && root != null)
                return Reference(root, r.GetString(), type);
            if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("asset", out r))
                return Resources.Load(r.GetString(), type);
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type.IsEnum)
            {
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt64());
            }
            if (type.IsPrimitive || type == typeof(decimal))
                return System.Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                Array a = Array.CreateInstance(et, v.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in v.EnumerateArray()) a.SetValue(Convert(item, et, root), i++);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in v.EnumerateArray()) list.Add(Convert(item, et, root));
                return list;
            }
            // A class with no parameterless constructor is made bare, as the engine's serialiser does:
            // the file gives its fields.
            object obj = type.IsValueType || type.GetConstructor(Members, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            if (v.ValueKind == JsonValueKind.Array)
            {
                // [x, y, z(, w)] or [r, g, b(, a)]: the struct's public fields in order.
                FieldInfo[] fs = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
                int i = 0;
                foreach (JsonElement item in v.EnumerateArray())
                {
                    if (i >= fs.Length) break;
                    fs[i].SetValue(obj, Convert(item, fs[i].FieldType, root));
                    i++;
                }
                return obj;
            }
            SetMembers(obj, v, root);
            return obj;
        }

        // {"ref": "a/b"}: the object at that path under the prefab's root ("" is the root itself),
        // or its component of the field's type.
        private static object Reference(GameObject root, string path, Type type)
        {
            Transform t = string.IsNullOrEmpty(path) || path == "." ? root.m_Transform : root.m_Transform.Find(path);
            if (t == null)
            {
                Debug.LogError("Prefab '" + root.name + "': no object at " + path);
                return null;
            }
            if (type == typeof(GameObject) || type == typeof(Object)) return t.m_GameObject;
            return t.m_GameObject.GetComponent(type);
        }
    }
}
