/*
 * Flies a projectile by one of five targeting modes chosen in the inspector. Launch sets up the
 * mode. Physical and TimeToTarget give a Rigidbody a one-time velocity change so the physics
 * engine flies them, while ThrowToTarget records a start point and flight time for a scripted arc.
 * Each frame UpdateMovement either turns the projectile to face its Rigidbody velocity or moves it
 * by script. For every mode except Physical it then runs the base sphere collision check unless
 * hitOnlyOnEnd is set. Pulldown and GravitateToTarget get no setup in Launch and steer from
 * m_currentDirection, which starts as world forward unless Throw is called.
 */
using System;
using UnityEngine;

public sealed class BallisticProjectile : Projectile
{
	[HideInInspector]public Rigidbody rigidbody;
	public enum TargetingType
	{
		Physical,
		TimeToTarget,
		Pulldown,
		GravitateToTarget,
		ThrowToTarget
	}
	[Header( "Ballistic" )]
	public TargetingType targetingType;

	[Header("Pulldown")]
	public Vector3 gravity = new Vector3(0.0f, -1.0f, 0.0f);
	public float pulldownFactor = 1.0f;

	[Header("Gravitate Towards")]
	public bool explodeOnHeight = false;
	public bool explodeOnPass = false;
	public float explodeRadius = 1.0f;

	/// <summary>
	/// Unit heading for the script-driven modes. It is rotated a little each frame and renormalized
	/// after each rotation.
	/// </summary>
	Vector3 m_currentDirection = Vector3.forward;
	Vector3 m_startingDirection = Vector3.forward;

	[Header("ThrowToTarget")]
	public float maxProjectileHeight = 5.0f;
	Vector3 m_maxPoint = new Vector3();
	Vector3 m_startPoint = new Vector3();
	Vector3 m_oldPos = new Vector3();
	/// <summary>
	/// Path length summed over the ThrowToTarget flight. On the last flight frame it is divided by
	/// the flight time to get the speed kept after arrival.
	/// </summary>
	float m_totalDistance = 1.0f;
	
	private float m_flyTime = 0.0f;
	private float m_flyTimer = 0.0f;
	float m_curveSpeed = 1.0f;
		public override void Awake ()
	{
		base.Awake();
		rigidbody = GetComponent <Rigidbody>();
	}

	/// <summary>
	/// Any physics collision ends the projectile where it is, unless it is already stuck in
	/// something. The hit transform is stored before End runs.
	/// </summary>
	public void OnCollisionEnter( Collision col )
	{
		if( m_isStuckIn ) return;
		m_lastHitTransform = col.gameObject.transform;
		End (transform.position);
	}

	public override void Launch()
	{
		base.Launch();
		switch( targetingType )
		{
		case TargetingType.TimeToTarget:
			// Flight time is the distance divided by ten times speed, and the tiny epsilon keeps
			// it from dividing by zero when speed is 0. For example, distance 20 and speed 2 give
			// a time of about 1 s.
			Vector3 force = CalculateBestThrowSpeed( transform.position, targetPosition, Mathf.Abs((targetPosition - transform.position).magnitude) / (10.0f * speed + 0.0001f));
			Throw (force);
			break;
		case TargetingType.Physical:
			Vector3 direction = launchDirection * speed;
			Throw (direction);
			break;
		case TargetingType.ThrowToTarget:
			Vector3 distance = (targetPosition - transform.position);
			// Only horizontal distance sets the flight time. The height of the arc comes from
			// maxProjectileHeight instead.
			distance.y = 0.0f;
			m_startPoint = transform.position;
			m_flyTime = Mathf.Abs(distance.magnitude) / (10.0f * speed + 0.0001f);
			m_flyTimer = 0.0f;
			m_totalDistance = 0.0f;
			break;
		}
	}

	/// <summary>
	/// Only Physical and TimeToTarget push the Rigidbody, using VelocityChange so mass is ignored.
	/// The other modes only take the heading. UpdateMovement runs at once so the facing matches
	/// before the next frame.
	/// </summary>
	public void Throw( Vector3 velocity)
	{
		switch( targetingType )
		{
		case TargetingType.Physical:
		case TargetingType.TimeToTarget:
			rigidbody.AddForce( velocity, ForceMode.VelocityChange );
			break;
		}
		m_currentDirection = velocity.normalized;
		m_startingDirection = m_currentDirection;
		UpdateMovement();
	}

