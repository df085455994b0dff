// Stand-in of the Unity engine: the script messages (Awake, Start, Update...), found by reflection on
// the script's type (private or public, declared on it or on any base class) and cached per type, and
// calls of a method by name (Invoke, StartCoroutine(string)). An exception from a call is logged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    internal static class Messages
    {
        internal const int Awake = 0, Start = 1, Update = 2, LateUpdate = 3, FixedUpdate = 4,
            OnEnable = 5, OnDisable = 6, OnDestroy = 7, OnApplicationQuit = 8;

        private static readonly string[] s_Names =
            { "Awake", "Start", "Update", "LateUpdate", "FixedUpdate", "OnEnable", "OnDisable", "OnDestroy", "OnApplicationQuit" };

        private static readonly Dictionary<Type, MethodInfo[]> s_Cache = new Dictionary<Type, MethodInfo[]>();

        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static MethodInfo[] For(Type type)
        {
            MethodInfo[] found;
            if (s_Cache.TryGetValue(type, out found)) return found;
            found = new MethodInfo[s_Names.Length];
            for (int i = 0; i < s_Names.Length; i++) found[i] = FindMethod(type, s_Names[i], 0);
            s_Cache[type] = found;
            return found;
        }

        // The most derived method of that name taking argCount parameters (0 or 1).
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount) return m;
                }
            }
            return null;
        }

        internal static bool Has(Object target, int message)
        {
            return For(target.GetType())[message] != null;
        }

        // Calls the message if the script has it; a Start that returns IEnumerator runs as a coroutine.
        internal static void Send(Object target, int message)
        {
            MethodInfo m = For(target.GetType())[message];
            if (m == null) return;
            object result = Call(target, m, null);
            IEnumerator routine = result as IEnumerator;
            MonoBehaviour mb = target as MonoBehaviour;
            if (routine != null && mb != null) Coroutines.Start(mb, routine);
        }

        internal static object Call(Object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
                return null;
            }
        }

        // For Invoke: a method without parameters, by name.
        internal static void CallByName(MonoBehaviour target, string methodName)
        {
            MethodInfo m = FindMethod(target.GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Call(target, m, null);
        }

        // For StartCoroutine(string): the IEnumerator method by name, with no argument or one.
        internal static IEnumerator CallForRoutine(MonoBehaviour target, string methodName, object value)
        {
            MethodInfo m = FindMethod(target.GetType(), methodName, 1);
            object[] args = new object[] { value };
            if (m == null)
            {
                m = FindMethod(target.GetType(), methodName, 0);
                args = null;
            }
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Call(target, m, args) as IEnumerator;
        }
    }
}
