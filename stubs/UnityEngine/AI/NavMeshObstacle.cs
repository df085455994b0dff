// Stand-in of the Unity engine: NavMeshObstacle (shape, center, size, radius, height, carving), a plain
// holder (the stand-in's navigation ignores obstacles), and NavMeshObstacleShape.
namespace UnityEngine.AI
{
    public enum NavMeshObstacleShape { Capsule = 0, Box = 1 }

    public class NavMeshObstacle : Behaviour
    {
        public NavMeshObstacleShape shape { get; set; } = NavMeshObstacleShape.Box;
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 1f;
        public bool carving { get; set; }
        public bool carveOnlyStationary { get; set; } = true;
    }
}
