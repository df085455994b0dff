// Stand-in of the Unity engine: QualitySettings (plain holders: six named levels, the current level,
// vSyncCount, shadowDistance).
namespace UnityEngine
{
    public static class QualitySettings
    {
        static readonly string[] s_Names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int s_Level = 3;

        public static string[] names => (string[])s_Names.Clone();

        public static int vSyncCount { get; set; } = 1;
        public static float shadowDistance { get; set; } = 150f;

        internal static void Reset()
        {
            s_Level = 3;
            vSyncCount = 1;
            shadowDistance = 150f;
        }

        public static int GetQualityLevel() => s_Level;

        /// <summary>
        /// Only the index changes here; Unity also applies that level's own settings, such as
        /// vSyncCount and shadowDistance.
        /// </summary>
        public static void SetQualityLevel(int index) => s_Level = Mathf.Clamp(index, 0, s_Names.Length - 1);

        public static void IncreaseLevel() => SetQualityLevel(s_Level + 1);

        public static void DecreaseLevel() => SetQualityLevel(s_Level - 1);
    }
}
