// Stand-in of the Unity engine: Application (folders of the run, Quit ending the player loop after the
// frame, a standalone player that is not the editor; OpenURL and CaptureScreenshot only log).
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Application
    {
        internal static int s_TargetFrameRate = -1;

        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }

        public static int targetFrameRate
        {
            get { return s_TargetFrameRate; }
            set { s_TargetFrameRate = value; }
        }

        // Created when first asked for.
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Engine.PersistentDataPath);
                return Engine.PersistentDataPath;
            }
        }

        public static string dataPath { get { return Engine.DataPath; } }
        public static string streamingAssetsPath { get { return Engine.StreamingAssetsPath; } }

        public static void Quit() { PlayerLoop.RequestQuit(); }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static void CaptureScreenshot(string filename) { Debug.Log("Application.CaptureScreenshot: " + filename); }

        // A scene can be loaded when the start (or a test) registered it.
        public static bool CanStreamedLevelBeLoaded(string levelName) { return PlayerLoop.FindRegisteredScene(levelName) >= 0; }
    }
}
