// Stand-in of the Unity engine: MeshFilter (holds the mesh its MeshRenderer shows).
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        /// <summary>Reading gives the filter's own copy of the mesh, made on first use as the engine does.</summary>
        public Mesh mesh
        {
            get
            {
                if (sharedMesh != null && sharedMesh.instanceOwner != this) sharedMesh = sharedMesh.CopyFor(this);
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }
}
