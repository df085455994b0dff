// Stand-in of the Steamworks.NET library: DllCheck (the native library version check; no native library here).
namespace Steamworks
{
    public static class DllCheck
    {
        public static bool Test()
        {
            return true;
        }
    }
}
