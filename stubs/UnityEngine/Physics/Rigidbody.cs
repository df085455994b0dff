// Stand-in of the Unity engine: Rigidbody, a plain holder of its values. Forces change the velocity as the
// engine would for one step; nothing is integrated (no gravity, no motion, no collision resolution).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        bool m_Sleeping;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float maxAngularVelocity { get; set; } = 7f;
        public float maxDepenetrationVelocity { get; set; } = float.PositiveInfinity;
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            m_Sleeping = false;
            if (isKinematic) return;
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: velocity = velocity + force * (Time.fixedDeltaTime / m); break;
                case ForceMode.Impulse: velocity = velocity + force * (1f / m); break;
                default: velocity = velocity + force; break;
            }
        }

        // Only the linear part: no rotation is simulated.
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            AddForce(force, mode);
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode)
        {
            AddForce(transform.TransformDirection(force), mode);
        }

        // Pushes away from the explosion (lowered by upwardsModifier), fading linearly to nothing at radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 body = transform.position;
            float dist = (body - explosionPosition).magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            Vector3 dir = body - (explosionPosition - new Vector3(0, upwardsModifier, 0));
            if (dir.sqrMagnitude < 1e-12f) dir = new Vector3(0, 1, 0);
            float k = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            AddForce(dir.normalized * (explosionForce * k), mode);
        }

        public void Sleep() { m_Sleeping = true; }
        public void WakeUp() { m_Sleeping = false; }
        public bool IsSleeping() { return m_Sleeping; }
    }
}
