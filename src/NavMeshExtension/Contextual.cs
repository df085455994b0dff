using UnityEngine;

namespace NavMeshExtension
{
	/// <summary>
	/// Random points over the triangles gathered in a NavMeshObject.AreaContext.
	/// </summary>
	public static class Contextual
	{
		/// <summary>
		/// A uniformly random point of the gathered triangles (each weighted by its horizontal
		/// area); the fallback when the context holds none. A null generator uses
		/// UnityEngine.Random.
		/// </summary>
		public static Vector3 RandomPointInsidePreciseConvex2D(NavMeshObject.AreaContext context, Vector3 fallback, RandomGenerator generator)
		{
			if (context == null || context.areas.Count == 0)
				return fallback;

			float pick = RandomGenerator.Range(0f, context.totalArea, generator);
			int index = context.areas.Count - 1;
			for (int i = 0; i < context.areas.Count; i++)
			{
				if (pick <= context.areas[i])
				{
					index = i;
					break;
				}
				pick -= context.areas[i];
			}

			Vector3 a = context.corners[index * 3];
			Vector3 b = context.corners[index * 3 + 1];
			Vector3 c = context.corners[index * 3 + 2];
			float r1 = RandomGenerator.Range(0f, 1f, generator);
			float r2 = RandomGenerator.Range(0f, 1f, generator);
			if (r1 + r2 > 1f)
			{
				r1 = 1f - r1;
				r2 = 1f - r2;
			}
			return a + (b - a) * r1 + (c - a) * r2;
		}
	}
}
