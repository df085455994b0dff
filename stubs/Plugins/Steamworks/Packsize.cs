// Stand-in of the Steamworks.NET library: Packsize (the struct packing check; no native library here).
namespace Steamworks
{
    public static class Packsize
    {
        public static bool Test()
        {
            return true;
        }
    }
}
