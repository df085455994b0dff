/*
 * On cast, creates a copy of shardSkill at the position of the helper named by spawnPoint. It then
 * runs the copy through StartCasting, Cast with no target and CastEnd at once, for the caster.
 */
using UnityEngine;

public class jokul_explo_spawner : SkillScript
{
	public ActiveRPGSkill shardSkill;

	public string spawnPoint;

	public override bool OnCast(Actor caster, Transform target)
	{
		if (shardSkill != null && spawnPoint != null)
		{
			Helper helper = Game.Instance.GetHelper(spawnPoint);
			if (helper == null)
			{
				return true;
			}
			GameObject gameObject = Object.Instantiate(shardSkill.gameObject, helper.transform.position, Quaternion.identity);
			gameObject.name = $"Ice explosion skill ({shardSkill.gameObject.name}) [by: {base.name}]";
			ActiveRPGSkill component = gameObject.GetComponent<ActiveRPGSkill>();
			component.StartCasting(caster);
			component.Cast(caster, null);
			component.CastEnd();
		}
		return true;
	}
}
