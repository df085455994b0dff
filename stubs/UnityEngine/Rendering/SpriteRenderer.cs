// Stand-in of the Unity engine: SpriteRenderer (sorting is on Renderer; nothing is drawn).
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
    }
}
