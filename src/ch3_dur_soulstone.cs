/*
 * Interacting with the soulstone completes the pickup. It sets "ch3_dur_puzzle_finished" to 3,
 * gives the player the "soulstone_leg_01" item and disables the soulstone's own actor.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////
public class ch3_dur_soulstone : ObjectScript
{
	////////////////////////////////////////////////////////////////////
	public override void OnDeath() {
	}

	////////////////////////////////////////////////////////////////////
	public override void OnHit(float damage) {
	}

	////////////////////////////////////////////////////////////////////
	public override void OnInteract()
	{	
		// State 3 is still not 2, so the lion statues' Start keeps the soulstone hidden after a
		// reload.
		Script.quest.setQuestHelperState("ch3_dur_puzzle_finished", 3);
		ScriptShadows.add_item( "soulstone_leg_01" );
		Script.actor.enableActor( false, m_object );
	}
}
