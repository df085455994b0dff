// Stand-in of the Unity engine: CapsuleCollider (center, radius, height, direction 0=X 1=Y 2=Z), a segment
// with a radius in world space.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override Shape WorldShape()
        {
            Vector3 s = transform.lossyScale;
            float sx = System.Math.Abs(s.x), sy = System.Math.Abs(s.y), sz = System.Math.Abs(s.z);
            Vector3 axis;
            float along, across;
            if (direction == 0) { axis = new Vector3(1, 0, 0); along = sx; across = System.Math.Max(sy, sz); }
            else if (direction == 2) { axis = new Vector3(0, 0, 1); along = sz; across = System.Math.Max(sx, sy); }
            else { axis = new Vector3(0, 1, 0); along = sy; across = System.Math.Max(sx, sz); }
            float r = radius * across;
            float halfSegment = System.Math.Max(0f, height * along * 0.5f - r);
            Vector3 c = transform.TransformPoint(center);
            Vector3 w = (transform.rotation * axis) * halfSegment;
            return Shape.Capsule(c - w, c + w, r);
        }
    }
}
