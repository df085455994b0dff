// Stand-in of the Unity engine: Collision and ContactPoint, plain holders (no collision is simulated, so
// the engine stand-in never raises collision messages itself).
namespace UnityEngine
{
    public class Collision
    {
        public Collider collider { get; set; }
        public Vector3 relativeVelocity { get; set; }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
    }
}
