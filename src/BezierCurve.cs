using UnityEngine;

/// <summary>
/// One cubic Bezier curve: points 0 and 3 are its ends, 1 and 2 its handles, all local to this
/// object. GetPoint gives world positions.
/// </summary>
public class BezierCurve : MonoBehaviour
{
	public Vector3[] points = new Vector3[4];

	public Vector3 GetPoint(float t)
	{
		return transform.TransformPoint(Bezier.GetPoint(points[0], points[1], points[2], points[3], t));
	}
}
