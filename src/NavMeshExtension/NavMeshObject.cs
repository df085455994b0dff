using System.Collections.Generic;
using UnityEngine;

namespace NavMeshExtension
{
	/// <summary>
	/// A named area of the walkable ground: a convex polygon given by its corners (points, local
	/// to this object, in order around the edge), tested and sampled in the horizontal plane.
	/// NavMeshManager finds the areas by name and by position; an area may carry a SinkArea or an
	/// ExposureArea on the same object.
	/// </summary>
	public class NavMeshObject : MonoBehaviour, IQuadTreeObject
	{
		/// <summary>
		/// Triangles picked from areas near a position, to sample random points from several areas
		/// at once (see Contextual).
		/// </summary>
		public class AreaContext
		{
			internal readonly List<Vector3> corners = new List<Vector3>();
			internal readonly List<float> areas = new List<float>();
			internal float totalArea;

			public void Reset()
			{
				corners.Clear();
				areas.Clear();
				totalArea = 0f;
			}

			internal void Add(Vector3 a, Vector3 b, Vector3 c)
			{
				float area = TriangleArea2D(a, b, c);
				if (area <= 0f)
					return;
				corners.Add(a);
				corners.Add(b);
				corners.Add(c);
				areas.Add(area);
				totalArea += area;
			}
		}

		public Vector3[] points = new Vector3[0];

		/// <summary>
		/// Higher priority wins where exposure areas overlap.
		/// </summary>
		public int priority;

		/// <summary>
		/// Standing on this area blocks the world switch.
		/// </summary>
		public bool worldSwitchBlock;

		public SinkArea sinkArea;
		public ExposureArea exposureArea;

		private void Awake()
		{
			if (!sinkArea)
				sinkArea = GetComponent<SinkArea>();
			if (!exposureArea)
				exposureArea = GetComponent<ExposureArea>();
		}

		private Vector3[] WorldPoints()
		{
			var world = new Vector3[points.Length];
			for (int i = 0; i < points.Length; i++)
				world[i] = transform.TransformPoint(points[i]);
			return world;
		}

		/// <summary>
		/// Bounds in the horizontal plane: x is world x, y is world z.
		/// </summary>
		public Rect GetRect()
		{
			Vector3[] world = WorldPoints();
			if (world.Length == 0)
				return new Rect(transform.position.x, transform.position.z, 0f, 0f);
			float xMin = world[0].x, xMax = world[0].x, zMin = world[0].z, zMax = world[0].z;
			foreach (Vector3 p in world)
			{
				xMin = Mathf.Min(xMin, p.x);
				xMax = Mathf.Max(xMax, p.x);
				zMin = Mathf.Min(zMin, p.z);
				zMax = Mathf.Max(zMax, p.z);
			}
			return new Rect(xMin, zMin, xMax - xMin, zMax - zMin);
		}

		public bool IsPointInside(Vector3 position)
		{
			Rect rect = GetRect();
			if (position.x < rect.xMin || position.x > rect.xMax || position.z < rect.yMin || position.z > rect.yMax)
				return false;
			return IsPointInsideNoBoundsCheck(position);
		}

		/// <summary>
		/// Point-in-polygon test in the horizontal plane, for callers that checked the bounds.
		/// </summary>
		public bool IsPointInsideNoBoundsCheck(Vector3 position)
		{
			Vector3[] world = WorldPoints();
			bool inside = false;
			for (int i = 0, j = world.Length - 1; i < world.Length; j = i++)
			{
				Vector3 a = world[i];
				Vector3 b = world[j];
				if ((a.z > position.z) != (b.z > position.z)
					&& position.x < (b.x - a.x) * (position.z - a.z) / (b.z - a.z) + a.x)
					inside = !inside;
			}
			return inside;
		}

		/// <summary>
		/// Horizontal distance from the position to the nearest edge of the area.
		/// </summary>
		public float NearestDistance(Vector3 position)
		{
			Vector3 nearest = NearestPointXZ(position);
			float dx = nearest.x - position.x;
			float dz = nearest.z - position.z;
			return Mathf.Sqrt(dx * dx + dz * dz);
		}

