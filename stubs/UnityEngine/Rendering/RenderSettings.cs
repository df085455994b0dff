// Stand-in of the Unity engine: RenderSettings (fog settings kept as values).
namespace UnityEngine
{
    public static class RenderSettings
    {
        /// <summary>
        /// Not part of Unity's RenderSettings; it puts the fog values back to the defaults the
        /// properties start with.
        /// </summary>
        internal static void ResetStatics()
        {
            fog = false;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            fogMode = FogMode.ExponentialSquared;
            fogDensity = 0.01f;
            fogStartDistance = 0f;
            fogEndDistance = 300f;
        }

        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
    }

    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
}
