/*
 * Temporarily switches a Roamer or Following AI between ally and hostile, replaces its attack mask
 * and applies success effects. Update reverses all three once the duration runs out, the caster
 * dies or is gone, or the AI dies. Cast stores the original mask and the caster object because the
 * undo in Update needs them.
 */
using UnityEngine;

[AddComponentMenu("LorvoZa/RPG/Skills/Switch Hostility RPG Skill")]
public sealed class SwitchHostilityRPGSkill:CastOnTargetRPGSkill
{
	[Header("Switch Hostility")] // category
	public bool hostile;
	public LayerMask attackMask;
	public float duration;
	public RPGEffect[] effectsOnSuccess;

	float m_currentTime;
	LayerMask m_originalAttackMask;
	AIController ai;
	GameObject m_casterObject;

	override public bool Cast(Actor caster, Transform target)
	{
		// Base effects are suppressed; only effectsOnSuccess is applied, and only after every
		// check below passes.
		m_doApplyEffects = false;
		if(!base.Cast(caster, transform))
		{
			return false;
		}
		if(m_mainTarget)
		{
			ai = m_mainTarget.GetComponent<AIController>();
			// Only Roamer and Following AIs can be switched.
			if(!ai || (ai.aiType != AIController.AIType.Roamer && ai.aiType != AIController.AIType.Following))
			{
				if(ai)
				{
					InfobarController.Instance.AddInfobarText(ai, GFLanguageManager.GetText(2171), GuiInfoBarText.TextType.Info);
				}
				RemoveFromScene();
				return false;
			}
			// Charm-immune or non-Normal enemies are refused with an info text, and the skill is
			// removed.
			if(ai.IsImmuneAgainst(Actor.ImmunityType.Charm) || ai.enemyType != AIController.EnemyType.Normal)
			{
				InfobarController.Instance.AddInfobarText(ai, GFLanguageManager.GetText(203930), GuiInfoBarText.TextType.Info);
				RemoveFromScene();
				return false;
			}
			if(!hostile)
			{
				Script.actor.makeAlly(ai);
			}
			else
			{
				Script.actor.makeHostile(ai);
			}
			m_originalAttackMask = ai.attackMask;
			ai.SetAttackMask(attackMask);
			m_casterObject = m_caster.gameObject;
			if(effectsOnSuccess != null)
			{
				for(int i = 0; i < effectsOnSuccess.Length; ++i)
				{
					ai.AddRPGEffect(effectsOnSuccess[i], m_caster.gameObject);
				}
			}
		}
		else
		{
			RemoveFromScene();
		}
		if(duration <= 0.0f)
		{
			RemoveFromScene();
		}
		if(ai)
		{
			InfobarController.Instance.AddInfobarText(ai, GFLanguageManager.GetTextValue(204247), GuiInfoBarText.TextType.Info);
		}
		return true;
	}

	public override bool CanCast(Actor caster, GameObject target)
	{
		bool result = base.CanCast(caster, target);

		if(target != null)
		{
			AIController aiTarget = target.GetComponent<AIController>();
			if(aiTarget == null)
			{
				aiTarget = target.GetComponentInChildren<AIController>();
			}
			if(aiTarget)
			{
				// Refuses targets that are interactable non-hostiles or are already allies.
				if((aiTarget.canInteract && !aiTarget.hostile) || aiTarget.ally)
				{
					result = false;
				}
			}
		}
		return result;
	}
	public override void Update()
	{
		base.Update();
		m_currentTime += Time.deltaTime;
		// Any one of these conditions ends the switch. The undo mirrors Cast: it flips allegiance
		// back, restores the stored mask and removes the same effects using the stored caster
		// object.
		if(m_currentTime >= duration || !m_caster || m_caster.isDead || (ai && ai.isDead))
		{
			if(m_mainTarget && ai)
			{
				if(hostile)
				{
					Script.actor.makeAlly(ai);
				}
				else
				{
					Script.actor.makeHostile(ai);
				}
				ai.SetAttackMask(m_originalAttackMask);
				if(effectsOnSuccess != null)
				{
					for(int i = 0; i < effectsOnSuccess.Length; ++i)
					{
						ai.RemoveRPGEffect(effectsOnSuccess[i], m_casterObject);
					}
				}
			}
			RemoveFromScene();
		}
	}
}
