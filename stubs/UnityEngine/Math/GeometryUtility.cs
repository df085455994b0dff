// Stand-in of the Unity engine: GeometryUtility (a camera's six frustum planes, and the box-against-planes test).
namespace UnityEngine
{
    public static class GeometryUtility
    {
        // Planes point inwards, in the order left, right, bottom, top, near, far, taken from the rows of
        // projection * worldToCamera.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Matrix4x4 m = camera.projectionMatrix * camera.worldToCameraMatrix;
            Plane[] planes = new Plane[6];
            planes[0] = FromRows(m, 3, 0, 1f);
            planes[1] = FromRows(m, 3, 0, -1f);
            planes[2] = FromRows(m, 3, 1, 1f);
            planes[3] = FromRows(m, 3, 1, -1f);
            planes[4] = FromRows(m, 3, 2, 1f);
            planes[5] = FromRows(m, 3, 2, -1f);
            return planes;
        }

        static Plane FromRows(Matrix4x4 m, int a, int b, float sign)
        {
            Vector3 n = new Vector3(m[a, 0] + sign * m[b, 0], m[a, 1] + sign * m[b, 1], m[a, 2] + sign * m[b, 2]);
            float d = m[a, 3] + sign * m[b, 3];
            float len = n.magnitude;
            if (len > 0f)
            {
                n /= len;
                d /= len;
            }
            Plane p = new Plane();
            p.normal = n;
            p.distance = d;
            return p;
        }

        // False when the box lies wholly on the outer side of some plane.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center;
            Vector3 e = bounds.extents;
            foreach (Plane p in planes)
            {
                Vector3 n = p.normal;
                float r = e.x * System.Math.Abs(n.x) + e.y * System.Math.Abs(n.y) + e.z * System.Math.Abs(n.z);
                if (p.GetDistanceToPoint(c) + r < 0f) return false;
            }
            return true;
        }
    }
}
