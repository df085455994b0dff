// Stand-in of the Unity engine: Object.Instantiate. A GameObject (or a component's GameObject) is copied
// with its children and components. The fields copied are those the engine serialises: for the game's
// scripts the public or [SerializeField] fields that are not [NonSerialized] or readonly, of a
// serialisable type (primitives, strings, enums, structs, Objects, arrays and List<T> of them,
// [Serializable] classes); for the stand-in's own components every field. Other fields keep the value
// the new object's constructor gave them. Arrays, lists and plain data classes are copied (not shared);
// references to objects inside the copied hierarchy point at their copies. Any other Object (material,
// ScriptableObject...) is copied member by member. Copies are named "<name>(Clone)". Event listeners that
// call objects of the copied hierarchy call their copies. A prefab that the start builds in code is not
// copied: its builder makes each new one (as it names and places it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    internal static class Cloner
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Assembly s_Engine = typeof(Object).Assembly;
        private static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly Dictionary<Type, List<FieldInfo>> s_FieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3 position, Quaternion rotation, bool hasPosition)
        {
            if ((object)original == null || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");

            GameObject source = original as GameObject;
            if (source == null && original is Component) source = ((Component)original).m_GameObject;
            // A prefab that the start builds in code: its builder makes the copy.
            if (source != null && source.m_Builder != null) return PlayerLoop.BuildCopy(source.m_Builder);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

            if (source == null)
            {
                Object copy = original.MemberwiseCopy();
                copy.TakeNewIdentity();
                map[original] = copy;
                CopyFields(original, copy, map, true);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            SceneData scene = parent != null ? parent.m_GameObject.SceneOf() : PlayerLoop.SceneForNewObject();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CreateShell(source, scene, map, pairs);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map, false);

            Transform src = source.m_Transform;
            Transform t = clone.m_Transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            if (hasPosition)
            {
                t.position = position;
                t.rotation = rotation;
            }
            else if (parent == null || worldStays)
            {
                t.position = src.position;
                t.rotation = src.rotation;
                if (parent != null)
                {
                    Vector3 s = src.lossyScale, ps = parent.lossyScale;
                    t.m_LocalScale = new Vector3(ps.x == 0f ? 0f : s.x / ps.x, ps.y == 0f ? 0f : s.y / ps.y, ps.z == 0f ? 0f : s.z / ps.z);
                }
            }

            PlayerLoop.OnInstantiated(clone);
            if (original is Component) return (Object)map[original];
            return clone;
        }

        // The copied GameObjects and their (still empty) components, linked as the source is.
        private static GameObject CreateShell(GameObject src, SceneData scene, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, src.m_Transform.GetType(), scene);
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.m_Transform, go.m_Transform));
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            go.isStatic = src.isStatic;
            Transform st = src.m_Transform, t = go.m_Transform;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)copy).m_Enabled = b.m_Enabled;
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject cc = CreateShell(child.m_GameObject, null, map, pairs);
                cc.m_Transform.m_Parent = t;
                t.m_Children.Add(cc.m_Transform);
            }
            return go;
        }

        // Fields below the core classes (Object, Component, Behaviour, MonoBehaviour, Transform,
        // ScriptableObject), whose own state is copied by hand.
        private static List<FieldInfo> FieldsOf(Type type)
        {
            List<FieldInfo> list;
            if (s_FieldCache.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && !IsCore(t); t = t.BaseType)
                list.AddRange(t.GetFields(Declared));
            s_FieldCache[type] = list;
            return list;
        }

        private static bool IsCore(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(ScriptableObject) || t == typeof(object);
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map, bool all)
        {
            foreach (FieldInfo f in FieldsOf(src.GetType()))
            {
                if (!all && !IsSerialized(f)) continue;
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
            }
        }

        // What the engine's serialiser gives a new script before its Awake: every serialised field of the
        // game's own types that is still null gets an empty string, array or list, or a new instance of
        // its plain data class (whose fields get the same, a few levels deep); Object references stay null.
        internal static void InitSerialized(object obj, int depth = 0)
        {
            if (depth > 6) return;
            foreach (FieldInfo f in FieldsOf(obj.GetType()))
            {
                if (f.DeclaringType.Assembly == s_Engine || !IsSerialized(f) || f.GetValue(obj) != null) continue;
                Type t = f.FieldType;
                object v = null;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (!typeof(Object).IsAssignableFrom(t) && !t.IsValueType && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    v = Activator.CreateInstance(t);
                    if (!(v is IList) && t.Assembly != s_Engine) InitSerialized(v, depth + 1);
                }
                if (v != null) f.SetValue(obj, v);
            }
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.DeclaringType.Assembly == s_Engine) return true;
            if (f.IsInitOnly || f.IsNotSerialized) return false;
            if (!f.IsPublic && !HasSerializeField(f)) return false;
            return IsSerializableType(f.FieldType);
        }

        private static bool HasSerializeField(FieldInfo f)
        {
            foreach (CustomAttributeData a in f.CustomAttributes)
                if (a.AttributeType.Name == "SerializeField") return true;
            return false;
        }

        private static bool IsSystem(Type t)
        {
            return t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"));
        }

        private static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (IsSystem(t) || t.IsInterface || t.IsAbstract || t.IsGenericTypeDefinition) return false;
            if (t.Assembly == s_Engine) return true;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        // A listener set on the original (the engine's persistent listeners of a prefab) calls the copies
        // of the objects of the copied hierarchy that it names: its target, or what its lambda captured.
        private static Delegate Rebind(Delegate d, Dictionary<object, object> map)
        {
            Delegate[] calls = d.GetInvocationList();
            if (calls.Length > 1)
            {
                Delegate all = null;
                foreach (Delegate c in calls) all = Delegate.Combine(all, Rebind(c, map));
                return all;
            }
            object target = d.Target, mapped;
            if (target == null) return d;
            if (target is Object)
            {
                if (!map.TryGetValue(target, out mapped)) return d;
            }
            else if (target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
            {
                bool changed = false;
                mapped = s_MemberwiseClone.Invoke(target, null);
                foreach (FieldInfo f in target.GetType().GetFields(Declared))
                {
                    object old = f.GetValue(target), copy;
                    if (old is Object && map.TryGetValue(old, out copy)) { f.SetValue(mapped, copy); changed = true; }
                }
                if (!changed) return d;
            }
            else return d;
            return Delegate.CreateDelegate(d.GetType(), mapped, d.Method);
        }

        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (o != null)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (v is Delegate) return Rebind((Delegate)v, map);
            if (t.IsValueType || v is string) return v;
            object done;
            if (map.TryGetValue(v, out done)) return done;
            if (t.IsArray)
            {
                Array a = (Array)v;
                if (a.Rank != 1) return a.Clone();
                Array c = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = c;
                for (int i = 0; i < a.Length; i++) c.SetValue(CopyValue(a.GetValue(i), map), i);
                return c;
            }
            if (t.IsGenericType)
            {
                Type def = t.GetGenericTypeDefinition();
                if (def == typeof(List<>))
                {
                    IList src = (IList)v;
                    IList c = (IList)Activator.CreateInstance(t, src.Count);
                    map[v] = c;
                    foreach (object item in src) c.Add(CopyValue(item, map));
                    return c;
                }
                if (def == typeof(Dictionary<,>) || def == typeof(HashSet<>))
                {
                    Type[] args = t.GetGenericArguments();
                    Type from = def == typeof(HashSet<>)
                        ? typeof(IEnumerable<>).MakeGenericType(args)
                        : typeof(IDictionary<,>).MakeGenericType(args);
                    object c = t.GetConstructor(new Type[] { from }).Invoke(new object[] { v });
                    map[v] = c;
                    return c;
                }
            }
            if (IsSystem(t)) return v;
            // A plain data object of the game or of the stand-in: copied field by field.
            object copy = s_MemberwiseClone.Invoke(v, null);
            map[v] = copy;
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
            {
                foreach (FieldInfo f in bt.GetFields(Declared))
                    f.SetValue(copy, CopyValue(f.GetValue(v), map));
            }
            return copy;
        }
    }
}
