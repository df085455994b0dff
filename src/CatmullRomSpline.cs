using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Catmull-Rom spline through a list of points (road centre lines). t runs from 0 at the first
/// point to 1 at the last over all segments; the end points are repeated for the end tangents.
/// </summary>
public class CatmullRomSpline
{
	private readonly List<Vector3> m_points = new List<Vector3>();

	public void Clear()
	{
		m_points.Clear();
	}

	public void AppendPoint(Vector3 point)
	{
		m_points.Add(point);
	}

	public Vector3 Interpolate(float t)
	{
		if (m_points.Count == 0)
			return Vector3.zero;
		if (m_points.Count == 1)
			return m_points[0];

		Vector3 p0, p1, p2, p3;
		float u = Segment(t, out p0, out p1, out p2, out p3);
		float u2 = u * u;
		float u3 = u2 * u;
		return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
	}

	/// <summary>
	/// Derivative of the position by the segment's own parameter.
	/// </summary>
	public Vector3 Derivative(float t)
	{
		if (m_points.Count < 2)
			return Vector3.zero;

		Vector3 p0, p1, p2, p3;
		float u = Segment(t, out p0, out p1, out p2, out p3);
		float u2 = u * u;
		return 0.5f * ((p2 - p0) + 2f * (2f * p0 - 5f * p1 + 4f * p2 - p3) * u + 3f * (3f * p1 - p0 - 3f * p2 + p3) * u2);
	}

	/// <summary>
	/// The four control points of the segment that t falls in, and t within that segment.
	/// </summary>
	private float Segment(float t, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3)
	{
		int segments = m_points.Count - 1;
		float scaled = Mathf.Clamp01(t) * segments;
		int i = Mathf.Min((int)scaled, segments - 1);
		float u = scaled - i;

		p1 = m_points[i];
		p2 = m_points[i + 1];
		p0 = i > 0 ? m_points[i - 1] : p1;
		p3 = i + 2 < m_points.Count ? m_points[i + 2] : p2;
		return u;
	}
}
