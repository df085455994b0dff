// Stand-in of the Steamworks.NET library: SteamFriends. There is no Steam overlay, so nothing opens.
namespace Steamworks
{
    public static class SteamFriends
    {
        public static void ActivateGameOverlayToWebPage(string pchURL)
        {
        }
    }
}
