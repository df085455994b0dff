/*
 * Interacting with the body while dd_deadbody02 is 1 drops one loot item at the named helper's
 * position. It then sets the helper to 2, calls SetDropLootChance with -1 and makes the body
 * non-interactable, so this happens once.
 */
using UnityEngine;

public class bg_deadbody_key : ObjectScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("dd_deadbody02") == 1)
		{
			Script.quest.setQuestHelperState("dd_deadbody02", 2);
			this.m_object.DropLoot(Script.getHelper("dead_body_key_position").transform.position, 1, AIController.AIType.Idle);
			this.m_object.SetDropLootChance(-1);
			this.m_object.isInteractable = false;
		}
	}
}
