// Stand-in of the Unity engine: Physics. The queries (overlap, check, raycast, sphere cast, linecast) answer
// from the world-space shapes of the enabled colliders of active objects, filtered by layer mask and
// QueryTriggerInteraction. StandInSimulateTriggers() raises the trigger messages; nothing else is simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        const int AllLayers = ~0;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        // ---- overlap queries ----

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Overlap(Shape.Capsule(position, position, radius), layerMask, queryTriggerInteraction).ToArray();
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Fill(Overlap(Shape.Capsule(position, position, radius), layerMask, queryTriggerInteraction), results);
        }

        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation, int mask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Fill(Overlap(Shape.Box(center, orientation, halfExtents), mask, queryTriggerInteraction), results);
        }

        public static int OverlapCapsuleNonAlloc(Vector3 point0, Vector3 point1, float radius, Collider[] results, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Fill(Overlap(Shape.Capsule(point0, point1, radius), layerMask, queryTriggerInteraction), results);
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Overlap(Shape.Capsule(position, position, radius), layerMask, queryTriggerInteraction).Count > 0;
        }

        // ---- ray queries ----

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction, out hit);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray.origin, ray.direction, 0f, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }

        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // The hits are sorted nearest first, and only the nearest are kept when the array is
            // too short; Unity's RaycastNonAlloc returns hits in no guaranteed order.
            List<RaycastHit> hits = CastAll(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction);
            int n = System.Math.Min(hits.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = hits[i];
            return n;
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, direction, radius, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 d = end - start;
            return Cast(start, d, 0f, d.magnitude, layerMask, queryTriggerInteraction, out hitInfo);
        }

        // ---- shared machinery ----

        // The colliders that queries and triggers consider: enabled, on an active object.
        internal static List<Collider> LiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c != null && c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
            return list;
        }

        /// <summary>
        /// UseGlobal is treated like Collide, so triggers are always hit; Unity resolves UseGlobal
        /// through Physics.queriesHitTriggers, and this matches Unity only while that setting keeps
        /// its default of true.
        /// </summary>
        static bool Passes(Collider c, int layerMask, QueryTriggerInteraction q)
        {
            if ((layerMask & (1 << c.gameObject.layer)) == 0) return false;
            return !(c.isTrigger && q == QueryTriggerInteraction.Ignore);
        }

        static List<Collider> Overlap(Shape shape, int layerMask, QueryTriggerInteraction q)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in LiveColliders())
                if (Passes(c, layerMask, q) && Shape.Overlap(shape, c.WorldShape())) found.Add(c);
            return found;
        }

        static int Fill(List<Collider> found, Collider[] results)
        {
            int n = System.Math.Min(found.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = found[i];
            return n;
        }

        // Every collider that the ray (radius 0) or the swept sphere meets within maxDistance, nearest first.
        // A shape that the cast starts inside is not met, as in the engine.
        static List<RaycastHit> CastAll(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            float len = direction.magnitude;
            if (len < 1e-12f) return hits;
            Vector3 dir = direction * (1f / len);
            foreach (Collider c in LiveColliders())
            {
                if (!Passes(c, layerMask, q)) continue;
                Shape s = c.WorldShape();
                float distance;
                Vector3 normal;
                if (!s.Inflated(radius).Raycast(origin, dir, maxDistance, out distance, out normal)) continue;
                Vector3 at = origin + dir * distance;
                hits.Add(new RaycastHit(c, radius > 0f ? s.ClosestPoint(at) : at, normal, distance));
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        static bool Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction q, out RaycastHit hitInfo)
        {
            List<RaycastHit> hits = CastAll(origin, direction, radius, maxDistance, layerMask, q);
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        // ---- trigger messages ----

        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) x, (Collider, Collider) y)
            {
                return ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
            }

            public int GetHashCode((Collider, Collider) p)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item1) * 31
                    + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item2);
            }
        }

        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>(new PairComparer());

        /// <summary>
        /// Called by the player loop once per fixed step, after the FixedUpdate callbacks. For every enabled
        /// trigger collider of an active object, finds the colliders overlapping it where one of the two has a
        /// Rigidbody (on its object or a parent; two colliders of one Rigidbody never meet), and sends
        /// OnTriggerEnter / OnTriggerStay / OnTriggerExit(Collider) to the scripts of both objects (and of the
        /// Rigidbody's object when it is another one). A pair whose collider is disabled or destroyed is
        /// dropped without an exit message, as in the engine.
        /// </summary>
        public static void StandInSimulateTriggers()
        {
            List<Collider> live = LiveColliders();
            int n = live.Count;
            Shape[] shapes = new Shape[n];
            Bounds[] bounds = new Bounds[n];
            Rigidbody[] bodies = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                shapes[i] = live[i].WorldShape();
                bounds[i] = shapes[i].WorldBounds();
                bodies[i] = live[i].attachedRigidbody;
            }

            PairComparer cmp = new PairComparer();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>(cmp);
            List<(Collider, Collider)> order = new List<(Collider, Collider)>();
            for (int i = 0; i < n; i++)
            {
                if (!live[i].isTrigger) continue;
                for (int j = 0; j < n; j++)
                {
                    if (i == j) continue;
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) continue;
                    // The layer collision matrix is not checked here; Unity sends no trigger
                    // messages for a pair whose layers are set to ignore each other.
                    if (!Shape.BoundsTouch(bounds[i], bounds[j]) || !Shape.Overlap(shapes[i], shapes[j])) continue;
                    (Collider, Collider) pair = (live[i], live[j]);
                    if (now.Contains(pair) || now.Contains((live[j], live[i]))) continue;
                    now.Add(pair);
                    order.Add(pair);
                }
            }

            List<(Collider, Collider)> exits = new List<(Collider, Collider)>();
            foreach ((Collider, Collider) old in s_Touching)
            {
                if (now.Contains(old) || now.Contains((old.Item2, old.Item1))) continue;
                if (IsLive(old.Item1) && IsLive(old.Item2)) exits.Add(old);
            }

            HashSet<(Collider, Collider)> before = s_Touching;
            s_Touching = now;

            foreach ((Collider, Collider) p in order)
            {
                bool stay = before.Contains(p) || before.Contains((p.Item2, p.Item1));
                Send(p.Item1, p.Item2, stay ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach ((Collider, Collider) p in exits) Send(p.Item1, p.Item2, "OnTriggerExit");
        }

        static bool IsLive(Collider c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy;
        }

        static void Send(Collider a, Collider b, string message)
        {
            SendTo(a, b, message);
            SendTo(b, a, message);
        }

        static void SendTo(Collider self, Collider other, string message)
        {
            if (self == null) return;
            GameObject go = self.gameObject;
            TriggerMessages.Send(go, message, other);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && !ReferenceEquals(rb.gameObject, go)) TriggerMessages.Send(rb.gameObject, message, other);
        }
    }
}
