/*
 * Puts an AI caster into a cocoon state. On cast it clears the caster's debuffs, applies the
 * caster effects, and makes it non-hostile, frozen, faded out and untargetable; End undoes these
 * settings. The length of the cocoon comes from the RPGEffect on this same GameObject. Update ends
 * the cocoon when that timer runs out, or once the queen's spawned-wasp count reaches zero, but
 * only after the first two seconds.
 */
using UnityEngine;

public class wasp_queen_cocoon_skill : SkillScript {
	[Header("RPG Effect")]
	public RPGEffect[] effectsOnCaster;

	AIController m_caster;
	float m_timer;
	bool m_active;
	float duration;

	private void Update()
	{
		if (m_active)
		{
			m_timer -= Time.deltaTime;
			
			if(m_timer <= 0 )
			{
				End();
				return;
			}

			// The duration - 2 guard gives spawned wasps two seconds to be counted: with duration
			// 10, the wasp check only applies once the timer is below 8.
			if(m_timer < duration - 2 && ch3_hc_wasp_queen.spawnedWasps <= 0 )
			{
				End();
				return;
			}
		}
	}

	void End()
	{
		m_active = false;
		m_timer = 0;
		Script.actor.makeHostile(m_caster, true);
		m_caster.canMove = true;
		m_caster.canTurn = true;
		m_caster.FadeIn(0.5f);
		m_caster.MakeTargettable(true);
	}
	public override bool OnCast(Actor caster, Transform target) {

		m_active = true;
		// The effect here is the one on this skill's own GameObject, and is used only for its
		// duration.
		var effect = GetComponent<RPGEffect>();
		m_timer = effect.duration;
		duration = m_timer;
		// The cast relies on the caster being an AIController; any other Actor type makes this
		// null.
		m_caster = caster as AIController;
		m_caster.RemoveSkillsDebuffsRPGEffectStatuses();

		if (effectsOnCaster != null && effectsOnCaster.Length > 0 && m_caster)
		{
			for (int i = 0; i < effectsOnCaster.Length; i++)
			{
				if (effectsOnCaster[i] != null)
				{
					m_caster.AddRPGEffect(effectsOnCaster[i], m_caster.gameObject);
				}
			}
		}
		Script.actor.makeHostile(m_caster, false);
		m_caster.StopMovement(true);
		m_caster.canMove = false;
		m_caster.canTurn = false;
		m_caster.FadeOut(0.75f);
		m_caster.MakeTargettable(false);

		return false;
	}
}
