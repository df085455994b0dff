// Stand-in of the Unity engine: Cloth, a component with an enabled flag (no cloth is simulated).
namespace UnityEngine
{
    public class Cloth : Component
    {
        public bool enabled { get; set; } = true;
    }
}
