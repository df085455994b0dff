// Stand-in of the Unity engine: Collider, the base of the collider shapes. A plain holder of its values;
// its world-space shape comes from its transform and answers bounds, ClosestPoint and Raycast.
namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        public Bounds bounds { get { return WorldShape().WorldBounds(); } }

        // The collider's shape in world space; a bare Collider is a point at its transform.
        internal virtual Shape WorldShape()
        {
            Vector3 p = transform.position;
            return Shape.Capsule(p, p, 0f);
        }

        public Vector3 ClosestPoint(Vector3 position)
        {
            return WorldShape().ClosestPoint(position);
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = ray.direction.normalized;
            float distance;
            Vector3 normal;
            if (!WorldShape().Raycast(ray.origin, dir, maxDistance, out distance, out normal)) return false;
            hitInfo = new RaycastHit(this, ray.origin + dir * distance, normal, distance);
            return true;
        }

        // Largest absolute component of the transform's world scale (how the engine scales radii).
        internal static float MaxScale(Vector3 s)
        {
            return System.Math.Max(System.Math.Abs(s.x), System.Math.Max(System.Math.Abs(s.y), System.Math.Abs(s.z)));
        }

        internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
    }
}
