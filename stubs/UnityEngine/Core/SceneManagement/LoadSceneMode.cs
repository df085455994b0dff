// Stand-in of the Unity engine: LoadSceneMode (only single loading is used: it replaces the loaded scene).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }
}
