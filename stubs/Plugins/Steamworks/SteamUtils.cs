// Stand-in of the Steamworks.NET library: SteamUtils. There is no Steam overlay.
namespace Steamworks
{
    public static class SteamUtils
    {
        public static bool IsOverlayEnabled()
        {
            return false;
        }
    }
}
