// Stand-in of the FullSerializer library: which fields and properties of a type are saved, and
// reading/writing them. Saved: instance fields that are public or marked [SerializeField] (not
// readonly, not [NonSerialized]), and auto-properties with a public getter and any setter; base
// class members first.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace FullSerializer
{
    internal sealed class fsMember
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, List<fsMember>> s_cache = new Dictionary<Type, List<fsMember>>();

        readonly FieldInfo m_field;
        readonly PropertyInfo m_property;

        fsMember(FieldInfo field, PropertyInfo property)
        {
            m_field = field;
            m_property = property;
        }

        public string Name
        {
            get { return m_field != null ? m_field.Name : m_property.Name; }
        }

        public Type MemberType
        {
            get { return m_field != null ? m_field.FieldType : m_property.PropertyType; }
        }

        public object Read(object owner)
        {
            return m_field != null ? m_field.GetValue(owner) : m_property.GetValue(owner, null);
        }

        public void Write(object owner, object value)
        {
            if (m_field != null)
            {
                m_field.SetValue(owner, value);
            }
            else
            {
                m_property.SetValue(owner, value, null);
            }
        }

        public static List<fsMember> Of(Type type)
        {
            lock (s_cache)
            {
                List<fsMember> members;
                if (!s_cache.TryGetValue(type, out members))
                {
                    members = new List<fsMember>();
                    Collect(type, members);
                    s_cache[type] = members;
                }
                return members;
            }
        }

        static void Collect(Type type, List<fsMember> members)
        {
            if (type == null || type == typeof(object) || type == typeof(ValueType))
            {
                return;
            }
            Collect(type.BaseType, members);

            foreach (FieldInfo field in type.GetFields(Declared))
            {
                if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsDefined(typeof(CompilerGeneratedAttribute), false))
                {
                    continue;
                }
                // Only public or [SerializeField] fields are kept. FullSerializer also honours its
                // own [fsProperty] and [fsIgnore] attributes, which this stub ignores.
                if (field.IsPublic || field.IsDefined(typeof(UnityEngine.SerializeField), true))
                {
                    members.Add(new fsMember(field, null));
                }
            }

            foreach (PropertyInfo property in type.GetProperties(Declared))
            {
                MethodInfo getter = property.GetGetMethod(true);
                if (getter == null || !getter.IsPublic || property.GetSetMethod(true) == null || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                if (type.GetField("<" + property.Name + ">k__BackingField", Declared) == null)
                {
                    continue;
                }
                members.Add(new fsMember(null, property));
            }
        }
    }
}
