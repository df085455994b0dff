// Stand-in of the Unity engine: ColorUtility (a colour as an HTML hex string).
namespace UnityEngine
{
    public static class ColorUtility
    {
        // "RRGGBBAA", upper-case hex, each channel rounded to a byte.
        public static string ToHtmlStringRGBA(Color color)
        {
            Color32 c = color;
            return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + c.a.ToString("X2");
        }
    }
}
