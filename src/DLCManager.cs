/*
 * DLCManager decides DLC ownership. It maps known ids to per-platform product ids and asks the
 * active IDLCPlatform, which is created as the Steam one at load, using the Steam entry.
 * Non-default game modes and unknown ids report no DLC.
 */
using Steamworks;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Scripting;
using Stopwatch = System.Diagnostics.Stopwatch;

public static class DLCManager
{
    private class PlatformConfig
    {
        /// <summary>
        /// Steam ids are boxed uints to match the uint cast in SteamDLCPlatform; GOG entries are
        /// boxed ulongs.
        /// </summary>
        public object Steam;
        public object GOG;
        public object PS4;
        public object XBoxOne;
    }

    private static readonly Dictionary<string, PlatformConfig> Definitions = new Dictionary<string, PlatformConfig>
    {
        { "dlc_preorder", new PlatformConfig { Steam = 0u, PS4 = "PS4_PRODUCT_ID_PLACEHOLDER", XBoxOne = "00000000-0000-0000-0000-000000000000", GOG = 0ul } },
        { "dlc_arcanum", new PlatformConfig { Steam = 0u, PS4 = "PS4_PRODUCT_ID_PLACEHOLDER", XBoxOne = "00000000-0000-0000-0000-000000000000", GOG = 0ul } },
        { "dlc_necropolis", new PlatformConfig { Steam = 0u, PS4 = "PS4_PRODUCT_ID_PLACEHOLDER", XBoxOne = "00000000-0000-0000-0000-000000000000", GOG = 0ul } },
    };

    private static IDLCPlatform m_platform = null;

    private static HashSet<string> _debugAvailableDLCs = new HashSet<string>();

    public static bool IsDLCAvailable(string id)
    {
        if (m_platform == null)
        {
            return false;
        }

        if (string.IsNullOrEmpty(id))
        {
            return false;
        }

        if (Game.demo_mode != Game.GAME_MODE.DEFAULT)
        {
            return false;
        }

        PlatformConfig definition;
        if (Definitions.TryGetValue(id, out definition))
        {
            return m_platform.IsDLCAvailable(definition.Steam);
        }

        return false;
    }

    /// <summary>
    /// Records or removes the id in the debug set and returns whether the id is a known DLC;
    /// unknown ids are ignored.
    /// </summary>
    public static bool DebugSetDLC(string id, bool fakeAvailable)
    {
        var result = Definitions.ContainsKey(id);

        if (result)
        {
            if (fakeAvailable)
            {
                _debugAvailableDLCs.Add(id);
            }
            else
            {
                _debugAvailableDLCs.Remove(id);
            }
        }

        return result;
    }
    
    public static T GetPlatform<T>() where T : IDLCPlatform
    {
        // Casting through object throws InvalidCastException if the active platform is not of type
        // T.
        return (T)(object)m_platform;
    }
    
    /// <summary>
    /// Unity calls this automatically when the game loads, so the platform exists before gameplay
    /// code queries it.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    private static void Initialize()
    {
        if (m_platform == null)
        {
            m_platform = new SteamDLCPlatform();
        }

        if (m_platform != null)
        {
            m_platform.Initialize();
        }
    }
}
