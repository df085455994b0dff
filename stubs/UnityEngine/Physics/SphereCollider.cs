// Stand-in of the Unity engine: SphereCollider (center, radius), a sphere scaled by the largest world scale.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Shape WorldShape()
        {
            Vector3 c = transform.TransformPoint(center);
            return Shape.Capsule(c, c, radius * MaxScale(transform.lossyScale));
        }
    }
}
