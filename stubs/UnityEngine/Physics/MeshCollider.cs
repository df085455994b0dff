// Stand-in of the Unity engine: MeshCollider (sharedMesh), answered as the box of its mesh's bounds.
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        internal override Shape WorldShape()
        {
            if (sharedMesh == null) return base.WorldShape();
            Bounds b = sharedMesh.bounds;
            return Shape.Box(transform.TransformPoint(b.center), transform.rotation, Scale(b.extents, transform.lossyScale));
        }
    }
}
