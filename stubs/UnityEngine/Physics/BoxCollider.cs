// Stand-in of the Unity engine: BoxCollider (center, size), a box oriented by its transform.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);

        internal override Shape WorldShape()
        {
            return Shape.Box(transform.TransformPoint(center), transform.rotation, Scale(size, transform.lossyScale) * 0.5f);
        }
    }
}
