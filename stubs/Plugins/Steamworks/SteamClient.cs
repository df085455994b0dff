// Stand-in of the Steamworks.NET library: SteamClient (the warning hook is kept; Steam never warns).
namespace Steamworks
{
    public static class SteamClient
    {
        static SteamAPIWarningMessageHook_t s_warningHook;

        public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction)
        {
            s_warningHook = pFunction;
        }
    }
}
