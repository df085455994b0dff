/*
 * Makes the caster a ranged attacker for as long as the self effect's duration. OnCast applies the
 * effect and sets the projectile and ranged flag. Update counts time against effect.duration, then
 * reverts those settings and destroys itself.
 */
using UnityEngine;

/// <summary>
/// Give the caster ranged attacks
/// </summary>
public class zaar_skirmisher_skill : SkillScript
{
	public Projectile projectile;
	public RPGEffect effect;

	PawnController m_caster;
	float m_timer = 0.0f;
	bool m_active = false;

	public override bool OnCast(Actor caster, Transform target)
	{
		m_caster = caster as PawnController;

		if (m_caster)
		{
			m_caster.AddRPGEffect(effect, m_caster.gameObject);

			m_caster.projectile = projectile;
			m_caster.ranged = true;
			m_active = true;
		}

		return false;
	}

	public void Update()
	{
		if (m_active == true && effect && m_caster)
		{
			m_timer += Time.deltaTime;

			if (m_timer >= effect.duration)
			{
				m_timer = 0.0f;
				m_active = false;

				m_caster.ranged = false;
				m_caster.projectile = null;
				m_caster = null;

				Destroy(gameObject);
			}
			else if (m_caster && m_caster.isDead == false)
			{
				// Puts the projectile back if something cleared it while the effect is still
				// running.
				if (m_caster.projectile == null)
					m_caster.projectile = projectile;

				m_caster.isAttackMove = false;
			}
		}
	}
}
