/*
 * Runs the "test of doubt" traps while quest "main3_13_3" is below 4. Three trigger types share
 * one sequence and differ only in when they fire. One fires in both worlds, one only in the dream
 * world and one only outside it. Each trap stops the player, switches on the RPG named after
 * itself, and then turns it off. It then teleports the player back to the start box between two
 * fades and shows a random popup. The shade box starts the shade dialogue only in quest state 1.
 */
using UnityEngine;

public class ch3_td_bothtrap : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		// No world check here, so this trap fires in both the dream and the real world.
		if (IsPlayerTag(col) && Script.quest.getQuestState("main3_13_3") < 4)
		{
			Script.actor.stopPlayer();
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();
			// The RPG is switched on under this class's name, and EndBattle01 switches it off 0.5
			// s later.
			ScriptShadows.enable_RPG("ch3_td_bothtrap");
			// The steps are chained by name strings: 0.5 s, then 2 s, then 1.5 s, so controls come
			// back 4 s after entry.
			ScriptShadows.wait(0.5f, "ch3_td_bothtrap", "EndBattle01");
		}
	}

	public static void EndBattle01()
	{
		ScriptShadows.fade_in(0f, 1f); 
		ScriptShadows.disable_RPG("ch3_td_bothtrap");
		ScriptShadows.wait(2f, "ch3_td_bothtrap", "EndBattle02");
	}

	public static void EndBattle02()
	{
		ScriptShadows.teleport_player("ch3_td_playerbackbox");
		ScriptShadows.fade_out(0f, 1f);
		ScriptShadows.wait(1.5f, "ch3_td_bothtrap", "EndBattle03");
	}

	public static void EndBattle03() {
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		// Only this trap ends the running dialogue; the dream and real traps skip this call.
		Script.dialogue.endDialogue();
		// Results 1 to 4 each show a popup; 5 falls into an empty branch and shows nothing.
		int trial_random = ScriptShadows.random(1, 5);
		if (trial_random == 1)
		{
			ScriptShadows.add_player_popup("#10988", 3f);
		}
		if (trial_random == 2)
		{
			ScriptShadows.add_player_popup("#10989", 3f);
		}
		if (trial_random == 3)
		{
			ScriptShadows.add_player_popup("#10990", 3f);
		}
		if (trial_random == 4)
		{
			ScriptShadows.add_player_popup("#10991", 3f);
		}
		if (trial_random == 5)
		{
		}
	}
}

public class ch3_td_dreamtrap : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		// Fires only while the player is in the dream world.
		if (IsPlayerTag(col) && Script.quest.getQuestState("main3_13_3") < 4 && ScriptShadows.is_dreamworld())
		{
			Script.actor.stopPlayer();
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();
			ScriptShadows.enable_RPG("ch3_td_dreamtrap");
			ScriptShadows.wait(0.5f, "ch3_td_dreamtrap", "EndBattle01");
		}
	}

	public static void EndBattle01()
	{
		ScriptShadows.fade_in(0f, 1f); ScriptShadows.disable_RPG("ch3_td_dreamtrap");
		ScriptShadows.wait(2f, "ch3_td_dreamtrap", "EndBattle02");
	}

	public static void EndBattle02()
	{
		ScriptShadows.teleport_player("ch3_td_playerbackbox");
		ScriptShadows.fade_out(0f, 1f);
		ScriptShadows.wait(1.5f, "ch3_td_dreamtrap", "EndBattle03");
	}

	public static void EndBattle03()
	{
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		int trial_random = ScriptShadows.random(1, 5);
		if (trial_random == 1)
		{
			ScriptShadows.add_player_popup("#10988", 3f);
		}
		if (trial_random == 2)
		{
			ScriptShadows.add_player_popup("#10989", 3f);
		}
		if (trial_random == 3)
		{
			ScriptShadows.add_player_popup("#10990", 3f);
		}
		if (trial_random == 4)
		{
			ScriptShadows.add_player_popup("#10991", 3f);
		}
		if (trial_random == 5)
		{
		}
	}
}

public class ch3_td_mapscript : MapScript
{
	public override void Start()
	{
		base.Start();
		// The shade is hidden on load; nothing in these traps turns it back on.
		Script.actor.enableActor(false, "shade_doubt");
	}
}

public class ch3_td_realtrap : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		// The mirror of ch3_td_dreamtrap: fires only while the player is outside the dream world.
		if (IsPlayerTag(col) && Script.quest.getQuestState("main3_13_3") < 4 && !ScriptShadows.is_dreamworld())
		{
			Script.actor.stopPlayer();
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();
			ScriptShadows.enable_RPG("ch3_td_realtrap");
			ScriptShadows.wait(0.5f, "ch3_td_realtrap", "EndBattle01");
		}
	}

	public static void EndBattle01()
	{
		ScriptShadows.fade_in(0f, 1f); 
		ScriptShadows.disable_RPG("ch3_td_realtrap");
		ScriptShadows.wait(2f, "ch3_td_realtrap", "EndBattle02");
	}

	public static void EndBattle02()
	{
		ScriptShadows.teleport_player("ch3_td_playerbackbox");
		ScriptShadows.fade_out(0f, 1f);
		ScriptShadows.wait(1.5f, "ch3_td_realtrap", "EndBattle03");
	}

	public static void EndBattle03()
	{
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		int trial_random = ScriptShadows.random(1, 5);
		if (trial_random == 1)
		{
			ScriptShadows.add_player_popup("#10988", 3f);
		}
		if (trial_random == 2)
		{
			ScriptShadows.add_player_popup("#10989", 3f);
		}
		if (trial_random == 3)
		{
			ScriptShadows.add_player_popup("#10990", 3f);
		}
		if (trial_random == 4)
		{
			ScriptShadows.add_player_popup("#10991", 3f);
		}
		if (trial_random == 5)
		{
		}
	}
}

public class ch3_td_shadebox : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		// Unlike the traps, this fires in state 1 only.
		if (IsPlayerTag(col) && Script.quest.getQuestState("main3_13_3") == 1)
		{
			Script.actor.stopPlayer();				
			ScriptShadows.start_dialogue("dialogue_shadedoubt", true);
		}
	}
}
