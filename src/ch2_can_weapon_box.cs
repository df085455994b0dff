/*
 * Interacting grants the outside-weapons item and disables this box; the side quest advances only
 * from 2 to 3, and other states stay as they are.
 */
using UnityEngine;

public class ch2_can_weapon_box : ObjectScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.add_item("special_weapons_out");
		Script.actor.enableActor(false, "ch2_can_weapon_box");
		if (Script.quest.getQuestState("side_outweapon_3_106")==2)
		{
			Script.quest.setQuestState("side_outweapon_3_106",3);
		}
	}
}
