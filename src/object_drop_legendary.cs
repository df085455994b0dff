/*
 * Spawns the item named by legendary in front of the object on interaction, but only while the
 * quest helper state named by legendary_questHelper is 0. It then sets that state to 1, so later
 * interactions spawn nothing.
 */
using UnityEngine;

public class object_drop_legendary : ObjectScript
{
	public string legendary;

	public string legendary_questHelper = string.Empty;

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState(legendary_questHelper) == 0)
		{
			Vector3 position = base.transform.position;
			position += new Vector3(base.transform.forward.x, 0.5f, base.transform.forward.z);
			Script.spawn.spawnItemSynced(legendary, 1u, position, true, string.Empty, IItem.DropRarity.COMMON, default(Vector3));
			Script.quest.setQuestHelperState(legendary_questHelper, 1);
		}
	}
}
