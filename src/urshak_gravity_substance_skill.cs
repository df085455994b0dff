/*
 * Pulls every living enemy AI caught in a sphere around the skill toward its centre, then applies
 * the effect to all of them at once. OnCast gathers the targets and starts the pull. Update then
 * moves them each frame until all are close enough, applies the effect and destroys this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class urshak_gravity_substance_skill : SkillScript
{
	[Header("Main projectile")]
	public RPGEffect effect;

	private Actor	m_caster;

	private Vector3 m_hitExploPlace;
	private Collider[] m_hitCols;
	private List<AIController> m_hitPawns = new List<AIController>();

	public float range = 3.0f;
	public float gravityGrabStrength = 2.0f;
	public float gravityCenterGrabTreshold = 0.1f;

	private bool m_gravityGrabbing;
	private bool m_allInsideGravity;
	private float m_distanceCache;

	public void Update()
	{
		

		if (m_gravityGrabbing)
		{
			m_allInsideGravity = true;

			for (int i = 0; i < m_hitPawns.Count ; ++i)
			{
				// The squared distance is compared with the threshold, so a threshold of 0.1 means
				// about 0.32 units.
				m_distanceCache = Utils.Squared(Vector3.Distance(m_hitPawns[i].transform.position, m_hitExploPlace));

				if (m_distanceCache > gravityCenterGrabTreshold)
				{
					// The navmesh agent is disabled while the position is set directly, and
					// re-enabled when the pull ends. Each frame closes about sin(deltaTime) times
					// the strength of the remaining gap: at 0.016 s and strength 2, that is
					// roughly 3.2 percent.
					m_hitPawns[i].agent.enabled = false;
					m_hitPawns[i].transform.position = Vector3.Lerp(m_hitPawns[i].transform.position, m_hitExploPlace, Mathf.Sin(Time.deltaTime) * gravityGrabStrength);
					m_allInsideGravity = false;
				}
				
			}

			if (m_allInsideGravity)
			{
				
				for (int i = 0; i < m_hitPawns.Count; ++i)
				{
					m_hitPawns[i].AddRPGEffect(effect, m_caster.gameObject);
					m_hitPawns[i].agent.enabled = true;
				}

				m_hitPawns.Clear();
				m_gravityGrabbing = false;
				Destroy(gameObject);
			}
			
		}
	}

	public override bool OnCast(Actor caster, Transform target)
	{
		m_hitExploPlace = transform.position;
		m_gravityGrabbing = false;
		m_caster = caster;
		m_hitCols = Physics.OverlapSphere(transform.position, range, (int)m_caster.attackMask);

		for (int i = 0; i < m_hitCols.Length; i++)
		{
			AIController pawn = m_hitCols[i].GetComponent<AIController>();

			if (pawn && !pawn.isDead)
			{
				// A summoned AI counts only once it is fully summoned, and a pawn with several
				// colliders is added once.
				if (!pawn.summons || (pawn.summons && pawn.summonState == AIController.SummonState.Summoned))
				{
					if (!m_hitPawns.Contains(pawn))
					{
						m_hitPawns.Add(pawn);
					}
				}
			}
		}

		// With no targets, the cast returns true at once and no pull starts.
		if (m_hitPawns.Count > 0)
			m_gravityGrabbing = true;
		else
			return true;

		return false;
	}
}
