/*
 * On cast, creates a copy of shardSkill at the caster's position and runs its whole cast cycle
 * immediately, passing the caster's own transform as the target.
 */
using UnityEngine;

public class jokul_explo_spawner_common : SkillScript
{
	public ActiveRPGSkill shardSkill;

	public override bool OnCast(Actor caster, Transform target)
	{
		if (shardSkill != null)
		{
			GameObject gameObject = Object.Instantiate(shardSkill.gameObject, caster.transform.position, Quaternion.identity);
			gameObject.name = $"Ice explosion skill ({shardSkill.gameObject.name}) [by: {base.name}]";
			ActiveRPGSkill component = gameObject.GetComponent<ActiveRPGSkill>();
			component.StartCasting(caster);
			component.Cast(caster, caster.transform);
			component.CastEnd();
		}
		return true;
	}
}
