/*
 * Sets up the hidden fortress on load: music, quest helper flags, the entry bark, the hidden
 * boulder meshes and whether the travel point to the wilds can be used. It also makes the gate
 * actor "ch3_hf_hiddengate" damageable only while "ironclad_meta" is the active player.
 */
using UnityEngine;

public class ch3_hidden_fortress_mapscript : MapScript
{
	public ch3_hidden_fortress_mapscript()
	{
	}

	public override void Start()
	{
		base.Start();
		MusicPlayer.Play("common");
		if(!ScriptShadows.is_enabled_player("Kalig"))
		{
			Script.actor.enableActor(false, "nemek_enemy");
		}
		Script.quest.setQuestHelperState("travel_check", 7);
		ScriptShadows.map_entering("#2541");
		// The boulder mesh helpers start hidden; the tile puzzle shows each one only while its
		// boulder rolls.
		Script.enableHelper("boulder_mesh_1_helper", false);
		Script.enableHelper("boulder_mesh_2_helper", false);  	     
		if(Script.quest.getQuestHelperState("hiddengate_counter") == 4)
		{
		 	ScriptShadows.enable_interaction("ch3_hid_travelpoint_wilds");
		}
		else
		{
			ScriptShadows.disable_interaction("ch3_hid_travelpoint_wilds");
		}

        if(Script.quest.getQuestHelperState("new_location_hidden") == 1)
        {
            Script.quest.setQuestHelperState("new_location_hidden", 2);
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_NEW);
        }
        else
        {
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_AGAIN);
        }  		

		// This second check sets the final state, so the wilds travel point is usable whenever
		// "hiddengate_counter" is 4 or more.
		if(Script.quest.getQuestHelperState("hiddengate_counter") < 4)
		{
		 	ScriptShadows.disable_interaction("ch3_hid_travelpoint_wilds");		
		}
		else
		{
			ScriptShadows.enable_interaction("ch3_hid_travelpoint_wilds");	
		}
		Script.quest.setQuestHelperState("ch2emptythole", 2);
	}

	public override void OnPlayersChanged(PlayerController oldPlayer, PlayerController newPlayer)
	{
		base.OnPlayersChanged(oldPlayer, newPlayer);
		if(newPlayer.uniqueName == "ironclad_meta")
		{
			Script.actor.setActorMinimumHealthPercentage("ch3_hf_hiddengate", .0f);

			Script.actor.removeImunity("ch3_hf_hiddengate", Actor.ImmunityType.Damage);
		}
		else
		{
			Script.actor.addImunity("ch3_hf_hiddengate", Actor.ImmunityType.Damage);
		}



	}
}
