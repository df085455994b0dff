/*
 * Runs this area's opening cutscene. A trigger entry while helper state ht_cutscenestart_done is 1
 * hides the cutscene actors and schedules Cutscene01Start. That method locks controls and the menu
 * for the matching character, sets the state to 2 and schedules Cutscene01, which moves the player
 * and starts the Cutscene02 coroutine. Cutscene04 then restores control and opens a dialogue,
 * while OnRealEnter separately prepares objects for the demon_side_101 quest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ht_startbox : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		// Needs helper state 1; once Cutscene01Start has set 2, later entries do nothing.
		if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ht_cutscenestart_done") == 1)
		{
			if (ScriptShadows.is_dreamworld())
			{
				// check is player can play one of them
				if (Script.quest.getQuestState("main1_4A") == 2 || Script.quest.getQuestState("main1_4B") == 2 || Script.quest.getQuestState("main1_4C") == 2)
				{
					ScriptShadows.switch_to_main_char();
					Script.CallWithDelay(1.05f, new Game.MethodNoArgs(Cutscene01Start));
				}
			}
			else
			{
				// Outside the dream world there is no quest check here; Cutscene01Start does that
				// check itself after 0.2 s.
				Script.CallWithDelay(0.2f, delegate()
				{
					Cutscene01Start();
				});
			}
			// disable actors
			Script.actor.enableActor(false, "ironclad_zombie_npc");
			// These actors are hidden on every qualifying entry, even when no cutscene was
			// scheduled; Cutscene02 enables them and fades them back in.
			Script.actor.enableActor(false, "darmok");
			Script.actor.enableActor(false, "ht_cs_soldier01");			
			Script.actor.enableActor(false, "ht_cs_soldier03");			
		}
	}
	
	// call cutscene when players steps on top this object
	public static void Cutscene01Start()
	{
		// Guards against a second start once an earlier call has set state 2.
		if (Script.quest.getQuestHelperState("ht_cutscenestart_done") == 2)
		{
			return;
		}
		
		// The three character checks are separate ifs; each one whose quest is in state 2 locks
		// input, sets state 2 and schedules Cutscene01 after 0.1 s.
		if (ScriptShadows.is_player("Kalig"))
		{
			// kalig
			if (Script.quest.getQuestState("main1_4A") == 2)
			{
				// stop controls
				ScriptShadows.disable_controls();
				ScriptShadows.disable_cutscene_skip();
				GuiMain.Instance.disableMenuOpening = true;
				
				Script.quest.setQuestHelperState("ht_cutscenestart_done", 2);
				Script.CallWithDelay(0.1f, new Game.MethodNoArgs(Cutscene01));
			}
		} 
		if (ScriptShadows.is_player("eria"))
		{
			// eria
			if (Script.quest.getQuestState("main1_4B") == 2)
			{
				// stop controls
				ScriptShadows.disable_controls();
				ScriptShadows.disable_cutscene_skip();
				GuiMain.Instance.disableMenuOpening = true;
				
				Script.quest.setQuestHelperState("ht_cutscenestart_done", 2);
				Script.CallWithDelay(0.1f, new Game.MethodNoArgs(Cutscene01));
			}
		}
		if (ScriptShadows.is_player("archer"))
		{
			// archer
			if (Script.quest.getQuestState("main1_4C") == 2)
			{
				// stop controls
				ScriptShadows.disable_controls();
				ScriptShadows.disable_cutscene_skip();
				GuiMain.Instance.disableMenuOpening = true;
				
				Script.quest.setQuestHelperState("ht_cutscenestart_done", 2);
				Script.CallWithDelay(0.1f, new Game.MethodNoArgs(Cutscene01));
			}
		}
		
		// In the dream world, controls and skip are enabled again at the end of this call, after
		// any lock set above.
		if (ScriptShadows.is_dreamworld())
		{
			// allow controls
			ScriptShadows.enable_controls();	
			ScriptShadows.enable_cutscene_skip();
		}		
	}
	
	public static void Cutscene01()
	{
		// teleport to position 
		ScriptShadows.move_player_to("ht_csspawner_player");
		// start cutscene coroutine
		Game.DoCoroutine(Cutscene02());
	}
	
	/// <summary>
	/// Waits total 1.5 + 4 × 0.4 + 2.5 = 5.6 s, so Cutscene04 runs about 5.7 s after the 0.1 s
	/// delay in Cutscene01Start. Each teleport effect appears 0.4 s before the next actor is
	/// enabled and faded in.
	/// </summary>
	public static IEnumerator Cutscene02()
	{
		yield return new WaitForSeconds(1.5f);
		Script.fx.spawnFX("fx_darmok_appear_spawner", "ht_csspawner_darmok", false);
		Script.fx.spawnFX("fx_darmok_teleport_spawner", "ht_csspawner_darmok", false);
		
		yield return new WaitForSeconds(0.4f);
		// activate darmok
		Script.actor.enableActor(true, "darmok");
		Script.actor.fadeIn("darmok", 0.5f);
		
		Script.fx.spawnFX("fx_darmok_teleport_spawner", "ht_csspawner_soldier01", false);
		
		yield return new WaitForSeconds(0.4f);
		// activate soldier 1
		ScriptShadows.player_look_at("darmok");
		Script.actor.enableActor(true, "ht_cs_soldier01");
		Script.actor.fadeIn("ht_cs_soldier01", 0.5f);
		
		ScriptShadows.look_at_player("darmok");
		Script.fx.spawnFX("fx_darmok_teleport_spawner", "ht_csspawner_soldier02", false);
		
		yield return new WaitForSeconds(0.4f);
		// activate ironclad
		Script.actor.enableActor(true, "ironclad_zombie_npc");
		Script.actor.makeHostile("ironclad_zombie_npc", false);
		Script.actor.fadeIn("ironclad_zombie_npc", 0.5f);
		
		ScriptShadows.look_at_player("ht_cs_soldier01");
		Script.fx.spawnFX("fx_darmok_teleport_spawner", "ht_csspawner_soldier03", false);
		
		yield return new WaitForSeconds(0.4f);
		// activate soldier 2
		Script.actor.enableActor(true, "ht_cs_soldier03");
		Script.actor.fadeIn("ht_cs_soldier03", 0.5f);
		
		ScriptShadows.look_at_player("ironclad_zombie_npc");
		ScriptShadows.look_at_player("ht_cs_soldier03");
		Script.fx.spawnFX("fx_ironclad_roar_spawner", "ht_csspawner_soldier02", false);
		
		yield return new WaitForSeconds(2.5f);
		Cutscene04();
	}

	
	
	/// <summary>
	/// Undoes the locks set in Cutscene01Start, then picks the dialogue through is_enabled_player
	/// in three separate checks.
	/// </summary>
	public static void Cutscene04()
	{
		// stop player
		Script.actor.stopPlayer();

		// enable controls
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		GuiMain.Instance.disableMenuOpening = false;

		// start dialogue
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.start_dialogue("dialogue_darmok_start_kalig", true);
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.start_dialogue("dialogue_darmok_start_evia", true);
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.start_dialogue("dialogue_darmok_start_jasker", true);
		}
	}
	/// <summary>
	/// The particle stop always runs; the sack swap and the move of interaction from the changed to
	/// the original poison bag happen only while demon_side_101 is in state 3.
	/// </summary>
	public void OnRealEnter()
	{
		// hide and disable ps
		ScriptShadows.stop_particle("3216 PN_cenotaph_opened");

		// 4820 idol_clue - part of the demon_101_4 and demon_side_101 quest
		// if this quest is active, show sack under steel warden and remove deactivate other one
		if (Script.quest.getQuestState("demon_side_101") == 3)
		{
			ScriptShadows.show_object("3787 market_sack_b");
			ScriptShadows.hide_object("3789 market_sack_b");

			ScriptShadows.enable_interaction("ht_poisonbag02_original");
            ScriptShadows.disable_interaction("ht_poisonbag02_changed");		
		}
	}
}
