using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

// How the tests begin: behind the licence check. The start's scene and loop, without the Steam
// manager's start: its initialiser is left out, and the manager that the game's code asks for is one
// that never started (so Steam answers as when it is not running). Each boot begins a new game, as the
// main menu's new game does, in a process whose earlier runs left only destroyed objects behind.
public static class GameRun
{
    public static void Boot()
    {
        Engine.Reset();
        ForgetDestroyedObjects(typeof(Game).Assembly);
        GameStats.Reset(false);
        PlayerManager.Destroy();
        VikingSerialization.ZeroStaticGameplayFields();

        GameObject steam = new GameObject("SteamManager");
        steam.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(steam);
        typeof(SteamNetworkPlatform).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static)
            .SetValue(null, steam.AddComponent<SteamNetworkPlatform>());

        FirstScene.Register();
        Engine.Boot(typeof(Game).Assembly, FirstScene.MapName, m => m.DeclaringType != typeof(SteamNetworkPlatform));
    }

    // Static fields that still point at objects of an earlier run (singletons, instance arrays) are
    // cleared, as in a new process; lists of such objects lose them.
    private static void ForgetDestroyedObjects(Assembly assembly)
    {
        const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        foreach (Type t in assembly.GetTypes())
        {
            if (t.ContainsGenericParameters) continue;
            foreach (FieldInfo f in t.GetFields(statics))
            {
                if (f.IsLiteral || f.IsInitOnly) continue;
                object v = f.GetValue(null);
                if (v is UnityEngine.Object o && o == null) f.SetValue(null, null);
                else if (v is UnityEngine.Object[] a && a.Length > 0 && Array.TrueForAll(a, e => e == null)) f.SetValue(null, null);
                else if (v is IList l && !l.IsFixedSize && !l.IsReadOnly)
                {
                    for (int i = l.Count - 1; i >= 0; i--)
                    {
                        if (l[i] is UnityEngine.Object e && e == null) l.RemoveAt(i);
                    }
                }
            }
        }
    }
}
