// Stand-in of the Steamworks.NET library: SteamAPI. The store and sign-in service is not rebuilt.
// RestartAppIfNecessary is the game's licence check and always answers true (the game must be
// restarted through Steam), and Init always fails. Nothing in the stand-in passes these checks.
namespace Steamworks
{
    public static class SteamAPI
    {
        static bool s_steamRunningForTests;

        public static bool RestartAppIfNecessary(AppId_t unOwnAppID)
        {
            return true;
        }

        public static bool Init()
        {
            return false;
        }

        /// <summary>The Steam client is not running, unless a test said otherwise (SetSteamRunningForTests).</summary>
        public static bool IsSteamRunning()
        {
            return s_steamRunningForTests;
        }

        /// <summary>
        /// For tests only (never called by the game, its start, a file or a setting): makes
        /// IsSteamRunning answer as given, so a test can reach the DLC ownership question.
        /// </summary>
        public static void SetSteamRunningForTests(bool running)
        {
            s_steamRunningForTests = running;
        }

        /// <summary>No callback is ever queued: Init never succeeds.</summary>
        public static void RunCallbacks()
        {
        }

        public static void Shutdown()
        {
        }
    }
}