	protected override void UpdateMovement()
	{
		switch( targetingType )
		{
		case TargetingType.Physical:
		case TargetingType.TimeToTarget:
			// A zero velocity gives no direction to face, so the facing is left as it was.
			if( rigidbody.velocity.sqrMagnitude > 0.0f ) {
				transform.forward = rigidbody.velocity;
			}
			break;
		case TargetingType.Pulldown:
			transform.forward = m_currentDirection;
			transform.position = transform.position + (m_currentDirection * speed * Time.deltaTime);
			// Turns the heading toward the gravity vector by at most pulldownFactor radians per
			// second while speed stays constant. With pulldownFactor 1 that is about 57 degrees
			// per second.
			m_currentDirection = Vector3.RotateTowards( m_currentDirection, gravity, pulldownFactor * Time.deltaTime, 0.0f );
			m_currentDirection.Normalize();
			break;
		case TargetingType.GravitateToTarget:
			transform.forward = m_currentDirection;
			transform.position = transform.position + (m_currentDirection * speed * Time.deltaTime);
			Vector3 distance = (targetPosition - transform.position);
			m_currentDirection = Vector3.RotateTowards( m_currentDirection, distance, pulldownFactor * Time.deltaTime, 0.0f );
			m_currentDirection.Normalize();
			// Distance is measured after this frame's move. explodeOnHeight ends the flight once y
			// falls to within explodeRadius above the target's height. explodeOnPass ends it once
			// the projectile is within explodeRadius of the target point.
			if( explodeOnHeight && transform.position.y <= targetPosition.y + explodeRadius )
			{
				End( transform.position );
			}
			else if( explodeOnPass && distance.sqrMagnitude < explodeRadius * explodeRadius )
			{
				End( transform.position );
			}
			break;
		case TargetingType.ThrowToTarget:
			// When m_flyTime is 0 this branch is skipped, so the division below never runs with
			// zero. The projectile then just moves straight at m_curveSpeed.
			if( m_flyTimer < m_flyTime ) {
				transform.forward = m_currentDirection;
				m_oldPos = transform.position;
				m_flyTimer += Time.deltaTime;
				// Clamping lands the last frame exactly on the target and makes the equality test
				// below fire.
				if( m_flyTimer > m_flyTime ) m_flyTimer = m_flyTime;
				float lerp = m_flyTimer / m_flyTime;
				Vector3 curve = Vector3.Lerp( m_startPoint, targetPosition, ( lerp ));
				// A sine bump on top of the straight line from start to target. It is 0 at both
				// ends and peaks at the midpoint, so with maxProjectileHeight 5 the midpoint sits
				// 5 units above the line.
				curve.y += maxProjectileHeight * Mathf.Sin(Mathf.Clamp01(lerp) * 3.1415926f);
				transform.position = curve;
				Vector3 currentDistance = targetPosition - transform.position;
				// A max turn of 50 radians is more than half a turn, so the heading snaps fully to
				// the direction of the target.
				m_currentDirection = Vector3.RotateTowards( m_currentDirection, currentDistance, 50.0f, 0.0f );
				m_currentDirection.Normalize();

				m_totalDistance += Vector3.Distance( m_oldPos, transform.position );

				if( m_flyTimer == m_flyTime && m_flyTime != 0.0f )
				{
					// After the arc, the else branch keeps flying along the last heading at this
					// average speed.
					m_curveSpeed = m_totalDistance / m_flyTime;
				}
			}
			else
			{
				transform.position = transform.position + (m_currentDirection * m_curveSpeed * Time.deltaTime);
			}
			break;
		}
		// Physical is excluded here because OnCollisionEnter already ends it.
		if( !hitOnlyOnEnd && targetingType != TargetingType.Physical && ( m_sphere == null ) )
		{
			ProcessSphericalCollisions();
		}
	}

	protected override void Hit( GameObject go, Vector3 position )
	{
		base.Hit( go, position );
	}

	Vector3 CalculateBestThrowSpeed( Vector3 origin, Vector3 target, float timeToTarget)
	{
		// calculate vectors
		Vector3 toTarget = target - origin;
		Vector3 toTargetXZ = toTarget;
		toTargetXZ.y = 0;
		
		// calculate xz and y
		float y = toTarget.y;
		float xz = toTargetXZ.magnitude;
		
		// calculate starting speeds for xz and y. Physics forumulase deltaX = v0 * t + 1/2 * a * t * t
		// where a is "-gravity" but only on the y plane, and a is 0 in xz plane.
		// so xz = v0xz * t => v0xz = xz / t
		// and y = v0y * t - 1/2 * gravity * t * t => v0y * t = y + 1/2 * gravity * t * t => v0y = y / t + 1/2 * gravity * t
		float t = timeToTarget;
		// Example with target 10 units away horizontally at the same height, t = 1 and gravity
		// 9.81: v0y = 0 + 4.905 = 4.905 and v0xz = 10. The method needs t > 0, and Launch's
		// epsilon keeps it nonzero.
		float v0y = y/t + 0.5f * Physics.gravity.magnitude * t;
		float v0xz = xz / t;
		
		// create result vector for calculated starting speeds
		Vector3 result = toTargetXZ.normalized;        // get direction of xz but with magnitude 1
		result *= v0xz;                                // set magnitude of xz to v0xz (starting speed in xz plane)
		result.y = v0y;                                // set magnitude of y to v0y (starting speed of y plane)


		return result;
	}
}
