/*
 * Casts shardSkill shardCount times, each copy run through its full cast cycle immediately. One
 * copy goes one unit from a random player, and the others go at random points in the navmesh area
 * named areaName.
 */
using NavMeshExtension;
using UnityEngine;

public class jokul_iceshards_spawner1 : SkillScript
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
				// A missing area skips every shard, including the one by the player, yet the cast
				// still reports true.
				return true;
			}
			float angle = RandomGenerator.Range(0f, 360f, parent.randomGenerator);
			Vector3 a = Quaternion.AngleAxis(angle, Vector3.up) * Vector3.left;
			Spawn(caster, parent.randomPlayer.transform.position + a);
			// With the default of 6, this loop adds five shards in the area after the one by the
			// player.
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
