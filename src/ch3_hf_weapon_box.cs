/*
 * Interacting grants "special_weapons_tay" and disables the box actor, then moves quest
 * "side_tayweapon_3_105" to 3 only if it stood at 2.
 */
using UnityEngine;

public class ch3_hf_weapon_box : ObjectScript {

	public override void OnHit(float damage) {}

	public override void OnDeath() {}
	
	public override void OnInteract()
	{
		ScriptShadows.add_item("special_weapons_tay", string.Empty, null, false);
		Script.actor.enableActor(false, "ch3_hf_weapon_box");
	    if(Script.quest.getQuestState("side_tayweapon_3_105") == 2)
	    {
		    Script.quest.setQuestState("side_tayweapon_3_105", 3);
		}
	}
}
