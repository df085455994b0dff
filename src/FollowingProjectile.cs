/*
 * Homing projectile that picks a target point each frame and moves toward it by one of four follow
 * modes. The point is targetPosition when useTargetPosition is set. Otherwise it is the actor's
 * body marker cached at Launch, then the target transform, then targetPosition as the last
 * fallback. After moving, it ends itself once when it passes the target. It then runs sphere
 * collisions unless hitOnlyOnEnd is set.
 */
using UnityEngine;

public class FollowingProjectile : Projectile
{
	public enum FollowType
	{
		Speed,
		Time,
		Aprox,
		Distance
	}
	[Header( "Following" )]
	public FollowType followType;

	public float maxAngleBetween = 3.0f;

	[ShowWhen( "followType", ShowWhenAttribute.Condition.Equals, 3 )]public float minDistance = 3.0f;

	public bool useTargetPosition;
	public Actor.BodyMarker targetMarker = Actor.BodyMarker.BodyCenter;
	public bool useTargetBodyMarker;
	bool m_distanceReached = false;
	Actor m_targetActor = null;
	bool m_ended = false;

	protected override void UpdateMovement()
	{
		bool positionInitiallyForwards, positionNowForwards;
		Vector3 targetPos = useTargetPosition?targetPosition:(m_targetActor)?m_targetActor.GetBodyMarker( targetMarker ).position:(target)?target.position:targetPosition;
		Vector3 vectorToTarget = (targetPos - transform.position);
		float sqrMagnitude = vectorToTarget.sqrMagnitude;
		vectorToTarget.Normalize();
		// Before the move this dot product is negative, because the offset points away from the
		// target. If the move carries the projectile past the target along that line it turns
		// positive, and the change triggers End below.
		positionInitiallyForwards = Vector3.Dot( vectorToTarget, transform.position - targetPos ) > 0;
		switch( followType )
		{
		case FollowType.Speed:
			transform.forward = vectorToTarget;
			transform.position += transform.forward * Time.deltaTime * speed;
			break;
		case FollowType.Time:
			// Position comes from the timer, not from speed. It goes from the launch position to
			// the target, so it arrives exactly at lifeTime. For example, lifeTime 2 and m_timer
			// 0.5 put it a quarter of the way.
			float timeLerp = Mathf.Clamp01(m_timer / lifeTime);
			transform.forward = vectorToTarget;
			transform.position = Vector3.Lerp( m_launchPosition, targetPos, timeLerp );
			break;
		case FollowType.Aprox:
			// Re-aims only when the target lies within maxAngleBetween degrees of the current
			// facing. Otherwise it keeps flying straight.
			if( Vector3.Angle( transform.forward, vectorToTarget ) < maxAngleBetween )
			{
				transform.forward = vectorToTarget;
			}
			transform.position += transform.forward * Time.deltaTime * speed;
			break;
		case FollowType.Distance:
			// Steering stops within minDistance of the target, after which the projectile flies
			// straight.
			if( sqrMagnitude > minDistance * minDistance )
			{
				if( !m_distanceReached )
				{
					transform.forward = vectorToTarget;
				}
			}
			else
			{
				m_distanceReached = true;
			}
			transform.position += transform.forward * Time.deltaTime * speed;
			break;
		}
		positionNowForwards = Vector3.Dot( vectorToTarget, transform.position - targetPos ) > 0;
		// m_ended keeps End from being called again on later crossings. Launch clears it.
		if( positionInitiallyForwards != positionNowForwards && !m_ended )
		{
			End( transform.position );
			m_ended = true;
		}
		if( !hitOnlyOnEnd && ( m_sphere == null ) )
		{
			ProcessSphericalCollisions();
		}
	}

	protected override void Hit( GameObject go, Vector3 position )
	{
		base.Hit( go, position );

		// Clearing the flag lets Distance mode steer again after a hit. RemoveFromScene clears it
		// the same way.
		m_distanceReached = false;
	}

	public override void Launch()
	{
		base.Launch();
		m_targetActor = null;
		// The Actor is looked up once per launch, and only when body markers are requested.
		if( target && useTargetBodyMarker )
		{
			m_targetActor = target.GetComponent<Actor>();
		}
		m_ended = false;
	}

	protected override void RemoveFromScene()
	{
		base.RemoveFromScene();

		m_distanceReached = false;
	}
}
