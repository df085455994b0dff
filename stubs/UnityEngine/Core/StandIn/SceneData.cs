// Stand-in of the Unity engine: the data behind a Scene handle (a loaded scene of the player loop).
namespace UnityEngine.StandIn
{
    internal sealed class SceneData
    {
        internal readonly string name;
        internal readonly int buildIndex;

        internal SceneData(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }
    }
}
