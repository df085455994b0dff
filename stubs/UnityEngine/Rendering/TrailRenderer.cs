// Stand-in of the Unity engine: TrailRenderer (trail settings kept as values; Clear drops the trail points,
// of which there are none since nothing is drawn).
namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public bool autodestruct { get; set; }

        public void Clear() { }
    }
}
