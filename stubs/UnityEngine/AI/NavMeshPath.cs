// Stand-in of the Unity engine: NavMeshPath (corners, status) and NavMeshPathStatus.
namespace UnityEngine.AI
{
    /// <summary>
    /// Holds path corners; SetStraight makes a straight two-corner complete path, where Unity
    /// routes over the NavMesh.
    /// </summary>
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public sealed class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];

        public Vector3[] corners { get { return (Vector3[])m_Corners.Clone(); } }
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;

        public void ClearCorners()
        {
            m_Corners = new Vector3[0];
            status = NavMeshPathStatus.PathInvalid;
        }

        public int GetCornersNonAlloc(Vector3[] results)
        {
            int n = System.Math.Min(results.Length, m_Corners.Length);
            for (int i = 0; i < n; i++) results[i] = m_Corners[i];
            return n;
        }

        internal void SetStraight(Vector3 from, Vector3 to)
        {
            m_Corners = new Vector3[] { from, to };
            status = NavMeshPathStatus.PathComplete;
        }
    }
}
