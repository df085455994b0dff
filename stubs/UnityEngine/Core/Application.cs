// Stand-in of the Unity engine: Application (folders of the run, Quit ending the player loop after the
// frame, a standalone player that is not the editor; OpenURL only logs; CaptureScreenshot writes a PNG of the
// screen, blank as nothing is rendered).
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Application
    {
        internal static int s_TargetFrameRate = -1;

        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }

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

        // A relative path is taken from the working folder, as a standalone player does.
        public static void CaptureScreenshot(string filename)
        {
            Debug.Log("Application.CaptureScreenshot: " + filename);
            File.WriteAllBytes(filename, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
        }

        // A scene can be loaded when the start (or a test) registered it.
        public static bool CanStreamedLevelBeLoaded(string levelName) { return PlayerLoop.FindRegisteredScene(levelName) >= 0; }
    }

    public enum RuntimePlatform { WindowsPlayer, PS4, XboxOne }
}
