/*
 * Performs a leap for an AI caster. OnCast picks a landing point, turns the caster's nav agent off
 * and sets m_jumping. Update waits out delayBeforeJump, then moves the caster's transform straight
 * to that point, with a timeout as a backstop. OnReachDestination lands once: it hits actors in a
 * sphere with the effect and destroys this skill object. Vector3.zero marks a landing point not
 * yet chosen.
 */
using UnityEngine;
using UnityEngine.AI;

public class berserker_human_jump_attack_skill : SkillScript
{
	public RPGEffect effect;

	private bool m_jumping;
	public float delayBeforeJump = 0.8f;
	public float fallbackRange = 5;
	public int fallbackIterations = 6;
	public float reachDestinationTreshold = 0.5f;
	public float damageAreaRadius = 2;
	public float maxDurationSafeCheck = 3;
	public float speedIncreaseRate = 0.2f;

	public FX areaDamageFX;
	public Vector3 areaDamageFXOffset;

	private float m_initDelayTimer;

	private AIController m_caster;
	private Actor m_target;

	private Vector3 m_destination = Vector3.zero;

	private bool m_ended;
	private float m_timer;
	private float m_speedFactor;

	public void Update()
	{
		if (m_jumping)
		{
			if (delayBeforeJump > 0)
			{
				if (m_initDelayTimer < delayBeforeJump)
				{
					m_initDelayTimer += Time.deltaTime;
				}
				else
				{
					ProccessJump();
				}
			}
			else
			{
				ProccessJump();
			}

			// m_timer counts from the start of the jump, including the delay, so the landing is
			// forced after maxDurationSafeCheck seconds even if the destination is never reached.
			if (m_timer < maxDurationSafeCheck)
			{
				m_timer += Time.deltaTime;
			}
			else
			{
				OnReachDestination();
			}
		}
	}

	private void ProccessJump()
	{
		if (Vector3.Distance(m_caster.transform.position, m_destination) > reachDestinationTreshold)
		{
			// The factor grows by the frame time plus a share of itself, so it speeds up: with
			// 0.016 s frames and a rate of 0.2 it goes 0.016, then 0.0352. Lerp clamps it at 1,
			// which snaps the caster onto the destination.
			m_speedFactor += Time.deltaTime + (m_speedFactor * speedIncreaseRate);
			m_caster.transform.position = Vector3.Lerp(m_caster.transform.position, m_destination, m_speedFactor);
		}
		else
		{
			OnReachDestination();
		}
	}

	public override bool OnCast(Actor caster, Transform target)
	{
		m_speedFactor = 0;
		m_ended = false;
		m_destination = Vector3.zero;
		m_caster = caster as AIController;
		m_target = target ? target.GetComponentInParent<Actor>() : null;
		m_caster.agent.enabled = false;
		m_initDelayTimer = 0;

		if (m_target)
		{
			m_destination = m_target.transform.position;

			var distance = Vector3.Distance(m_caster.transform.position, m_destination);
			// With the defaults this is 5 × 5 = 25. A farther target is replaced by the first nav
			// mesh point within 2.5 of the caster's forward line at 25, 20, 15, 10 or 5 units,
			// lowered by 0.3; if none is found, the target's own position stays.
			var treshold = (fallbackRange * (fallbackIterations - 1));

			if (distance > treshold)
			{
				for (int i = 1; i < fallbackIterations; i++)
				{
					var next = m_caster.transform.position + m_caster.transform.forward * (fallbackRange * (fallbackIterations - i));
					NavMeshHit hit = new NavMeshHit();
					if (NavMesh.SamplePosition(next, out hit, 2.5f, NavMesh.AllAreas))
					{
						m_destination = hit.position;
						m_destination.y -= 0.3f;
						break;
					}
				}
			}
		}

		// Reached only without a target. Forward points are tried at the same distances but must
		// pass IsPointValid; if none does, the caster jumps in place.
		if (m_destination == Vector3.zero)
		{
			for (int i = 1; i < fallbackIterations; i++)
			{
				var next = m_caster.transform.position + m_caster.transform.forward * (fallbackRange * (fallbackIterations - i));
				if (IsPointValid(m_caster.transform.position, next))
				{
					m_destination = next;
					break;
				}
			}

			if (m_destination == Vector3.zero)
			{
				m_destination = m_caster.transform.position;
			}
		}

		m_jumping = true;

		return false;
	}

	private void OnReachDestination()
	{
		// Both Update branches can call this in the same frame, so the flag limits the landing to
		// one run.
		if (!m_ended)
		{
			m_ended = true;

			m_caster.agent.enabled = true;

			m_initDelayTimer = 0;

			m_jumping = false;

			if (areaDamageFX)
				FX.Spawn(areaDamageFX, m_destination + areaDamageFXOffset, Quaternion.identity);

			Collider[] cols = new Collider[40];
			cols = Physics.OverlapSphere(m_destination, damageAreaRadius, m_caster.attackMask);
			if (cols != null)
			{
				for (int i = 0; i < cols.Length; i++)
				{
					var aicontroller = cols[i].GetComponent<AIController>();
					var objectcontroller = cols[i].GetComponent<ObjectController>();

					if (aicontroller)
					{
						if (!aicontroller.summons || (aicontroller.summons && aicontroller.summonState == AIController.SummonState.Summoned))
						{
							aicontroller.AddRPGEffect(effect, m_caster.gameObject);
						}
					}

					if (objectcontroller)
					{
						objectcontroller.AddRPGEffect(effect, m_caster.gameObject);
					}
				}
			}

			Destroy(gameObject);
		}
	}

	public bool IsPointValid(Vector3 from, Vector3 to)
	{
		var straightDistance = Vector3.Distance(from, to);
		var pathTraverseDistance = 0f;

		var path = new NavMeshPath();
		NavMesh.CalculatePath(from, to, -1, path);

		if (path != null)
		{
			for (int i = 0; i < path.corners.Length; i++)
			{
				if (i < path.corners.Length - 1)
				{
					pathTraverseDistance += Vector3.Distance(path.corners[i], path.corners[i + 1]);
				}
			}
		}


		// A point is accepted when the nav mesh route is within 1 unit of the straight line, e.g.
		// 10 straight against 10.6 of path. With no path, the route length stays 0, so only points
		// under 1 unit away pass.
		if (Mathf.Abs(straightDistance - pathTraverseDistance) < 1)
		{
			return true;
		}

		return false;
	}
}
