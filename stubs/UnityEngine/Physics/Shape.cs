// Stand-in of the Unity engine: the world-space shape of a collider (a capsule, i.e. a segment with a
// radius, of which a sphere is the zero-length case; or an oriented box) with the overlap, closest-point
// and ray tests that Physics' queries and the trigger messages are answered from.
using System;

namespace UnityEngine
{
    internal struct Shape
    {
        public bool isBox;
        // Capsule: segment a-b with radius.
        public Vector3 a, b;
        public float radius;
        // Box: centre, unit axes and half extents along them.
        public Vector3 center, ax, ay, az, half;

        public static Shape Capsule(Vector3 a, Vector3 b, float radius)
        {
            Shape s = default(Shape);
            s.a = a; s.b = b; s.radius = radius;
            return s;
        }

        public static Shape Box(Vector3 center, Quaternion rotation, Vector3 half)
        {
            Shape s = default(Shape);
            s.isBox = true;
            s.center = center;
            s.ax = rotation * new Vector3(1, 0, 0);
            s.ay = rotation * new Vector3(0, 1, 0);
            s.az = rotation * new Vector3(0, 0, 1);
            s.half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            return s;
        }

        public Bounds WorldBounds()
        {
            if (!isBox)
            {
                Vector3 min = new Vector3(Math.Min(a.x, b.x) - radius, Math.Min(a.y, b.y) - radius, Math.Min(a.z, b.z) - radius);
                Vector3 max = new Vector3(Math.Max(a.x, b.x) + radius, Math.Max(a.y, b.y) + radius, Math.Max(a.z, b.z) + radius);
                return new Bounds((min + max) * 0.5f, max - min);
            }
            float ex = Math.Abs(ax.x) * half.x + Math.Abs(ay.x) * half.y + Math.Abs(az.x) * half.z;
            float ey = Math.Abs(ax.y) * half.x + Math.Abs(ay.y) * half.y + Math.Abs(az.y) * half.z;
            float ez = Math.Abs(ax.z) * half.x + Math.Abs(ay.z) * half.y + Math.Abs(az.z) * half.z;
            return new Bounds(center, new Vector3(ex, ey, ez) * 2f);
        }

        public static bool BoundsTouch(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        // The point of the shape nearest to p (p itself when inside).
        public Vector3 ClosestPoint(Vector3 p)
        {
            if (isBox) return ClosestOnBox(p);
            Vector3 c = ClosestOnSegment(p, a, b);
            Vector3 d = p - c;
            float len = d.magnitude;
            if (len <= radius) return p;
            return c + d * (radius / len);
        }

        Vector3 ClosestOnBox(Vector3 p)
        {
            Vector3 d = p - center;
            float x = Clamp(Vector3.Dot(d, ax), half.x);
            float y = Clamp(Vector3.Dot(d, ay), half.y);
            float z = Clamp(Vector3.Dot(d, az), half.z);
            return center + ax * x + ay * y + az * z;
        }

        static float Clamp(float v, float h) { return v < -h ? -h : (v > h ? h : v); }

        public bool Contains(Vector3 p)
        {
            if (!isBox) return (p - ClosestOnSegment(p, a, b)).sqrMagnitude <= radius * radius;
            Vector3 d = p - center;
            return Math.Abs(Vector3.Dot(d, ax)) <= half.x && Math.Abs(Vector3.Dot(d, ay)) <= half.y && Math.Abs(Vector3.Dot(d, az)) <= half.z;
        }

        public static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float len2 = ab.sqrMagnitude;
            if (len2 < 1e-12f) return a;
            float t = Vector3.Dot(p - a, ab) / len2;
            t = t < 0 ? 0 : (t > 1 ? 1 : t);
            return a + ab * t;
        }