		/// <summary>
		/// The point of the area's edge nearest to the position in the horizontal plane; the
		/// position's height is kept.
		/// </summary>
		public Vector3 NearestPointXZ(Vector3 position)
		{
			Vector3[] world = WorldPoints();
			if (world.Length == 0)
				return new Vector3(transform.position.x, position.y, transform.position.z);
			Vector2 p = new Vector2(position.x, position.z);
			Vector2 best = new Vector2(world[0].x, world[0].z);
			float bestSq = float.MaxValue;
			for (int i = 0, j = world.Length - 1; i < world.Length; j = i++)
			{
				Vector2 a = new Vector2(world[j].x, world[j].z);
				Vector2 b = new Vector2(world[i].x, world[i].z);
				Vector2 ab = b - a;
				float lengthSq = ab.sqrMagnitude;
				float t = lengthSq > 0f ? Mathf.Clamp01(((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / lengthSq) : 0f;
				Vector2 q = a + ab * t;
				float dSq = (p - q).sqrMagnitude;
				if (dSq < bestSq)
				{
					bestSq = dSq;
					best = q;
				}
			}
			return new Vector3(best.x, position.y, best.y);
		}

		/// <summary>
		/// A uniformly random point of the area (fan triangles weighted by their area). A null
		/// generator uses UnityEngine.Random.
		/// </summary>
		public Vector3 RandomPointInsidePreciseConvex2D(RandomGenerator generator = null)
		{
			var context = new AreaContext();
			AddTriangles(context, null, 0f);
			return Contextual.RandomPointInsidePreciseConvex2D(context, transform.position, generator);
		}

		/// <summary>
		/// Adds to the context the triangles of this area that come within the distance
		/// (given squared) of the position in the horizontal plane.
		/// </summary>
		public void InsertAreasBasedOnDistance2D(ref AreaContext context, Vector3 position, float maxDistanceSq)
		{
			if (context == null)
				context = new AreaContext();
			AddTriangles(context, position, maxDistanceSq);
		}

		private void AddTriangles(AreaContext context, Vector3? near, float maxDistanceSq)
		{
			Vector3[] world = WorldPoints();
			for (int i = 1; i + 1 < world.Length; i++)
			{
				Vector3 a = world[0], b = world[i], c = world[i + 1];
				if (near.HasValue && DistanceSq2D(near.Value, a, b, c) > maxDistanceSq)
					continue;
				context.Add(a, b, c);
			}
		}

		internal static float TriangleArea2D(Vector3 a, Vector3 b, Vector3 c)
		{
			return Mathf.Abs((b.x - a.x) * (c.z - a.z) - (c.x - a.x) * (b.z - a.z)) * 0.5f;
		}

		/// <summary>
		/// Squared horizontal distance from p to the triangle (0 inside).
		/// </summary>
		private static float DistanceSq2D(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
		{
			float d1 = Cross2D(a, b, p), d2 = Cross2D(b, c, p), d3 = Cross2D(c, a, p);
			bool hasNeg = d1 < 0f || d2 < 0f || d3 < 0f;
			bool hasPos = d1 > 0f || d2 > 0f || d3 > 0f;
			if (!(hasNeg && hasPos))
				return 0f;
			return Mathf.Min(SegmentSq2D(p, a, b), Mathf.Min(SegmentSq2D(p, b, c), SegmentSq2D(p, c, a)));
		}

		private static float Cross2D(Vector3 a, Vector3 b, Vector3 p)
		{
			return (b.x - a.x) * (p.z - a.z) - (b.z - a.z) * (p.x - a.x);
		}

		private static float SegmentSq2D(Vector3 p, Vector3 a, Vector3 b)
		{
			float abx = b.x - a.x, abz = b.z - a.z;
			float lengthSq = abx * abx + abz * abz;
			float t = lengthSq > 0f ? Mathf.Clamp01(((p.x - a.x) * abx + (p.z - a.z) * abz) / lengthSq) : 0f;
			float dx = p.x - (a.x + abx * t), dz = p.z - (a.z + abz * t);
			return dx * dx + dz * dz;
		}
	}
}
