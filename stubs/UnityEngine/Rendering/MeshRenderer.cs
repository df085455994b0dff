// Stand-in of the Unity engine: MeshRenderer (a Renderer whose mesh comes from the MeshFilter beside it).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
