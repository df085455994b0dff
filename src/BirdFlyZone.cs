/*
 * Defines a box-shaped flying area, taken from the transform, that picks destination points inside
 * it, reports its vertical limits and tests whether points lie within its horizontal footprint.
 * GetRandomPoint draws offsets in the local unit cube and converts them to world space. It only
 * accepts a point that is farther from the source than half the box's widest horizontal side and
 * on the far side of a plane through the centre. If sixteen tries fail, it returns a point
 * straight across the centre from the source.
 */
using UnityEngine;

public class BirdFlyZone : MonoBehaviour 
{
	/// <summary>
	/// Shrinks random local offsets to ±safeFrame/2, so 0.9 keeps samples within ±0.45 of the unit
	/// cube, inside 90% of each axis.
	/// </summary>
	[Range(0, 1)] public float safeFrame = 0.9f;
	public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	/// <summary>
	/// When false, no sample is ever accepted and GetRandomPoint always returns the fallback point.
	/// </summary>
	public bool checkFlyDistance = true;

	//===============================================================================
	//===============================================================================
	//===============================================================================

	private void OnDrawGizmos()
	{
		UnityUtils.DrawTransformedCubeGizmo(transform, color, false, Vector3.zero, Vector3.one);
	}

	public float GetMinimumYPoint()
	{
		// Half the local Y scale below the world position; for y = 10 and scale.y = 4 this gives
		// 8.
		Vector3 scale = transform.localScale / 2.0f;
		return transform.position.y - scale.y;
	}

	public float GetMaximumYPoint()
	{
		Vector3 scale = transform.localScale / 2.0f;
		return transform.position.y + scale.y;
	}

	public Vector3 GetRandomPoint(Vector3 srcPoint)
	{
		Vector3 scale = transform.localScale;
		Vector3 halfScale = scale * 0.5f;
		Vector3 point = srcPoint;
		// Minimum flight distance: for scale x = 10 and z = 6 it is 5, compared squared as 25 to
		// avoid a square root.
		float maxHorizontalSize = Mathf.Max(scale.x, scale.z) * 0.5f; 
		float maxHorizontalSizeSq = maxHorizontalSize * maxHorizontalSize;
		float randomScale = safeFrame * 0.5f;

		// Generate plane cutting our area
		Vector3 fromPointTo = srcPoint - transform.position;
		float mag = fromPointTo.magnitude;

		// When srcPoint sits on the centre the direction is left nearly zero, so the plane normal
		// and the fallback offset both collapse.
		if (mag > 0.001f)
		{
			fromPointTo /= mag;
		}

		// The plane passes through the centre and faces srcPoint; GetSide is true on srcPoint's
		// side, and such points are rejected.
		Plane awayPlane = new Plane(fromPointTo, transform.position);

		// Generate random point
		Vector3 randomPoint = new Vector3(Random.Range(-randomScale, randomScale), Random.Range(-randomScale, randomScale), Random.Range(-randomScale, randomScale));
		
		// Even iterations mirror the sample through the centre and push small x or z to the full
		// edge; odd iterations draw a fresh sample.
		for (int i = 0; i < 16; ++i)
		{
			point = transform.TransformPoint(randomPoint);
			float distSq = Utils.DistanceSq(srcPoint, point);
			
			bool pointBehind = awayPlane.GetSide(point);

			if (distSq > maxHorizontalSizeSq && !pointBehind && checkFlyDistance)
			{
				return point;
			}

			// Next vector
			if (i % 2 == 0)
			{
				// Move to opposite side
				randomPoint *= -1;

				// Add random scale
				if (Mathf.Abs(randomPoint.x) < 0.1f) randomPoint.x = -Mathf.Sign(randomPoint.x) * randomScale;
				// Mathf.Sign returns 1 for zero, so a zero component becomes -randomScale.
				if (Mathf.Abs(randomPoint.z) < 0.1f) randomPoint.z = -Mathf.Sign(randomPoint.z) * randomScale;
			}
			else
			{
				// Random sides
				randomPoint = new Vector3(Random.Range(-randomScale, randomScale), Random.Range(-randomScale, randomScale), Random.Range(-randomScale, randomScale));
			}
		}

		// Fallback lies opposite srcPoint, maxHorizontalSize from the centre.
		point = transform.position - fromPointTo * maxHorizontalSize;
		
		return point;
	}

	public bool IsPointInside2D(Vector3 point)
	{
		Vector3 localPoint = transform.InverseTransformPoint(point);

		// Compares against the local unit square, ±0.5 on x and z; height is ignored.
		return localPoint.x >= -0.5f && localPoint.x <= 0.5f && localPoint.z >= -0.5f && localPoint.z <= 0.5f;
	}
}