        // Closest points of the segments p1-q1 and p2-q2.
        static void SegmentSegment(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
        {
            Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
            float a = d1.sqrMagnitude, e = d2.sqrMagnitude, f = Vector3.Dot(d2, r);
            float s, t;
            if (a < 1e-12f && e < 1e-12f) { c1 = p1; c2 = p2; return; }
            if (a < 1e-12f) { s = 0; t = Clamp01(f / e); }
            else
            {
                float c = Vector3.Dot(d1, r);
                if (e < 1e-12f) { t = 0; s = Clamp01(-c / a); }
                else
                {
                    float b = Vector3.Dot(d1, d2), denom = a * e - b * b;
                    s = denom > 1e-12f ? Clamp01((b * f - c * e) / denom) : 0f;
                    t = (b * s + f) / e;
                    if (t < 0) { t = 0; s = Clamp01(-c / a); }
                    else if (t > 1) { t = 1; s = Clamp01((b - c) / a); }
                }
            }
            c1 = p1 + d1 * s;
            c2 = p2 + d2 * t;
        }

        static float Clamp01(float v) { return v < 0 ? 0 : (v > 1 ? 1 : v); }

        // Distance from the segment a-b to the box (0 when they meet), by alternating projections.
        float SegmentBoxDistance(Vector3 sa, Vector3 sb)
        {
            Vector3 p = (sa + sb) * 0.5f;
            Vector3 q = ClosestOnBox(p);
            for (int i = 0; i < 24; i++)
            {
                p = ClosestOnSegment(q, sa, sb);
                Vector3 q2 = ClosestOnBox(p);
                if ((q2 - q).sqrMagnitude < 1e-10f) { q = q2; break; }
                q = q2;
            }
            return (p - q).magnitude;
        }

        public static bool Overlap(Shape s, Shape t)
        {
            if (!s.isBox && !t.isBox)
            {
                Vector3 c1, c2;
                SegmentSegment(s.a, s.b, t.a, t.b, out c1, out c2);
                float r = s.radius + t.radius;
                return (c1 - c2).sqrMagnitude <= r * r;
            }
            if (s.isBox && t.isBox) return BoxBox(s, t);
            Shape box = s.isBox ? s : t, cap = s.isBox ? t : s;
            return box.SegmentBoxDistance(cap.a, cap.b) <= cap.radius;
        }

        // Separating axis test of two oriented boxes.
        static bool BoxBox(Shape s, Shape t)
        {
            Vector3[] axes = new Vector3[15];
            axes[0] = s.ax; axes[1] = s.ay; axes[2] = s.az;
            axes[3] = t.ax; axes[4] = t.ay; axes[5] = t.az;
            int n = 6;
            Vector3[] sa = { s.ax, s.ay, s.az }, ta = { t.ax, t.ay, t.az };
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    Vector3 c = Vector3.Cross(sa[i], ta[j]);
                    if (c.sqrMagnitude > 1e-8f) axes[n++] = c;
                }
            Vector3 d = t.center - s.center;
            for (int i = 0; i < n; i++)
            {
                Vector3 l = axes[i];
                float rs = s.half.x * Math.Abs(Vector3.Dot(s.ax, l)) + s.half.y * Math.Abs(Vector3.Dot(s.ay, l)) + s.half.z * Math.Abs(Vector3.Dot(s.az, l));
                float rt = t.half.x * Math.Abs(Vector3.Dot(t.ax, l)) + t.half.y * Math.Abs(Vector3.Dot(t.ay, l)) + t.half.z * Math.Abs(Vector3.Dot(t.az, l));
                if (Math.Abs(Vector3.Dot(d, l)) > rs + rt) return false;
            }
            return true;
        }

        // The shape grown by r on every side (a box keeps its corners square: an approximation).
        public Shape Inflated(float r)
        {
            Shape s = this;
            if (isBox) s.half = half + new Vector3(r, r, r);
            else s.radius = radius + r;
            return s;
        }

        // First entry of the ray (unit dir) into the shape within maxDistance; a ray that starts inside
        // the shape does not hit it, as in the engine.
        public bool Raycast(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0; normal = Vector3.zero;
            if (Contains(origin)) return false;
            return isBox ? RayBox(origin, dir, maxDistance, out distance, out normal)
                         : RayCapsule(origin, dir, maxDistance, out distance, out normal);
        }

        bool RayBox(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0; normal = Vector3.zero;
            Vector3 d = origin - center;
            Vector3[] axes = { ax, ay, az };
            float[] h = { half.x, half.y, half.z };
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector3 nmin = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float o = Vector3.Dot(d, axes[i]), v = Vector3.Dot(dir, axes[i]);
                if (Math.Abs(v) < 1e-9f)
                {
                    if (o < -h[i] || o > h[i]) return false;
                    continue;
                }
                float t1 = (-h[i] - o) / v, t2 = (h[i] - o) / v;
                Vector3 n1 = axes[i] * -1f;
                if (t1 > t2) { float tt = t1; t1 = t2; t2 = tt; n1 = axes[i]; }
                if (t1 > tmin) { tmin = t1; nmin = n1; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmin < 0 || tmin > maxDistance) return false;
            distance = tmin; normal = nmin;
            return true;
        }

        bool RayCapsule(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0; normal = Vector3.zero;
            float best = float.PositiveInfinity;
            float t;
            if (RaySphere(origin, dir, a, radius, out t) && t < best) best = t;
            if (RaySphere(origin, dir, b, radius, out t) && t < best) best = t;
            Vector3 axis = b - a;
            float len = axis.magnitude;
            if (len > 1e-6f)
            {
                Vector3 u = axis * (1f / len);
                Vector3 w = origin - a;
                Vector3 dp = dir - u * Vector3.Dot(dir, u), wp = w - u * Vector3.Dot(w, u);
                float qa = dp.sqrMagnitude, qb = 2f * Vector3.Dot(dp, wp), qc = wp.sqrMagnitude - radius * radius;
                float disc = qb * qb - 4f * qa * qc;
                if (qa > 1e-12f && disc >= 0)
                {
                    t = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
                    float along = Vector3.Dot(w + dir * t, u);
                    if (t >= 0 && along >= 0 && along <= len && t < best) best = t;
                }
            }
            if (float.IsPositiveInfinity(best) || best > maxDistance) return false;
            distance = best;
            Vector3 p = origin + dir * best;
            normal = (p - ClosestOnSegment(p, a, b)).normalized;
            return true;
        }

        static bool RaySphere(Vector3 origin, Vector3 dir, Vector3 c, float r, out float t)
        {
            Vector3 m = origin - c;
            float bb = Vector3.Dot(m, dir), cc = m.sqrMagnitude - r * r;
            t = 0;
            float disc = bb * bb - cc;
            if (disc < 0) return false;
            t = -bb - (float)Math.Sqrt(disc);
            return t >= 0;
        }
    }
}
