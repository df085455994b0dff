/*
 * Active skill that, when cast, runs the base cast and its effects, fires the caster's animator
 * trigger named by animationTrigger, and removes itself in the same call.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("LorvoZa/RPG/Skills/Trigger Skill")]
public sealed class TriggerRPGSkill:ActiveRPGSkill
{
	[Header("Trigger")] // Category;
	public string animationTrigger = "separate";

	public override void InstantEffects(ref List<RPGEffect> list){}

	public override bool Cast(Actor caster, Transform target)
	{
		base.Cast(caster, target);
		FXOnCast(caster, target);
		caster.SetAnimatorTrigger(animationTrigger);
		RemoveFromScene();
		return true;
	}
	void OnFinished(Projectile proj)
	{
		RemoveFromScene();
	}

	protected override void RemoveFromScene ()
	{
		base.RemoveFromScene();
	}
}
