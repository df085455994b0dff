/*
 * On interaction, drops a common starting weapon at the chest's position, chosen by which
 * character is learned: a staff for evia_meta, a light bow for jasker_meta, and otherwise a heavy
 * blunt weapon.
 */
using UnityEngine;

public class dd_chest02_startloot : ObjectScript
{
	public dd_chest02_startloot()
	{
	}

	public override void OnInteract()
	{
		if (ScriptShadows.is_learned_player("evia_meta"))
		{
			Script.spawn.spawnItem("staff_01", 1u, base.transform.position, true, string.Empty, IItem.DropRarity.LOOTCOMMON, default(Vector3), -1);
		}
		else if (ScriptShadows.is_learned_player("jasker_meta"))
		{
			Script.spawn.spawnItem("light_bow_01", 1u, base.transform.position, true, string.Empty, IItem.DropRarity.LOOTCOMMON, default(Vector3), -1);
		}
		else
		{
			Script.spawn.spawnItem("heavy_blunt_01", 1u, base.transform.position, true, string.Empty, IItem.DropRarity.LOOTCOMMON, default(Vector3), -1);
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
