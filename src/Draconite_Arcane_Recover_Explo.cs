/*
 * After a 0.2 second wait, puts the caster's own instance of rootSkill on its full cooldown and
 * destroys this object; OnCast itself returns false.
 */
using UnityEngine;
using System.Collections;

public class draconite_arcane_recover_explo : SkillScript {

	public RPGSkill rootSkill;

	public override bool OnCast(Actor caster, Transform target)
	{
		StartCoroutine(WaitForFrameAndTriggerCooldown(caster));
		return false;
	}

	IEnumerator WaitForFrameAndTriggerCooldown(Actor caster)
	{
		yield return new WaitForSeconds(0.2f);
		var pawn = caster as PawnController;
		if (pawn && rootSkill)
		{
			pawn.TriggerCooldown(pawn.GetSkill(rootSkill.name), GetComponent<RPGSkill>(), rootSkill.cooldown);
		}
		Destroy(gameObject);
	}
}
