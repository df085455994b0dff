// Stand-in of the Unity engine: SceneManager. Scenes are the ones the start (or a test) registered
// with UnityEngine.StandIn.Engine.RegisterScene; loading one destroys every object not kept by
// DontDestroyOnLoad and runs the scene's builder. LoadScene takes effect at the start of the next frame.
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene(PlayerLoop.ActiveScene); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            PlayerLoop.RequestSceneLoad(sceneName);
        }

        // Null when the scene is not registered, as the engine answers for a scene not in the build.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return PlayerLoop.RequestSceneLoadAsync(sceneName);
        }

    }
}
