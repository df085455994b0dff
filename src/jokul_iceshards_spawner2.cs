/*
 * Spawns shardCount instances of shardSkill on cast, each cast through at once. The first is
 * offset one unit horizontally, at a random angle, from a random player; the others are scattered
 * at random inside the navmesh area named areaName.
 */
using NavMeshExtension;
using UnityEngine;

public class jokul_iceshards_spawner2 : SkillScript
{
	public ActiveRPGSkill shardSkill;

	public int shardCount = 6;

	public string areaName = string.Empty;

	public override bool OnCast(Actor caster, Transform target)
	{
		if (shardSkill != null)
		{
			NavMeshObject @object = NavMeshManager.Instance.GetObject(areaName);
			if (@object == null)
			{
				return true;
			}
			// The angle comes from the parent's generator, which also places the remaining shards.
			Vector3 a = Quaternion.AngleAxis(RandomGenerator.Range(0f, 360f, parent.randomGenerator), Vector3.up) * Vector3.left;
			Spawn(caster, parent.randomPlayer.transform.position + a);
			// The loop begins at 1 because the player shard is already counted; a count of 0 or 1
			// still yields that single shard.
			for (int i = 1; i < shardCount; i++)
			{
				Vector3 position = @object.RandomPointInsidePreciseConvex2D(parent.randomGenerator);
				Spawn(caster, position);
			}
		}
		return true;
	}

	private void Spawn(Actor caster, Vector3 position)
	{
		GameObject gameObject = Object.Instantiate(shardSkill.gameObject, position, Quaternion.identity);
		gameObject.name = $"Iceshard skill ({shardSkill.gameObject.name}) [by: {base.name}]";
		ActiveRPGSkill component = gameObject.GetComponent<ActiveRPGSkill>();
		component.StartCasting(caster);
		component.Cast(caster, null);
		component.CastEnd();
	}
}
