// Stand-in of the Steamworks.NET library: the warning message hook delegate.
namespace Steamworks
{
    public delegate void SteamAPIWarningMessageHook_t(int nSeverity, System.Text.StringBuilder pchDebugText);
}
