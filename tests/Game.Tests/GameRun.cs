using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

// How the tests begin: behind the licence check. The start's scene and loop, without the Steam
// manager's start: its initialiser is left out and the manager that the game's code asks for is
// one that never started (so Steam answers as when it is not running).
public static class GameRun
{
    public static void Boot()
    {
        FirstScene.Boot(m => m.DeclaringType != typeof(SteamNetworkPlatform));
        GameObject steam = new GameObject("SteamManager");
        steam.SetActive(false);
        typeof(SteamNetworkPlatform).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static)
            .SetValue(null, steam.AddComponent<SteamNetworkPlatform>());
    }
}
