/*
 * Drops spawnCount delayed explosions around the caster, each applying effect in radius through
 * the parent skill. OnCast resets the lifetime timer and calls CastWave, which picks one random
 * spacing between delay.x and delay.y and starts _DelayedCast. That coroutine starts one explosion
 * and then re-queues itself with one fewer remaining cast. Each explosion shows explosionPreSpawn,
 * waits delay.x seconds, then spawns explosionSpawn and applies the effect. Update destroys the
 * object after skillDuration seconds.
 */
using UnityEngine;
using System.Collections;

public class devourer_real_shadow_tentacles_controller : SkillScript {

	[Header("Skill settings")]
	public int spawnCount = 4;
	public float skillDuration = 10;
	[Tooltip("GameObject to spawn (prefab)")]
	
	public float tentacleDuration = 5;
	/// <summary>
	/// x is both the lower bound of the spacing between explosions and the wait between the warning
	/// FX and the hit.
	/// </summary>
	public Vector2 delay = Vector2.zero;
	public float radius = 1;
		
	public Vector2 range;

	[Header("RPG Effect to apply settings")]
	public RPGEffect effect;

	[Header("References")]
	public FX explosionPreSpawn;
	public FX[] explosionSpawn;

	private bool m_endQueued;
	private Actor m_caster;
	private NavMeshExtension.NavMeshObject m_area;
	private float m_skillTimer;
	private bool m_skillEnded;

    void Update()
    { 
        if (m_skillTimer < skillDuration)
        {
            m_skillTimer += Time.deltaTime;
        }
        else
        {
            if (!m_skillEnded)
            {
                m_skillEnded = true;
                Destroy(gameObject);
            }
        }
    }

	IEnumerator _DelayedCast(float _delay, int remainingCasts, Actor caster)
	{
		if(remainingCasts > 0 && !m_endQueued)
		{
			yield return new WaitForSeconds(_delay);
			Game.DoCoroutine(_DelayedExplosion(caster));
			Game.DoCoroutine(_DelayedCast(_delay, remainingCasts - 1, caster));
		}
	}

	IEnumerator _DelayedExplosion(Actor caster)
	{
		if(!m_endQueued)
		{
			var spawnPoint = m_caster.transform.position;
			// Integer Range gives 0 to 99, so values below 30 give a 30 percent chance to aim at
			// an enemy.
			float _rndChance = Random.Range(0, 100);
			if (_rndChance < 30)
			{
				var closestEnemyToAlly = GetClosestEnemy();				
				if (closestEnemyToAlly)
				{
					spawnPoint = closestEnemyToAlly.transform.position;
					// Snaps to the navmesh close to the enemy so the hit lands next to it.
					spawnPoint = UnityUtils.GetPointOnNavMeshOrEdge(spawnPoint, 0.2f, 0.5f, 5);
				}
				else
				{
					spawnPoint = UnityUtils.GetPointOnNavMeshOrEdge(m_caster.transform.position, range.x, range.y, 5);
				}
			}
			else
			{
				spawnPoint = UnityUtils.GetPointOnNavMeshOrEdge(m_caster.transform.position, range.x, range.y, 5);
			}
			if (explosionPreSpawn != null)
			{
				FX.Spawn(explosionPreSpawn, spawnPoint, Quaternion.identity);
			}

			yield return new WaitForSeconds(delay.x);

			if (!m_endQueued)
			{
				if (explosionSpawn != null)
				{
					for (int i = 0; i < explosionSpawn.Length; i++)
						FX.Spawn(explosionSpawn[i], spawnPoint, Quaternion.identity);
				}

				Spawn(caster, spawnPoint);
			}
		}
	}

	private Actor GetClosestEnemy()
	{
		// Returns the first qualifying AI in OverlapSphere's result order, which is not sorted by
		// distance.
		var hits = Physics.OverlapSphere(m_caster.transform.position, 15f, (int)m_caster.attackMask);
		for (var i = 0; i < hits.Length; ++i)
		{
			var ai = hits[i].GetComponent<AIController>();
			if (ai && !ai.isDead)
			{
				if(!ai.summons || (ai.summons && ai.summonState == AIController.SummonState.Summoned))
					return ai;
			}
		}

		return null;
	}

	void Spawn(Actor caster, Vector3 position)
	{
		parent._ApplyEffects(effect, position, radius);
	}

	void CastWave(Actor caster)
	{
		int _rndSide = Random.Range(0, 2);		
		float rndDelay = RandomGenerator.Range(delay.x, delay.y, parent.randomGenerator);
		if (spawnCount > 0)
		{
			Game.DoCoroutine(_DelayedCast(rndDelay, spawnCount, caster));
		}
	}

	public override void Preload()
	{
		base.Preload();
	}

	public override bool OnCast(Actor caster, Transform target)
	{
		m_skillEnded = false;
		m_skillTimer = 0;
		m_caster = caster;

		CastWave(caster);

		return false;
	}
}
