/*
 * Plane that becomes a usable rope once special14 is attached, replacing itself with the
 * travelplane_A3_rope actor.
 */
using UnityEngine;

public class travelplane_A3 : ObjectScript
{
	public travelplane_A3()
	{

	}

	public override void OnDeath()
	{
		
	}

	public override void OnHit(float damage)
	{
		
	}

	public override void OnInteract()
	{
		// Needs helper value 1 and special14 together. It uses up one special14 and sets the
		// helper to 2, so OnPostEnter shows the rope on later loads.
		if (Script.quest.getQuestHelperState("travelplane_A3") == 1 && ScriptShadows.has_item("special14"))
		{
			ScriptShadows.disable_interaction("travelplane_A3");
			Script.fx.spawnFXOnActor("fx_rope_attach_spawner", m_object, false);
			Script.actor.enableActor(false, "travelplane_A3");
            Script.actor.enableActor(true, "travelplane_A3_rope");
			ScriptShadows.enable_interaction("travelplane_A3_rope");
			ScriptShadows.remove_item("special14", 1);
			Script.quest.setQuestHelperState("travelplane_A3", 2);
		}
	}
}
