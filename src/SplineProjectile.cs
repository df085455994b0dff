/*
 * Flies a projectile along a cubic Bezier curve from its launch position to its target. Each
 * movement update advances a curve parameter, and the projectile ends once the parameter reaches
 * one. Both curve types raise the two inner control points by splineHeight. The narrowed type also
 * draws those points toward each other when launch and target are far apart.
 */
using UnityEngine;

public sealed class SplineProjectile : Projectile
{
	[Header("Spline")]
	public Type splineType = Type.TwoHandleBezier;
	public float splineHeight = 5f;

	[ShowWhen("splineType", ShowWhenAttribute.Condition.Equals, 1)]
	public float splineNarrowDistance = 1f;

	/// <summary>
	/// Curve parameter, reset to 0 on spawn and ending the flight at 1.
	/// </summary>
	private float m_t;

	// Spline is used only to change the pose of the transform
	public enum Type
	{
		TwoHandleBezier,
		TwoHandleNarrowedBezier
	}

	#region Events

	public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
	}

	public override void OnSpawn()
	{
		base.OnSpawn();
		m_t = 0f;
	}

	#endregion

	#region Movement

	protected override void UpdateMovement()
	{
		// With speed 0.5 and a step of 0.02, the parameter reaches 1 after 100 updates.
		m_t += speed * Utils.deltaTimeCap;

		switch (splineType)
		{
			case Type.TwoHandleBezier:
				_UpdateBezier();
				break;
			case Type.TwoHandleNarrowedBezier:
				_UpdateNarrowBezier();
				break;
		}

		// Along the way, spherical collisions are checked only when hitting is not limited to the
		// end and m_sphere is null.
		if (m_t >= 1f)
		{
			End(transform.position);
		}
		else if (!hitOnlyOnEnd && m_sphere == null)
		{
			ProcessSphericalCollisions();
		}
	}


	protected override void Hit(GameObject go, Vector3 position)
	{
		base.Hit(go, position);
	}

	/// <summary>
	/// Bezier spline projectile
	/// </summary>
	private void _UpdateBezier()
	{
		Vector3 p1 = m_launchPosition + Vector3.up * splineHeight;
		Vector3 p2 = targetPosition + Vector3.up * splineHeight;

		transform.position = Bezier.GetPoint(m_launchPosition, p1, p2, targetPosition, m_t);
		// The first derivative points along the path, so the projectile faces its direction of
		// travel.
		transform.forward = Bezier.GetFirstDerivative(m_launchPosition, p1, p2, targetPosition, m_t);
	}

	/// <summary>
	/// Narrowed Bezier spline projectile
	/// </summary>
	private void _UpdateNarrowBezier()
	{
		Vector3 vecTargetToLaunch = m_launchPosition - targetPosition;
		float d = vecTargetToLaunch.sqrMagnitude;
		Vector3 p1 = m_launchPosition + Vector3.up * splineHeight;
		Vector3 p2 = targetPosition + Vector3.up * splineHeight;

		// Squared lengths avoid a square root. With a narrow distance of 1, this applies when
		// launch and target are more than about 1.41 apart.
		if (d > splineNarrowDistance * splineNarrowDistance * 2f)
		{
			vecTargetToLaunch.Normalize();
			// The vector points from target to launch, so both control points shift inward by
			// splineNarrowDistance.
			p1 -= vecTargetToLaunch * splineNarrowDistance;
			p2 += vecTargetToLaunch * splineNarrowDistance;
		}

		transform.position = Bezier.GetPoint(m_launchPosition, p1, p2, targetPosition, m_t);
		transform.forward = Bezier.GetFirstDerivative(m_launchPosition, p1, p2, targetPosition, m_t);
	}

	#endregion
}
