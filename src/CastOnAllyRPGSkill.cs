/*
 * Casts an effect on nearby allies chosen through the inherited mask-based helpers. In area mode
 * it picks one primary ally and also affects the other allies around that one. CanCast adds the
 * mask check to the base rules. Cast applies the effect, turns the caster toward the chosen ally,
 * and removes the skill at once. The CastOnAlly override adds a filter for bird allies and handles
 * the area spread.
 */
using Lean;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("LorvoZa/RPG/Skills/Cast On Ally Skill")]
public sealed class CastOnAllyRPGSkill : ActiveRPGSkill
{

	[Header("Cast on Ally")]
	public RPGEffect effect;
	public bool areaEffect;
	[Tooltip("Casting radius (max distance from caster to ally).")]
	public float radius = 6;
	[Tooltip("Whether the caster is considered an ally.")]
	public bool includeCaster = true;
	[Tooltip("Maximum number of allies on which effect can be cast.")]
	public int maxAllies = 1;
	public bool processCastConditionOnAlliesCast;
	public bool faceTarget = true;
	public float areaEffectRadius = 6;
	public bool ignoreBirds = false;

	public override void InstantEffects(ref List<RPGEffect> list)
	{
		if (effect)
		{
			list.Add(effect);
		}
	}

	public override bool CanCast(Actor caster, GameObject target)
	{
		if(!base.CanCast(caster, target))
		{
			return false;
		}

		return CheckBasedOnMask(caster, includeCaster, effect, processCastConditionOnAlliesCast);
	}

	public override bool Cast(Actor caster, Transform target)
	{
		var actor = CastBasedOnMask(caster, radius, includeCaster, effect, maxAllies);
		// The base cast points at the chosen ally when there is one, and otherwise at the given
		// target. The cast FX always use the given target.
		base.Cast(caster, (actor != null) ? actor.transform : target);
		FXOnCast(caster, target);

		if (actor && faceTarget && caster)
		{
			var controller = caster.GetComponent<PawnController>();
			if(controller)
			{
				controller.Face2D(actor.transform.position - caster.transform.position);
			}
		}

		// The skill ends in the same call, so it never stays in the scene after casting.
		RemoveFromScene();
		return true;
	}

	void OnFinished(Projectile proj)
	{
		RemoveFromScene();
	}

	protected override void RemoveFromScene()
	{
		base.RemoveFromScene();
	}

	protected override RPGActor CastOnAlly(Actor caster, float radius, IList allies, bool includeCaster, RPGEffect effect, int maxAllies, System.Func<RPGActor, bool> filterFunction = null)
	{
		if(!areaEffect)
		{
			return base.CastOnAlly(caster, radius, allies, includeCaster, effect, maxAllies, IsAllyValid);
		}
		else
		{
			// Area mode selects only one primary ally, and maxAllies is not used here.
			var ret = base.CastOnAlly(caster, radius, allies, includeCaster, effect, 1, IsAllyValid);
			if (ret)
			{
				// Distances are compared as squares. With an areaEffectRadius of 6 the limit is
				// 36, so an ally 5 units from the primary, at 25, is affected.
				var sqrRadius = areaEffectRadius * areaEffectRadius;
				for (int i = 0; i < allies.Count; i++)
				{
					var ally = allies[i] as RPGActor;
					if (ally == null)
						continue;
					if (ally == ret) // No need to check again.
						continue;
					var dist = Utils.DistanceSq(ret.transform.position, ally.transform.position);
					// These extra allies are checked only for being alive and in range. The
					// IsAllyValid filter applies only to picking the primary ally.
					if(dist <= sqrRadius && !ally.isDead && effect)
					{
						ally.AddRPGEffect(effect, caster.gameObject);
					}
				}
			}
			return ret;
		}
	}

	bool IsAllyValid(RPGActor ally)
	{
		if(ignoreBirds)
		{
			// Do not allow flying allies to be affected by this skill.
			var aic = ally as AIController;
			if (aic != null && aic.aiType == AIController.AIType.Bird)
				return false;
		}
		return true;
	}
}
