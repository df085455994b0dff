// Stand-in of the FullSerializer library: fsSerializer, objects to fsData and back by reflection.
// Handles primitives, strings, enums (by name), arrays, lists and other collections, dictionaries
// (a JSON object when keys are strings, enums or integers, else a list of {"Key","Value"}), nested
// classes and structs (the members fsMember picks, e.g. Vector3 as x/y/z), and values whose runtime
// type differs from the declared one ({..., "$type":"Name"} or {"$content":value,"$type":"Name"}).
// References to engine objects (UnityEngine.Object) are written as null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace FullSerializer
{
    public class fsSerializer
    {
        const string TypeKey = "$type";
        const string ContentKey = "$content";
        const int MaxDepth = 256;

        static readonly Dictionary<string, Type> s_typesByName = new Dictionary<string, Type>();

        // Serialising

        public fsResult TrySerialize(Type storageType, object instance, out fsData data)
        {
            try
            {
                data = Serialize(storageType ?? typeof(object), instance, 0);
                return fsResult.Success;
            }
            catch (Exception e)
            {
                data = fsData.Null;
                return fsResult.Fail(e.Message);
            }
        }

        fsData Serialize(Type declared, object value, int depth)
        {
            if (value == null || value is UnityEngine.Object)
            {
                return fsData.Null;
            }
            // Cycles are not tracked, so a cyclic graph recurses until this exception past depth
            // 256, and TrySerialize then reports a failure. FullSerializer can instead write a
            // repeated object as a $ref to its $id.
            if (depth > MaxDepth)
            {
                throw new InvalidOperationException("Object graph too deep (a cycle?) at " + declared);
            }

            Type runtime = value.GetType();
            fsData data = SerializeAs(runtime, value, depth);

            if (runtime == declared || Nullable.GetUnderlyingType(declared) == runtime)
            {
                return data;
            }
            Dictionary<string, fsData> wrapped = new Dictionary<string, fsData>();
            if (data.Type == fsDataType.Object)
            {
                foreach (KeyValuePair<string, fsData> pair in data.AsDictionary)
                {
                    wrapped[pair.Key] = pair.Value;
                }
            }
            else
            {
                wrapped[ContentKey] = data;
            }
            wrapped[TypeKey] = new fsData(runtime.FullName);
            return new fsData(wrapped);
        }

        /// <summary>
        /// No custom converters are consulted here, so every type takes one of the fixed cases
        /// below, whereas FullSerializer first looks for converters registered with AddConverter or
        /// named in [fsObject].
        /// </summary>
        fsData SerializeAs(Type type, object value, int depth)
        {
            if (value is string)
            {
                return new fsData((string)value);
            }
            if (value is bool)
            {
                return new fsData((bool)value);
            }
            if (value is char)
            {
                return new fsData(value.ToString());
            }
            if (type.IsEnum)
            {
                return new fsData(value.ToString());
            }
            if (value is float)
            {
                return new fsData(double.Parse(((float)value).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
            }
            if (value is double || value is decimal)
            {
                return new fsData(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
            if (value is ulong)
            {
                ulong big = (ulong)value;
                return big <= long.MaxValue ? new fsData((long)big) : new fsData((double)big);
            }
            if (type.IsPrimitive)
            {
                return new fsData(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            if (value is DateTime)
            {
                return new fsData(((DateTime)value).ToString("o", CultureInfo.InvariantCulture));
            }
            if (value is Guid)
            {
                return new fsData(value.ToString());
            }

            if (type.IsArray)
            {
                Type element = type.GetElementType();
                List<fsData> items = new List<fsData>();
                foreach (object item in (Array)value)
                {
                    items.Add(Serialize(element, item, depth + 1));
                }
                return new fsData(items);
            }

            Type[] pairTypes = DictionaryTypes(type);
            if (pairTypes != null)
            {
                return SerializeDictionary((IEnumerable)value, pairTypes[0], pairTypes[1], depth);
            }

            Type itemType = CollectionItemType(type);
            if (itemType != null)
            {
                List<fsData> items = new List<fsData>();
                foreach (object item in (IEnumerable)value)
                {
                    items.Add(Serialize(itemType, item, depth + 1));
                }
                return new fsData(items);
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
            {
                Type[] args = type.GetGenericArguments();
                Dictionary<string, fsData> pair = new Dictionary<string, fsData>();
                pair["Key"] = Serialize(args[0], type.GetProperty("Key").GetValue(value, null), depth + 1);
                pair["Value"] = Serialize(args[1], type.GetProperty("Value").GetValue(value, null), depth + 1);
                return new fsData(pair);
            }

            // No $version key is written, even for a class marked [fsObject("version")], unlike
            // FullSerializer, which records that version so older data can be migrated.
            Dictionary<string, fsData> fields = new Dictionary<string, fsData>();
            foreach (fsMember member in fsMember.Of(type))
            {
                fields[member.Name] = Serialize(member.MemberType, member.Read(value), depth + 1);
            }
            return new fsData(fields);
        }

        fsData SerializeDictionary(IEnumerable dictionary, Type keyType, Type valueType, int depth)
        {
            if (IsTextKey(keyType))
            {
                Dictionary<string, fsData> dict = new Dictionary<string, fsData>();
                foreach (object entry in dictionary)
                {
                    DictionaryEntry pair = ToEntry(entry);
                    dict[Convert.ToString(pair.Key, CultureInfo.InvariantCulture)] = Serialize(valueType, pair.Value, depth + 1);
                }
                return new fsData(dict);
            }
            List<fsData> list = new List<fsData>();
            foreach (object entry in dictionary)
            {
                DictionaryEntry pair = ToEntry(entry);
                Dictionary<string, fsData> item = new Dictionary<string, fsData>();
                item["Key"] = Serialize(keyType, pair.Key, depth + 1);
                item["Value"] = Serialize(valueType, pair.Value, depth + 1);
                list.Add(new fsData(item));
            }
            return new fsData(list);
        }

        static DictionaryEntry ToEntry(object entry)
        {
            if (entry is DictionaryEntry)
            {
                return (DictionaryEntry)entry;
            }
            Type type = entry.GetType();
            return new DictionaryEntry(type.GetProperty("Key").GetValue(entry, null), type.GetProperty("Value").GetValue(entry, null));
        }

        // Deserialising

        public fsResult TryDeserialize<T>(fsData data, ref T instance)
        {
            object boxed = instance;
            fsResult result = TryDeserialize(data, typeof(T), ref boxed);
            if (result.Succeeded)
            {
                instance = boxed == null ? default(T) : (T)boxed;
            }
            return result;
        }

        /// <summary>
        /// Fills instance when it already is an object of the stored type, else makes a new one.
        /// Fails when the data cannot be read as that type; member-level problems are warnings.
        /// </summary>
        public fsResult TryDeserialize(fsData data, Type storageType, ref object instance)
        {
            fsResult result = fsResult.Success;
            try
            {
                object existing = instance != null && storageType.IsInstanceOfType(instance) ? instance : null;
                instance = Deserialize(data, storageType, existing, ref result, 0);
                return result;
            }
            catch (Exception e)
            {
                return fsResult.Fail(e.Message);
            }
        }

        object Deserialize(fsData data, Type declared, object existing, ref fsResult result, int depth)
        {
            if (depth > MaxDepth)
            {
                throw new InvalidOperationException("Data too deep at " + declared);
            }
            if (data == null || data.Type == fsDataType.Null)
            {
                return declared.IsValueType && Nullable.GetUnderlyingType(declared) == null ? Activator.CreateInstance(declared) : null;
            }

            Type type = declared;
            if (data.Type == fsDataType.Object)
            {
                Dictionary<string, fsData> dict = data.AsDictionary;
                fsData typeName;
                if (dict.TryGetValue(TypeKey, out typeName) && typeName.Type == fsDataType.String)
                {
                    Type stored = FindType(typeName.AsString);
                    if (stored != null && declared.IsAssignableFrom(stored))
                    {
                        type = stored;
                    }
                    else if (stored == null)
                    {
                        result.AddMessages(fsResult.Warn("Unknown type " + typeName.AsString + "; read as " + declared));
                    }
                    fsData content;
                    if (dict.TryGetValue(ContentKey, out content))
                    {
                        return Deserialize(content, type, existing, ref result, depth + 1);
                    }
                }
            }

            Type underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                type = underlying;
            }
            if (type == typeof(object))
            {
                type = NaturalType(data);
            }
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                return null;
            }
            return DeserializeAs(data, type, existing, ref result, depth);
        }

        object DeserializeAs(fsData data, Type type, object existing, ref fsResult result, int depth)
        {
            if (type == typeof(string))
            {
                return data.Type == fsDataType.String ? data.AsString : Scalar(data).ToString();
            }
            if (type.IsEnum)
            {
                if (data.Type == fsDataType.String)
                {
                    return Enum.Parse(type, data.AsString);
                }
                return Enum.ToObject(type, Convert.ToInt64(Scalar(data), CultureInfo.InvariantCulture));
            }
            if (type == typeof(bool))
            {
                return data.Type == fsDataType.Boolean ? data.AsBool : Convert.ToBoolean(Scalar(data), CultureInfo.InvariantCulture);
            }
            if (type == typeof(char))
            {
                string text = data.Type == fsDataType.String ? data.AsString : Scalar(data).ToString();
                return text.Length > 0 ? text[0] : '\0';
            }
            if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
            {
                double number = data.Type == fsDataType.String ? double.Parse(data.AsString, CultureInfo.InvariantCulture) : Convert.ToDouble(Scalar(data), CultureInfo.InvariantCulture);
                return Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
            }
            if (type.IsPrimitive)
            {
                object number = data.Type == fsDataType.Double ? Math.Round(data.AsDouble) : Scalar(data);
                return Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(DateTime))
            {
                return DateTime.Parse(data.AsString, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            if (type == typeof(Guid))
            {
                return new Guid(data.AsString);
            }

            if (type.IsArray)
            {
                Type element = type.GetElementType();
                List<fsData> items = ListOf(data, type, ref result);
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(Deserialize(items[i], element, null, ref result, depth + 1), i);
                }
                return array;
            }

            Type[] pairTypes = DictionaryTypes(type);
            if (pairTypes != null)
            {
                return DeserializeDictionary(data, type, pairTypes[0], pairTypes[1], ref result, depth);
            }

            Type itemType = CollectionItemType(type);
            if (itemType != null)
            {
                object collection = Create(type);
                IList list = collection as IList;
                MethodInfo add = list == null ? type.GetMethod("Add", new Type[] { itemType }) : null;
                foreach (fsData item in ListOf(data, type, ref result))
                {
                    object value = Deserialize(item, itemType, null, ref result, depth + 1);
                    if (list != null)
                    {
                        list.Add(value);
                    }
                    else if (add != null)
                    {
                        add.Invoke(collection, new object[] { value });
                    }
                }
                return collection;
            }

            if (data.Type != fsDataType.Object)
            {
                result.AddMessages(fsResult.Warn("Expected an object for " + type + ", found " + data.Type));
                return existing;
            }
            Dictionary<string, fsData> fields = data.AsDictionary;

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
            {
                Type[] args = type.GetGenericArguments();
                fsData key, value;
                fields.TryGetValue("Key", out key);
                fields.TryGetValue("Value", out value);
                return Activator.CreateInstance(type, Deserialize(key, args[0], null, ref result, depth + 1), Deserialize(value, args[1], null, ref result, depth + 1));
            }

            object target = existing != null && type.IsInstanceOfType(existing) ? existing : Create(type);
            foreach (fsMember member in fsMember.Of(type))
            {
                fsData memberData;
                if (!fields.TryGetValue(member.Name, out memberData))
                {
                    continue;
                }
                try
                {
                    object current = member.MemberType.IsValueType ? null : member.Read(target);
                    if (current != null && (current is IEnumerable || current is UnityEngine.Object))
                    {
                        current = null;
                    }
                    member.Write(target, Deserialize(memberData, member.MemberType, current, ref result, depth + 1));
                }
                catch (Exception e)
                {
                    result.AddMessages(fsResult.Warn(type + "." + member.Name + ": " + e.Message));
                }
            }
            return target;
        }

        object DeserializeDictionary(fsData data, Type type, Type keyType, Type valueType, ref fsResult result, int depth)
        {
            IDictionary dictionary = (IDictionary)Create(type);
            if (data.Type == fsDataType.Object)
            {
                foreach (KeyValuePair<string, fsData> pair in data.AsDictionary)
                {
                    if (pair.Key == TypeKey)
                    {
                        continue;
                    }
                    object key = KeyFromText(pair.Key, keyType);
                    dictionary[key] = Deserialize(pair.Value, valueType, null, ref result, depth + 1);
                }
                return dictionary;
            }
            foreach (fsData item in ListOf(data, type, ref result))
            {
                if (item.Type != fsDataType.Object)
                {
                    continue;
                }
                fsData key, value;
                item.AsDictionary.TryGetValue("Key", out key);
                item.AsDictionary.TryGetValue("Value", out value);
                object keyObject = Deserialize(key, keyType, null, ref result, depth + 1);
                if (keyObject != null)
                {
                    dictionary[keyObject] = Deserialize(value, valueType, null, ref result, depth + 1);
                }
            }
            return dictionary;
        }

        // Helpers

        static List<fsData> ListOf(fsData data, Type type, ref fsResult result)
        {
            if (data.Type == fsDataType.Array)
            {
                return data.AsList;
            }
            result.AddMessages(fsResult.Warn("Expected a list for " + type + ", found " + data.Type));
            return new List<fsData>();
        }

        static object Scalar(fsData data)
        {
            switch (data.Type)
            {
                case fsDataType.Boolean: return data.AsBool;
                case fsDataType.Int64: return data.AsInt64;
                case fsDataType.Double: return data.AsDouble;
                case fsDataType.String: return data.AsString;
            }
            throw new InvalidCastException("Expected a single value, found " + data.Type);
        }

        /// <summary>The type an untyped (declared object) value is read as.</summary>
        static Type NaturalType(fsData data)
        {
            switch (data.Type)
            {
                case fsDataType.Boolean: return typeof(bool);
                case fsDataType.Int64: return typeof(long);
                case fsDataType.Double: return typeof(double);
                case fsDataType.String: return typeof(string);
                case fsDataType.Array: return typeof(List<object>);
                default: return typeof(Dictionary<string, object>);
            }
        }

        static object Create(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        static bool IsTextKey(Type keyType)
        {
            return keyType == typeof(string) || keyType.IsEnum || (keyType.IsPrimitive && keyType != typeof(bool) && keyType != typeof(float) && keyType != typeof(double) && keyType != typeof(char));
        }

        static object KeyFromText(string text, Type keyType)
        {
            if (keyType == typeof(string) || keyType == typeof(object))
            {
                return text;
            }
            if (keyType.IsEnum)
            {
                return Enum.Parse(keyType, text);
            }
            return Convert.ChangeType(text, keyType, CultureInfo.InvariantCulture);
        }

        /// <summary>Key and value types of a dictionary type (one that is an IDictionary), or null.</summary>
        static Type[] DictionaryTypes(Type type)
        {
            if (!typeof(IDictionary).IsAssignableFrom(type))
            {
                return null;
            }
            foreach (Type face in type.GetInterfaces())
            {
                if (face.IsGenericType && face.GetGenericTypeDefinition() == typeof(IDictionary<,>))
                {
                    return face.GetGenericArguments();
                }
            }
            return new Type[] { typeof(object), typeof(object) };
        }

        /// <summary>The item type of a list-like collection type (one that can be filled with Add), or null.</summary>
        static Type CollectionItemType(Type type)
        {
            if (type == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(type))
            {
                return null;
            }
            foreach (Type face in type.GetInterfaces())
            {
                if (face.IsGenericType && face.GetGenericTypeDefinition() == typeof(ICollection<>))
                {
                    return face.GetGenericArguments()[0];
                }
            }
            return typeof(IList).IsAssignableFrom(type) ? typeof(object) : null;
        }

        static Type FindType(string name)
        {
            lock (s_typesByName)
            {
                Type type;
                if (s_typesByName.TryGetValue(name, out type))
                {
                    return type;
                }
                type = Type.GetType(name);
                if (type == null)
                {
                    foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        type = assembly.GetType(name);
                        if (type != null)
                        {
                            break;
                        }
                    }
                }
                s_typesByName[name] = type;
                return type;
            }
        }
    }
}
