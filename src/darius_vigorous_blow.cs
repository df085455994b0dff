/*
 * Gives a PawnController caster an effect that lasts until its next attack, its death or
 * stealthDuration seconds, whichever comes first. EndSkill then removes the effect, drops the
 * event subscriptions and destroys this skill object.
 */
using UnityEngine;
using Lean;

public class darius_vigorous_blow : SkillScript
{
	public RPGEffect rpgEffectForNextAttack;
	public float stealthDuration = 5;

	private bool m_activated;
	private float m_timer;

	private PawnController m_casterPawn;

	private bool m_destroyed;

	public void Update()
	{
		if (m_activated)
		{
			if (m_timer < stealthDuration)
			{
				m_timer += Time.deltaTime;
			}
			else
			{
				EndSkill();
			}
		}
	}

	private void EndSkill()
	{
		// The attack, death and timeout paths can each call this, so the flag limits the cleanup
		// to one run.
		if (!m_destroyed)
		{
			// These unsubscribes only apply when the caster is a PawnController.
			if (m_casterPawn != null)
			{
				m_casterPawn.onAttackDelegate -= OnCasterAttack;
				m_casterPawn.onBeforeCast -= OnBeforeCasterCast;
				m_casterPawn.onDeathDelegate -= OnCasterDeath;
			}

			if (rpgEffectForNextAttack && m_casterPawn)
			{
				m_casterPawn.RemoveRPGEffect(rpgEffectForNextAttack, m_casterPawn.gameObject);
			}

			m_activated = false;
			Destroy(gameObject);

			m_destroyed = true;
		}
	}

	public override bool OnCast(Actor caster, Transform target)
	{
		m_destroyed = false;
		m_casterPawn = caster as PawnController;

		if (rpgEffectForNextAttack && m_casterPawn)
		{
			m_casterPawn.AddRPGEffect(rpgEffectForNextAttack, m_casterPawn.gameObject);
		}

		if (m_casterPawn != null)
		{
			// Removing before adding keeps each handler subscribed only once, even when the skill
			// is cast again on the same pawn.
			m_casterPawn.onAttackDelegate -= OnCasterAttack;
			m_casterPawn.onAttackDelegate += OnCasterAttack;

			m_casterPawn.onBeforeCast -= OnBeforeCasterCast;
			m_casterPawn.onBeforeCast += OnBeforeCasterCast;

			m_casterPawn.onDeathDelegate -= OnCasterDeath;
			m_casterPawn.onDeathDelegate += OnCasterDeath;
		}

		m_activated = true;
		m_timer = 0.0f;

		return false;
	}

	public void OnCasterAttack(DamageConfig damage)
	{
		EndSkill();
	}

	private void OnCasterDeath()
	{
		EndSkill();
	}

	private void OnBeforeCasterCast(ActiveRPGSkill skill)
	{

	}
}
