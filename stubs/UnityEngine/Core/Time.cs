// Stand-in of the Unity engine: Time. Every frame of the player loop advances time by a fixed step
// (UnityEngine.StandIn.Engine.FrameStep) scaled by timeScale, so runs are repeatable; real time
// advances by the unscaled step. Inside FixedUpdate, time and deltaTime are the fixed ones.
namespace UnityEngine
{
    public static class Time
    {
        // Sums are kept in double so long runs do not drift.
        internal static double s_Time;
        internal static float s_DeltaTime;
        internal static double s_UnscaledTime;
        internal static float s_UnscaledDeltaTime;
        internal static double s_Realtime;
        internal static double s_FixedTime;
        internal static double s_LevelLoadTime;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;
        private static float s_TimeScale = 1f;
        private static float s_FixedDeltaTime = 0.02f;

        internal static void Reset()
        {
            s_Time = s_UnscaledTime = s_Realtime = s_FixedTime = s_LevelLoadTime = 0.0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_FrameCount = 0;
            s_InFixedStep = false;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
            captureFramerate = 0;
        }

        // The time now: the fixed time inside FixedUpdate.
        internal static double Now { get { return s_InFixedStep ? s_FixedTime : s_Time; } }

        public static float time { get { return (float)Now; } }
        public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }
        public static float smoothDeltaTime { get { return s_DeltaTime; } }
        public static float unscaledTime { get { return (float)s_UnscaledTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
        public static float timeSinceLevelLoad { get { return (float)(Now - s_LevelLoadTime); } }
        public static int frameCount { get { return s_FrameCount; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
        }

        // When above zero, each frame is 1/captureFramerate seconds long.
        public static int captureFramerate { get; set; }
    }
}
