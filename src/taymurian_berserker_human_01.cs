/*
 * Death handler for the wave fighters in the conclave fight, using the shared counter
 * ch3conclavefight_counter. Each non-final death adds one; the count after the increment starts
 * wave 2 at 3 and wave 3 at 5. A death that finds the counter already at 5 ends the fight with a
 * timed EndBattle chain, called by name through ScriptShadows.wait. The chain lifts the arena
 * barriers, re-enables saving and opens the krek dialogue.
 */
using UnityEngine;
using System.Collections;

public class taymurian_berserker_human_01 : ActorScript
{
 	public override void OnDeath()
	{
		// Compared before the increment, so this is the death after the one that raised the
		// counter to 5.
		if (Script.quest.getQuestHelperState ("ch3_conclavefight_counter") == 5)
		{
			Script.quest.setQuestFinished("main3_8", 11);
			ScriptShadows.add_exp(10000);
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();
			ScriptShadows.wait(2f, "taymurian_berserker_human_01", "EndBattle01");
		}
		
		else
		{
			int temp01 = Script.quest.getQuestHelperState ("ch3_conclavefight_counter");
			temp01 = temp01 + 1;
			Script.quest.setQuestHelperState("ch3_conclavefight_counter", temp01);
			
			// Re-reads the stored value, so these tests see the incremented count. For example, 2
			// becomes 3 and starts wave 2; 4 becomes 5 and starts wave 3.
			if(Script.quest.getQuestHelperState ("ch3_conclavefight_counter") == 3)
			{
				Game.DoCoroutine(Wave2Start());
			}
			else if(Script.quest.getQuestHelperState ("ch3_conclavefight_counter") == 5)
			{ 	
				Game.DoCoroutine(Wave3Start());
			}
		}
	}
	
	/// <summary>
	/// Turns the two wave-2 fighters toward the player and waits 1.5 s. Once the game is out of the
	/// dream world, it makes them hostile and has both jump at the player.
	/// </summary>
	public IEnumerator Wave2Start()
	{
		Script.actor.actorLookatPlayer("taymurian_berserker_human_01");
		Script.actor.actorLookatPlayer("taymurian_berserker_human_02");
		yield return new WaitForSeconds(1.5f);
		
		// Polls each frame so the wave never starts while the player is in the dream world.
		while(Game.isDreamworld)
		{
			yield return null;
		}
		
		// World switching is blocked for the 2 s the jump attacks take, then allowed again.
		Game.canSwitchWorlds = false;
		Script.actor.makeHostile("taymurian_berserker_human_01", true);
		Script.actor.makeHostile("taymurian_berserker_human_02", true);
		Script.actor.cast("taymurian_berserker_human_01", "berserker_human_jump_attack", Game.player.gameObject, null);
		Script.actor.cast("taymurian_berserker_human_02", "berserker_human_jump_attack", Game.player.gameObject, null);
		yield return new WaitForSeconds(2);
		Game.canSwitchWorlds = true;
	}
	
	/// <summary>
	/// Same pattern as Wave2Start for the single darkfever fighter.
	/// </summary>
	public IEnumerator Wave3Start()
	{
		Script.actor.actorLookatPlayer("taymurian_berserker_human_darkfever");
		yield return new WaitForSeconds(1.5f);
		
		while(Game.isDreamworld)
		{
			yield return null;
		}
		
		Game.canSwitchWorlds = false;
		Script.actor.makeHostile("taymurian_berserker_human_darkfever", true);
		Script.actor.cast("taymurian_berserker_human_darkfever", "berserker_human_jump_attack", Game.player.gameObject, null);
		yield return new WaitForSeconds(2);
		Game.canSwitchWorlds = true;
	}
	
	public static void EndBattle01()
	{
		ScriptShadows.fade_in (0f,1f);
		ScriptShadows.wait(2f, "taymurian_berserker_human_01", "EndBattle02");
	}

    /// <summary>
    /// While the screen is faded, slides the stairs out, places the player and enables krek. It
    /// also disables the helpers kamen01 and kamen02, removes the fight obstacle and re-enables
    /// saving before fading back.
    /// </summary>
    public static void EndBattle02()
	{
		ScriptShadows.follow_player();
		Script.playHelperAnimation("bf_stairs", "slideout");
		ScriptShadows.teleport_player("ch3_con_bossfightend_helper_player");
		ScriptShadows.enable_actor("ch3_dur_krek");
    	ScriptShadows.look_at_player("ch3_dur_krek");
    	ScriptShadows.player_look_at("ch3_dur_krek");
    	Script.enableHelper("kamen01", false);
    	Script.enableHelper("kamen02", false);
    	ScriptShadows.remove_obstacle("ch3_con_bossfight_kolizia");
    	ScriptShadows.enable_save();
    	ScriptShadows.fade_out (0f,1f);
    	ScriptShadows.wait(3.5f, "taymurian_berserker_human_01", "EndBattle03");
	}
	
	/// <summary>
	/// Returns control and opens the krek dialogue after updating ch3_conclavekrek and
	/// side_chant_3_103, where state 2 becomes 3, state 5 becomes 6, and any other state stays.
	/// </summary>
	public static void EndBattle03()
	{
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		Script.dialogue.endDialogue(true);
		Script.quest.setQuestHelperState("ch3_conclavekrek", 2);
		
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
