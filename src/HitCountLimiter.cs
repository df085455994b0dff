/*
 * Makes an Actor lose life in stages: minimumLifePercent is set to the current entry of limits,
 * and a pre-damage hook moves to the next entry once life reaches the current floor, setting life
 * to the new floor. After the last entry the hook unsubscribes itself and Update raises
 * onLimitReached. Each spawn resets the progress, and Store and Restore persist it.
 */
using UnityEngine;

[RequireComponent(typeof(Actor))]
public class HitCountLimiter : MonoBehaviour
{
	public delegate void OnLimitReached(HitCountLimiter limiter, float limit);

	[Tooltip("First value must be 1 decrementing")]
	public float[] limits = new float[2]
	{
		1f,
		0.5f
	};

	public bool onlyBaseAttacks;

	public bool resetOnLast = true;

	public OnLimitReached onLimitReached;

	/// <summary>
	/// Index into limits of the floor now in force.
	/// </summary>
	private int m_currentLimitIndex;

	private int m_currentHitCount;

	private Actor m_actor;

	private bool m_limitReached;

	public int CurrentLimit()
	{
		return limits.Length - m_currentHitCount;
	}

	protected void Awake()
	{
		m_actor = GetComponent<Actor>();
		m_actor.onSpawnDelegate += _OnSpawn;
		_OnSpawn();
	}

	public void Update()
	{
		// The callback fires from Update, on the frame after the damage hook set the flag, not
		// inside the damage call.
		if (m_limitReached)
		{
			if (onLimitReached != null)
			{
				onLimitReached(this, limits[m_currentLimitIndex]);
			}
			m_limitReached = false;
		}
	}

	public void _OnSpawn()
	{
		m_currentLimitIndex = 0;
		m_currentHitCount = 0;
		if (limits.Length == 0)
		{
			return;
		}
		if (m_actor == null)
		{
			m_actor = GetComponent<Actor>();
		}
		if (!(m_actor == null))
		{
			// Removing before adding keeps exactly one subscription across repeated spawns.
			m_actor.onBeforeDamageDelegate -= _OnDamage;
			m_actor.onBeforeDamageDelegate += _OnDamage;
			m_actor.minimumLifePercent = limits[m_currentLimitIndex];
		}
	}

	private float _OnDamage(float damage, GameObject damager, DamageConfig cfg)
	{
		// Non-base attacks are ignored when onlyBaseAttacks is set and are not counted.
		if (onlyBaseAttacks && cfg != null && !cfg.baseAttack)
		{
			return 0f;
		}
		m_currentHitCount++;
		// The 0.001 tolerance lets a life exactly at the floor count. With limits {1, 0.5}, the
		// first hit at full life (1 < 1.001) moves to index 1 and sets life to half of maximum.
		// Once life is below 0.501, the last entry is reached and resetOnLast drops the floor to
		// 0.
		if (m_actor.lifePercent < limits[m_currentLimitIndex] + 0.001f)
		{
			if (limits.Length > m_currentLimitIndex + 1)
			{
				m_currentLimitIndex++;
				m_actor.minimumLifePercent = limits[m_currentLimitIndex];
				m_actor.life = m_actor.maximumLife * m_actor.minimumLifePercent;
			}
			else
			{
				if (resetOnLast)
				{
					m_actor.minimumLifePercent = 0f;
				}
				m_actor.onBeforeDamageDelegate -= _OnDamage;
				m_limitReached = true;
			}
		}
		return 0f;
	}

	public void SetHitState(int state)
	{
		// Only states from 1 to limits.Length - 1 are applied; the hit count and the index both
		// take the state value.
		if (!(state <= 0) && limits.Length > state)
		{
			m_currentHitCount = state;
			m_currentLimitIndex = state;
			m_actor.minimumLifePercent = limits[m_currentLimitIndex];
			m_actor.life = m_actor.maximumLife * m_actor.minimumLifePercent;
		}
	}

	public void Store(ref SerializationStorage stor)
	{
		stor.set("hasHitCountLimiter", 1);
		stor.set("hcl.curLimit", m_currentLimitIndex);
		stor.set("hcl.curHit", m_currentHitCount);
	}

	public void Restore(ref SerializationStorage stor)
	{
		if (stor.contains("hasHitCountLimiter"))
		{
			int savedLimitIndex = stor.get<int>("hcl.curLimit");
			if (savedLimitIndex < limits.Length)
			{
				// _OnSpawn resets and resubscribes the hook before the saved index is put back; an
				// out-of-range index skips this, but the hit count is still read.
				_OnSpawn();
				m_currentLimitIndex = savedLimitIndex;
				m_actor.minimumLifePercent = limits[m_currentLimitIndex];
			}
			if (stor.contains("hcl.curHit"))
			{
				m_currentHitCount = stor.get<int>("hcl.curHit");
			}
		}
	}
}
