/*
 * Sets up the second sewer map on load; Start calls OnEnter and then OnPostEnter. OnEnter shows
 * the map name, sets "travel_check" to 10, makes both Evanger actors non-hostile and disables the
 * demon. OnPostEnter clears a barrier effect and an obstacle. Once quest "main4_13" is past 2, it
 * also removes the Evangers and unlocks the Sura travel point. Finally it restores the laser traps
 * from the boss-fight state.
 */
using UnityEngine;

public class ch4_sewers2_mapscript : MapScript
{
	public ch4_it4_laser[] lasers;

	public override void Start()
	{
		base.Start();
		OnEnter();
		OnPostEnter();
	}

	public void OnEnter()
	{
		ScriptShadows.map_entering("#2561");

		Script.quest.setQuestHelperState("travel_check", 10);
		// evanger normal
		Script.actor.makeHostile("evanger_enemy_sewers", false);
		// evanger devorer
		Script.actor.makeHostile("evanger_devourer_sewers", false);

		// Disable actors
		Script.actor.enableActor(false, "sewers_demon");
	}

	public void OnPostEnter()
	{
		Script.fx.enableFX(false, "fx_barrier_magic_thick");

		ScriptShadows.remove_obstacle("ch4_sew2_evanger_kolizia");

		// This check and the next split at the same point for an integer state: 3 or more removes
		// the enemies and enables the travel point, while 2 or less keeps the enemies and disables
		// it.
		if (Script.quest.getQuestState("main4_13") > 2)
		{
			// remove enemies
			ScriptShadows.disable_actor("evanger_enemy_sewers"); // disables gameObjects
			// remove enemies
			ScriptShadows.disable_actor("evanger_devourer_sewers"); // disables gameObjects
		}

		if (Script.quest.getQuestState("main4_13") < 3)
		{
			ScriptShadows.disable_interaction("ch4_sew2_travelpoint_sura");
		}
		else
		{
			ScriptShadows.enable_interaction("ch4_sew2_travelpoint_sura");
		}

		// Sewer demon boss fight prepared.. lasers are behind this trigger
		if (Script.quest.getQuestHelperState("ch4_sew2_demon_bossfight") == 2)
		{
			Script.helper.playAnimation("trap_laser_1", "loop");
			Script.helper.playAnimation("trap_laser_2", "loop");
			Script.helper.playAnimation("trap_laser_3", "loop");
		}
		else if (Script.quest.getQuestHelperState("ch4_sew2_demon_bossfight") == 3)
		{
			foreach (ch4_it4_laser laser in lasers)
			{
				laser.DisableLaser();
			}
			Script.helper.stopAnimation("trap_laser_1");
			Script.helper.stopAnimation("trap_laser_2");
			Script.helper.stopAnimation("trap_laser_3");
		}
	}
}
