/*
 * A critter that idles until the player enters its trigger sphere or it is distracted, then flies
 * to a random point ahead and above and removes itself. It adds itself to Game.Instance.critters
 * in Start and removes itself on arrival. When the player triggers it, it also distracts nearby
 * critters within its sphere's world radius, passing itself as the source.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class Bird : CritterController
{
	[Tooltip("FX played when bird is distracted by player")]
	public FX onDistractEffect;
	protected BirdState m_state;
	protected float m_stateTimer;
	public float flySpeed = 5f;
	
	[Tooltip("Maximum delay of fly away")]
	public float	flyAwayMaxDelay = 0.5f;
	
	protected float m_flyAwayDelay;
	protected float m_returnDelay = 10;
	protected Vector3 m_flyTarget;
	
	protected SphereCollider m_sphereCollider;
	
	public override void Start()
	{
		base.Start();

        Game.Instance.critters.Add(this);
		m_sphereCollider = GetComponent<SphereCollider>();
		if (m_sphereCollider == null)
			m_sphereCollider = GetComponentInChildren<SphereCollider>();
		
	}
	/// <summary>
	/// The state update runs before the timer advances; SetState resets the timer to 0.
	/// </summary>
	public override void Update ()
	{
		base.Update();
		switch(m_state)
		{
		case BirdState.FlyAway:
			UpdateFlyAway();
			break;
		}
		m_stateTimer += Time.deltaTime;
	}
	
	public virtual void OnTriggerEnter(Collider col)
	{
		// Only idle birds react, so a bird already flying is not triggered again by the player.
		if (m_state != BirdState.Idle || col.tag != "player")
			return;
		FlyAway();
		
		// World radius is the largest lossy scale axis times the collider radius; for example,
		// scale (1, 2, 1) and radius 3 give 6.
		var radius = Mathf.Max
		(
			m_sphereCollider.transform.lossyScale.x,
			m_sphereCollider.transform.lossyScale.y,
			m_sphereCollider.transform.lossyScale.z
		) * m_sphereCollider.radius;

		Game.Instance.DistractCritters(transform.position, radius, this);
	}
	
	public override void OnDistract(Actor intruder)
	{
		base.OnDistract(intruder);
		FlyAway();
	}
	
	/// <summary>
	/// Entering the current state again is ignored, so repeated distractions neither reset the
	/// timer nor pick a new target.
	/// </summary>
	protected void SetState(BirdState state)
	{
		if (m_state == state)
			return;
		
		m_state = state;
		m_stateTimer = 0f;
		
		switch(state)
		{
			case BirdState.Idle:
				SetAnimatorTrigger("idle");
				break;
			case BirdState.FlyAway:
				SetAnimatorTrigger("move");
				m_flyTarget = GetRandomFlyTarget();
				break;
		}
	}
	
	protected void UpdateFlyAway()
	{
		if (m_stateTimer > m_flyAwayDelay)
		{
			Vector3 diff = (m_flyTarget - transform.position).normalized;
			transform.position = Vector3.MoveTowards(transform.position, m_flyTarget, Time.deltaTime * flySpeed);
			// The rotation step is Time.deltaTime degrees, so the bird turns about one degree per
			// second.
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(diff), Time.deltaTime);
			// Arrival means coming within 1 unit of the target, compared as squared distance.
			if ((transform.position - m_flyTarget).sqrMagnitude < 1f)
			{
				Game.Instance.critters.Remove(this);
				RemoveFromScene();
			}
		}
	}
	
	protected Vector3 GetRandomFlyTarget()
	{
		// A negative pitch tilts the direction upward, and yaw stays within 60 degrees of the
		// bird's facing; the integer overload of Random.Range excludes its maximum, so the
		// distance is 15 to 29.
		Quaternion q = Quaternion.Euler(Random.Range(-30, -60), Random.Range(-60, 60), 0);
		q = transform.rotation * q;
		return transform.position + q * Vector3.forward * Random.Range(15, 30);
	}
	protected void FlyAway()
	{
		SetState(BirdState.FlyAway);
		if (onDistractEffect != null)
			FX.Spawn(onDistractEffect, transform, true, true);
		// Each call draws a new delay while the state timer keeps running from when the flight
		// began.
		m_flyAwayDelay = Random.Range(0f, flyAwayMaxDelay);
	}
	
	#region enums
	protected enum BirdState
	{
		Idle,
		FlyAway
	}
	#endregion
}
