// Stand-in of the Unity engine: Screen, Resolution and Display as plain holders of a 1920x1080 desktop;
// SetResolution changes the window size that Screen.width/height answer.

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        static int s_Width = 1920;
        static int s_Height = 1080;
        static bool s_FullScreen = true;

        public static int width => s_Width;
        public static int height => s_Height;

        public static bool fullScreen
        {
            get => s_FullScreen;
            set => s_FullScreen = value;
        }

        // The desktop's resolution.
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        /// <summary>
        /// This is a fixed list here, while Unity lists the modes the monitor supports.
        /// </summary>
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 }
        };

        internal static void Reset() => SetResolution(1920, 1080, true);

        /// <summary>
        /// The new size takes effect at once here, whereas Unity applies a resolution switch only
        /// after the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
            s_FullScreen = fullscreen;
        }
    }

    public class Display
    {
        public static Display[] displays = { new Display() };

        public int systemWidth => 1920;
        public int systemHeight => 1080;
    }
}
