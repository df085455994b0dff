// Stand-in of the Unity engine: NavMesh. The navigation surface is taken to be the whole ground plane
// y = 0: a position is sampled onto it when within maxDistance of it, a path is the straight line, a
// navmesh ray is never blocked and there are no edges.
namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public const int AllAreas = -1;

        public delegate void OnNavMeshPreUpdate();

        public static OnNavMeshPreUpdate onPreUpdate;

        static readonly string[] s_Areas = { "Walkable", "Not Walkable", "Jump", "nogo" };

        public static int GetAreaFromName(string areaName)
        {
            return System.Array.IndexOf(s_Areas, areaName);
        }

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            float height = System.Math.Abs(sourcePosition.y);
            if (height > maxDistance)
            {
                hit.position = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
                hit.distance = float.PositiveInfinity;
                return false;
            }
            hit.position = new Vector3(sourcePosition.x, 0f, sourcePosition.z);
            hit.normal = new Vector3(0, 1, 0);
            hit.distance = height;
            hit.mask = 1;
            hit.hit = true;
            return true;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.SetStraight(sourcePosition, targetPosition);
            return true;
        }

        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = targetPosition;
            hit.distance = (targetPosition - sourcePosition).magnitude;
            hit.mask = 1;
            return false;
        }

        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            hit.distance = float.PositiveInfinity;
            return false;
        }
    }
}
