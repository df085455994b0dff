// Stand-in of the Steamworks.NET library: SteamUserStats. Achievements and stats are kept in memory
// only (nothing reaches a server), so a test can read back what the game set.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        static readonly Dictionary<string, bool> s_achievements = new Dictionary<string, bool>();
        static readonly Dictionary<string, int> s_stats = new Dictionary<string, int>();

        public static bool RequestCurrentStats()
        {
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            bool achieved;
            s_achievements.TryGetValue(pchName ?? string.Empty, out achieved);
            pbAchieved = achieved;
            return pchName != null;
        }

        public static bool SetAchievement(string pchName)
        {
            if (pchName == null)
            {
                return false;
            }
            s_achievements[pchName] = true;
            return true;
        }

        public static bool ClearAchievement(string pchName)
        {
            if (pchName == null)
            {
                return false;
            }
            s_achievements[pchName] = false;
            return true;
        }

        /// <summary>Display texts live on the store's servers, which are not rebuilt: empty.</summary>
        public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
        {
            return string.Empty;
        }

        /// <summary>False for a stat never set.</summary>
        public static bool GetStat(string pchName, out int pData)
        {
            int value;
            bool known = pchName != null && s_stats.TryGetValue(pchName, out value);
            pData = known ? s_stats[pchName] : 0;
            return known;
        }

        public static bool SetStat(string pchName, int nData)
        {
            if (pchName == null)
            {
                return false;
            }
            s_stats[pchName] = nData;
            return true;
        }

        public static bool StoreStats()
        {
            return true;
        }
    }
}
