using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

// How the tests begin: behind the licence check. The start's scenes and loop, without the Steam
// manager's start: its initialiser is left out, and the manager that the game's code asks for is one
// that never started (so Steam answers as when it is not running). Each boot is a new run of the
// program: the engine is reset, the game's static fields get back the values they had before the first
// run, and the player's files (saves, prefs) are in a new folder unless the test names one.
public static class GameRun
{
    private const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    private static List<KeyValuePair<FieldInfo, object>> s_firstValues;

    // The game's first scene, then at once the first map (the splash screen and the menus left out).
    public static void Boot(string persistentDataPath = null)
    {
        Start(persistentDataPath);
        Engine.LoadScene(FirstScene.MapName);
    }

    // The start's way: the game's first scene, from which the game goes on by itself to the splash
    // screen and the main menu.
    public static void Start(string persistentDataPath = null)
    {
        NewProcess(persistentDataPath);

        GameObject steam = new GameObject("SteamManager");
        steam.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(steam);
        typeof(SteamNetworkPlatform).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static)
            .SetValue(null, steam.AddComponent<SteamNetworkPlatform>());

        FirstScene.Register();
        Engine.Boot(typeof(Game).Assembly, FirstScene.BootScene, m => m.DeclaringType != typeof(SteamNetworkPlatform));
    }

    // The state of a program that has just started: engine reset, statics as before the first run,
    // no party, the player's files in a new folder (or the one given).
    public static void NewProcess(string persistentDataPath = null)
    {
        Engine.Reset();
        RestoreStatics();
        PlayerManager.Destroy();
        Engine.PersistentDataPath = persistentDataPath
            ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    }

    // Every static field's value before any test ran (collections copied).
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void RememberStatics()
    {
        s_firstValues = new List<KeyValuePair<FieldInfo, object>>();
        foreach (Type t in typeof(Game).Assembly.GetTypes())
        {
            if (t.ContainsGenericParameters) continue;
            foreach (FieldInfo f in t.GetFields(Statics))
            {
                if (!f.IsLiteral) s_firstValues.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
            }
        }
    }

    private static void RestoreStatics()
    {
        foreach (KeyValuePair<FieldInfo, object> v in s_firstValues)
        {
            FieldInfo f = v.Key;
            if (!f.IsInitOnly)
            {
                f.SetValue(null, Copy(v.Value));
            }
            else if (v.Value is IDictionary firstMap && f.GetValue(null) is IDictionary nowMap && !nowMap.IsReadOnly)
            {
                nowMap.Clear();
                foreach (DictionaryEntry e in firstMap) nowMap.Add(e.Key, e.Value);
            }
            else if (v.Value != null && !ReferenceEquals(v.Value, f.GetValue(null)) && v.Value is IEnumerable first)
            {
                // A readonly array, list, set or queue (the remembered value is its copy): filled again.
                object now = f.GetValue(null);
                if (now is Array array)
                {
                    Array.Copy((Array)first, array, array.Length);
                    continue;
                }
                now.GetType().GetMethod("Clear", Type.EmptyTypes).Invoke(now, null);
                MethodInfo add = now.GetType().GetMethod(now is IList || now.GetType().Name.StartsWith("HashSet") ? "Add" : "Enqueue");
                foreach (object e in first) add.Invoke(now, new object[] { e });
            }
        }
    }

    // A new collection with the same elements (arrays, lists, sets, dictionaries); anything else as is.
    private static object Copy(object value)
    {
        if (value is Array a) return a.Clone();
        if (value == null || !value.GetType().IsGenericType) return value;
        Type def = value.GetType().GetGenericTypeDefinition();
        if (def == typeof(HashSet<>) || def == typeof(Dictionary<,>))
        {
            return Activator.CreateInstance(value.GetType(), value, value.GetType().GetProperty("Comparer").GetValue(value));
        }
        if (def == typeof(List<>) || def == typeof(Queue<>))
        {
            return Activator.CreateInstance(value.GetType(), value);
        }
        return value;
    }
}
