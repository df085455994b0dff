using UnityEngine;

/// <summary>
/// Debug and gizmo drawing of shapes (cones, circles, spheres, cubes, planes). Nothing is drawn
/// without a renderer, so these draw nothing.
/// </summary>
public static class DebugExtension
{
	public static void DrawCone(Vector3 position, Vector3 direction, Color color, float angle)
	{
	}

	public static void DrawCircle(Vector3 position, float radius)
	{
	}

	public static void DrawCircle(Vector3 position, Vector3 up, Color color, float radius)
	{
	}

	public static void DebugWireSphere(Vector3 position, Color color, float radius)
	{
	}

	public static void DrawLocalCube(Matrix4x4 transform, Vector3 size)
	{
	}

	public static void DrawPlane(Vector3 position, Vector3 normal, Vector2 size)
	{
	}
}
