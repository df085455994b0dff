/*
 * Death handler for a conclave fighter sharing the counter helper ch3_conclavefight_counter. A
 * death that finds the counter at 5 ends the fight; any earlier death adds one. The ending runs as
 * a timed chain of EndBattle steps called by name through ScriptShadows.wait. The chain finishes
 * by marking ch3conclavekrek and advancing the side quest before the krek dialogue.
 */
using UnityEngine;

public class taymurian_berserker_human : ActorScript
{
	
 	public override void OnDeath()
	{
		// For example, a death at 4 makes the counter 5, and the next death here sees 5 and ends
		// the fight.
		if (Script.quest.getQuestHelperState ("ch3_conclavefight_counter") == 5)
		{
			Script.quest.setQuestFinished("main3_8", 11);
			ScriptShadows.add_exp(10000);
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();
			ScriptShadows.wait(2f, "taymurian_berserker_human", "EndBattle01");
		}
		
		else
		{
			int temp01 = Script.quest.getQuestHelperState ("ch3_conclavefight_counter");
			temp01 = temp01 + 1;
			Script.quest.setQuestHelperState("ch3_conclavefight_counter", temp01);
		}
	}
	
	/// <summary>
	/// Fades the screen out, then waits 2 s before EndBattle02.
	/// </summary>
	public static void EndBattle01()
	{
		ScriptShadows.fade_in (0f,1f);
		ScriptShadows.wait(2f, "taymurian_berserker_human", "EndBattle02");
	}
	
	/// <summary>
	/// Teleports the player and spawns krek while the screen is faded, then fades back over 1 s.
	/// </summary>
	public static void EndBattle02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.teleport_player("ch3_con_bossfightend_helper_player");
		ScriptShadows.spawn_npc_object("ch3_con_bossfightend_helper_krek","krek","ch3_dur_krek", string.Empty, 1.0f, 0.0f, 0.0f);
		ScriptShadows.move_to("ch3_dur_krek","ch3_con_bossfightend_helper_krek2");
		ScriptShadows.look_at_player("ch3_dur_krek");
		ScriptShadows.player_look_at("ch3_dur_krek");		
		ScriptShadows.fade_out (0f,1f);
		ScriptShadows.wait(3.5f, "taymurian_berserker_human", "EndBattle03");
	}
	
	public static void EndBattle03()
	{
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		Script.dialogue.endDialogue(true);
		Script.quest.setQuestHelperState("ch3_conclavekrek", 2);
		
		// Only states 2 and 5 advance, to 3 and 6; any other state is left unchanged.
		if(Script.quest.getQuestState("side_chant_3_103") == 2)
		{
			Script.quest.setQuestState("side_chant_3_103", 3);
		}
		else if (Script.quest.getQuestState("side_chant_3_103") == 5)
		{
			Script.quest.setQuestState("side_chant_3_103", 6);
		}
		
		ScriptShadows.start_dialogue("dialogue_krek_conclave_start", true);

	}	
	
	public override void OnInteract()
	{
		
	}	
	
	public override void OnHit(float damage)
	{
	}

}
