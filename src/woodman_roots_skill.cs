/*
 * Channels a root attack for a player caster. While channeling, Update strikes every
 * damageInterval seconds until duration has passed. Each strike picks a point near the caster, or
 * sometimes at an enemy, and applies the effect to actors within damageRadius of it. OnCast
 * disables the caster's attacks and attaches the optional FX. The skill object is destroyed when
 * time runs out or the caster dies.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class woodman_roots_skill : SkillScript
{

	public float duration = 4f;
	public float damageInterval = .33f;
	public float damageRadius = 1.5f;
	public Vector2 range;
	public float chanceToHitEnemy = 30;
	public int maxEnemiesHitPerStrike = 5;
	
	[Header("RPG Effect on target")]
	public RPGEffect effect;

	[Header("On Caster attach FX")] 
	public FX skillFX;

	[Header("On target hit FX")] 
	public FX onHitFX;

	[Header("Area damage hit FX")] 
	public FX areaDmgFX;
	
	bool m_channeling = false;
	float m_damageIntervalTimer = 0;

	PlayerController m_caster;
	FX m_skillFX;
	float m_lifeTimeDuration;
	Collider[] m_hitColliders = new Collider[10];
	
	public override bool OnCast(Actor caster, Transform target)
	{

		// The skill depends on a PlayerController caster; any other Actor type makes m_caster
		// null.
		m_caster = caster as PlayerController;
		m_channeling = true;
		m_damageIntervalTimer = 0;
		m_lifeTimeDuration = 0;
		m_caster.canAttack = false;
		if (skillFX && m_caster)
		{
			m_skillFX = FX.Spawn(skillFX,m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity, m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter)).GetComponent<FX>();
		}
		return false;
	}

	public void Update()
	{
		if (m_channeling)
		{
			if (m_caster.isDead)
			{
				m_channeling = false;
				Destroy(gameObject);
			}
            
			if (m_lifeTimeDuration < duration)
			{
				m_lifeTimeDuration += Time.deltaTime;
				// The interval timer counts up, and the strike fires on the frame after it reaches
				// damageInterval before restarting from zero. With 0.33 at 60 fps, that is a
				// strike about every 21 frames.
				if (m_damageIntervalTimer < damageInterval)
				{
					m_damageIntervalTimer += Time.deltaTime;
				}
				else
				{
					DoDamage();
					m_damageIntervalTimer = 0;
				}
			}
			else
			{
				m_channeling = false;
				if (m_skillFX)
				{
					m_skillFX.FadeOut(FX.ComponentMask.All, 3);
				}
				Destroy(gameObject);
			}
		}
	}

	Actor GetClosestEnemy()
	{
		// Returns the first live, eligible AI within 2 units in overlap order, not the nearest
		// one.
		Collider[] colliders = Physics.OverlapSphere(m_caster.transform.position, 2f, (int)m_caster.attackMask);
		foreach (Collider c in colliders)
		{
			AIController pc = c.GetComponent<AIController>();

			if (pc && !pc.isDead)
			{
				if (pc && !pc.isDead)
				{
					if (!pc.summons || (pc.summons && pc.summonState == AIController.SummonState.Summoned))
					{
						return pc;
					}
				}
			}
			
		}

		return null;
	}

	private void DoDamage()
	{
		Vector3 position = UnityUtils.GetPointOnNavMeshOrEdge(m_caster.transform.position, range.x, range.y);

		// chanceToHitEnemy is a percentage: at 30, about three strikes in ten try to land on an
		// enemy.
		if (Random.Range(0f, 100f) < chanceToHitEnemy)
		{
			Actor closestEnemy = GetClosestEnemy();

			if (closestEnemy)
			{
				// The enemy's spot is moved onto the NavMesh within 0.1 units, so the strike lands
				// at its feet.
				position = UnityUtils.GetPointOnNavMeshOrEdge(GetClosestEnemy().transform.position, 0f, .1f);
			}
		}

		if (areaDmgFX)
		{
			FX.Spawn(areaDmgFX, position, Quaternion.identity);
		}

		int amount = 0;
		// The buffer's size caps the hits per strike: with 5, any colliders beyond the fifth are
		// not returned.
		m_hitColliders = new Collider[maxEnemiesHitPerStrike];
		amount = Physics.OverlapSphereNonAlloc(position, damageRadius, m_hitColliders, m_caster.attackMask);
		if (m_hitColliders != null)
		{
			for (int i = 0; i < amount; i++)
			{
				Actor objectHit = m_hitColliders[i].GetComponent<Actor>();

				if (objectHit == null)
				{
					continue;
				}

				AIController trg = objectHit as AIController;

				// Only live targets that are not unsummoned AI receive the effect, and only when one is set.
				if (effect && !objectHit.isDead && (!trg || !trg.summons || (trg.summons && trg.summonState == AIController.SummonState.Summoned)))
				{
					objectHit.AddRPGEffect(effect, m_caster.gameObject);

					if (onHitFX)
					{
						FX.Spawn(onHitFX, objectHit.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity);
					}
				}

			}
		}
    }
}
