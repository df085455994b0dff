// Stand-in of the Steamworks.NET library: SteamApps. No DLC is owned, unless a test's own call
// sets ownership (SetDlcOwnedForTests).
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamApps
    {
        static readonly HashSet<uint> s_ownedForTests = new HashSet<uint>();

        public static bool BIsDlcInstalled(AppId_t appID)
        {
            return s_ownedForTests.Contains(appID.m_AppId);
        }

        /// <summary>
        /// For tests only (never called by the game, its start, a file or a setting): marks a DLC as
        /// owned and installed, or not.
        /// </summary>
        public static void SetDlcOwnedForTests(AppId_t appID, bool owned)
        {
            if (owned)
            {
                s_ownedForTests.Add(appID.m_AppId);
            }
            else
            {
                s_ownedForTests.Remove(appID.m_AppId);
            }
        }

        /// <summary>Steam's language name; the stand-in has no Steam client settings, so English.</summary>
        public static string GetCurrentGameLanguage()
        {
            return "english";
        }
    }
}
