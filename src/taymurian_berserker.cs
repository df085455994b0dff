/*
 * Death handler for one fighter in the conclave fight, which shares the counter helper
 * ch3_conclavefight_counter with the other fighter scripts. A death that finds the counter at 9
 * ends the fight: the quest is finished, experience is granted and controls are locked. That death
 * then starts a chained sequence of EndBattle steps, each scheduled by class and method name
 * through ScriptShadows.wait. Any earlier death only increments the counter.
 */
using UnityEngine;

public class taymurian_berserker : ActorScript
{
 	public override void OnDeath()
	{
		// For example, a death at 8 raises the counter to 9; the next fighter's death sees 9 and
		// ends the battle.
		if (Script.quest.getQuestHelperState ("ch3_conclavefight_counter") == 9)
		{
			Script.quest.setQuestFinished("main3_8", 11);
			ScriptShadows.add_exp(10000);
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();
			ScriptShadows.wait(2f, "taymurian_berserker", "EndBattle01");
		}
		
		else
		{
			int temp01 = Script.quest.getQuestHelperState ("ch3_conclavefight_counter");
			temp01 = temp01 + 1;
			Script.quest.setQuestHelperState("ch3_conclavefight_counter", temp01);
		}
	}
	
	/// <summary>
	/// Fades the screen, then schedules EndBattle02 two seconds later.
	/// </summary>
	public static void EndBattle01()
	{
		ScriptShadows.fade_in (0f,1f);
		ScriptShadows.wait(2f, "taymurian_berserker", "EndBattle02");
	}
	
	/// <summary>
	/// Behind the fade, removes both bosses, places the player, and spawns krek and walks it to its
	/// helper. It then fades back and leaves 3.5 s before the dialogue.
	/// </summary>
	public static void EndBattle02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.disable_actor("taymurian_darkfever");
		ScriptShadows.disable_actor("taymurian_berserker");
		ScriptShadows.teleport_player("ch3_con_bossfightend_helper_player");
		ScriptShadows.spawn_npc_object("ch3_con_bossfightend_helper_krek","krek","ch3_dur_krek", string.Empty, 1.0f, 0.0f, 0.0f);
		ScriptShadows.move_to("ch3_dur_krek","ch3_con_bossfightend_helper_krek2");
		ScriptShadows.look_at_player("ch3_dur_krek");
		ScriptShadows.player_look_at("ch3_dur_krek");		
		ScriptShadows.fade_out (0f,1f);
		ScriptShadows.wait(3.5f, "taymurian_berserker", "EndBattle03");
	}
	
	/// <summary>
	/// Restores the controls locked in OnDeath, closes any running dialogue and opens the krek
	/// conclave dialogue.
	/// </summary>
	public static void EndBattle03()
	{
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		Script.dialogue.endDialogue(true);
		ScriptShadows.start_dialogue("dialogue_krek_conclave_start", true);
	}
	
	public override void OnInteract()
	{
		
	}	
	
	public override void OnHit(float damage)
	{
	}

}
