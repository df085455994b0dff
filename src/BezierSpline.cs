using UnityEngine;

/// <summary>
/// A chain of cubic Bezier curves (camera paths, patrol paths): points holds 3n + 1 positions
/// local to this object, each curve sharing its first point with the previous curve's last.
/// GetPoint(t) walks the whole chain as t goes from 0 to 1 and gives world positions. A looping
/// spline ends where it starts.
/// </summary>
public class BezierSpline : MonoBehaviour
{
	public Vector3[] points = new Vector3[0];

	[SerializeField]
	private bool loop;

	public bool Loop
	{
		get { return loop; }
	}

	private int CurveCount
	{
		get { return (points.Length - 1) / 3; }
	}

	public Vector3 GetPoint(float t)
	{
		int curves = CurveCount;
		if (curves <= 0)
			return points.Length > 0 ? transform.TransformPoint(points[0]) : transform.position;

		int i;
		if (t >= 1f)
		{
			t = 1f;
			i = points.Length - 4;
		}
		else
		{
			t = Mathf.Clamp01(t) * curves;
			int curve = (int)t;
			t -= curve;
			i = curve * 3;
		}
		return transform.TransformPoint(Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t));
	}
}
