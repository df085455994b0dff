/*
 * On cast, spawns shardCount copies of shardSkill and runs each through its whole cast cycle at
 * once. The first lands near a random player, and the rest land at random points inside the
 * navmesh area named areaName.
 */
using NavMeshExtension;
using UnityEngine;

public class jokul_iceshards_spawner : SkillScript
{
	public ActiveRPGSkill shardSkill;

	public int shardCount = 4;

	public string areaName = "jokul_iceshards";

	public override bool OnCast(Actor caster, Transform target)
	{
		if (shardSkill != null)
		{
			NavMeshObject @object = NavMeshManager.Instance.GetObject(areaName);
			if (@object == null)
			{
				return true;
			}
			// Vector3.left rotated about the up axis stays unit length, so this shard sits one
			// unit from the player in a random horizontal direction.
			Vector3 a = Quaternion.AngleAxis(RandomGenerator.Range(0f, 360f, parent.randomGenerator), Vector3.up) * Vector3.left;
			Spawn(caster, parent.randomPlayer.transform.position + a);
			// Starting at 1 counts the shard by the player, so the default of 4 gives 1 plus 3.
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
