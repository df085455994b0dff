// Stand-in of the Unity engine: AudioListener (the global volume and pause kept as values; no sound).
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
        static bool s_pause;

        public static float volume { get; set; } = 1f;

        internal static void ResetStatics() { volume = 1f; s_pause = false; }

        /// <summary>While paused, every source holds still.</summary>
        public static bool pause
        {
            get { return s_pause; }
            set
            {
                if (s_pause == value) return;
                // Bring every source up to now under the old state first.
                foreach (AudioSource s in FindObjectsOfType<AudioSource>()) s.Sync();
                s_pause = value;
            }
        }
    }
}
