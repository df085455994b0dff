// Stand-in of the Unity engine: SkinnedMeshRenderer (mesh, root bone and update settings kept as values).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public bool updateWhenOffscreen { get; set; }

        internal override Bounds LocalMeshBounds()
        {
            return sharedMesh != null ? sharedMesh.bounds : base.LocalMeshBounds();
        }
    }
}
