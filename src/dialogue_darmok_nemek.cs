/*
 * Stages a scene in which ch1_gos_nemek is replaced by darmok and an ironclad zombie. Dialogue
 * steps advance through method names in dialogue_add_question. Between them, Gate01, Gate02 and
 * Gate03 hide the dialogue and run coroutines through Game.DoCoroutine that play teleport effects
 * and fade actors in or out. Those coroutines then schedule Main06, Main08 and End. Main14
 * finishes quest main1_4A with 10 and grants 100 experience, Main16 gives key05, and End restores
 * saving and controls, updates quest states and autosaves.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class dialogue_darmok_nemek
{
	public static void Start()
	{
		ScriptShadows.follow_player();

		Script.dialogue.hideDialogue();
		
		ScriptShadows.look_at_player("ch1_gos_nemek");

		// The 0f delay still routes Main01 through CallWithDelay instead of a direct call, after
		// the dialogue was hidden above; Main01 shows the dialogue again.
		Script.CallWithDelay(0f, Main01);
	}

	public static void Main01()
	{
		ScriptShadows.show_dialogue();
		ScriptShadows.follow_player();
		ScriptShadows.look_at_player("ch1_gos_nemek");
		ScriptShadows.player_look_at("ch1_gos_nemek");
		ScriptShadows.dialogue_init("#100027", "#3610");
		ScriptShadows.dialogue_add_question("#111", "Main02");
	}

	public static void Main02()
	{
		ScriptShadows.look_at_player("ch1_gos_nemek");
		ScriptShadows.player_look_at("ch1_gos_nemek");
		ScriptShadows.dialogue_init("#100041", "#3611");
		ScriptShadows.dialogue_add_question("#111", "Main03");
	}

	public static void Main03()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3612");
		ScriptShadows.dialogue_add_question("#111", "Main04");
	}

	public static void Main04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3613");
		ScriptShadows.dialogue_add_question("#111", "Main05");
	}

	public static void Main05()
	{

		ScriptShadows.follow_actor("ch1_gos_nemek");
		ScriptShadows.dialogue_init("#100041", "#3614");
		ScriptShadows.dialogue_add_question("#111", "Gate01");
	}

	public static void Gate01()
	{
		Game.DoCoroutine(spawnDarmokIronclad(1f));
	}

	private static IEnumerator spawnDarmokIronclad(float delay)
	{
		// Timeline from Gate01: wait 1s, spawn darmok's effects, wait 0.4s, enable and fade in
		// darmok, wait 0.4s, enable and fade in the ironclad, then Main06 follows 1s later, about
		// 2.8s in all.
		yield return new WaitForSeconds(delay);

		Script.camera.cameraFollow("ch1_dialogue_camera");
		Script.dialogue.hideDialogue();

		Script.fx.spawnFX("fx_darmok_appear_spawner", "ch1_gos_darmokspawner", false);
		Script.fx.spawnFX("fx_darmok_teleport_spawner", "ch1_gos_darmokspawner", false);

		yield return new WaitForSeconds(0.4f);
		// Each actor's teleport effect is spawned 0.4s before that actor is enabled and faded in;
		// the ironclad's effect is started here, in the same frame as darmok's fade.
		Script.actor.enableActor(true, "darmok");
		Script.actor.fadeIn("darmok", 0.5f);
		Script.actor.actorLookatPlayer("darmok");
		Script.fx.spawnFX("fx_darmok_teleport_spawner", "ch1_gos_ironcladspawner", false);

		yield return new WaitForSeconds(0.4f);
		Script.actor.enableActor(true, "ironclad_zombie_npc");
		Script.actor.fadeIn("ironclad_zombie_npc", 0.5f);
		Script.actor.actorLookatPlayer("ironclad_zombie_npc");

		Script.CallWithDelay(1f, Main06);
	}

	public static void Main06()
	{
		ScriptShadows.show_dialogue();
		ScriptShadows.look_at_player("darmok");
		ScriptShadows.look_at_player("ironclad_zombie_npc");
		ScriptShadows.player_look_at("darmok");
		// Nemek turns toward darmok, while the player and both new actors face each other for
		// darmok's first line.
		ScriptShadows.look_at("ch1_gos_nemek", "darmok");
		ScriptShadows.dialogue_init("#100037", "#3615");
		ScriptShadows.dialogue_add_question("#111", "Main07");
	}

	public static void Main07()
	{
		Script.dialogue.hideDialogue();
		ScriptShadows.look_at("darmok", "ch1_gos_nemek");
		// After the popup, Gate02 starts 1s later. despawnNemek waits 1s, plays the effect,
		// disables nemek after 0.4s and calls Main08 1s after that, so Main08 arrives about 3.4s
		// after Main07.
		ScriptShadows.add_actor_popup("darmok", "#3616", 1f);

		Script.CallWithDelay(1f, Gate02);
	}

	public static void Gate02()
	{
		Game.DoCoroutine(despawnNemek(1f));
	}

	private static IEnumerator despawnNemek(float delay)
	{
		yield return new WaitForSeconds(delay);

		Script.fx.spawnFXOnActor("fx_darmok_teleport_spawner", "ch1_gos_nemek", false);

		yield return new WaitForSeconds(0.4f);
		ScriptShadows.disable_actor("ch1_gos_nemek");

		Script.CallWithDelay(1f, Main08);
	}

	public static void Main08()
	{
		ScriptShadows.show_dialogue();
		ScriptShadows.look_at_player("darmok");
		ScriptShadows.dialogue_init("#100027", "#3617");
		ScriptShadows.dialogue_add_question("#111", "Main09");
	}

	public static void Main09()
	{
		ScriptShadows.dialogue_init("#100037", "#3618");
		ScriptShadows.dialogue_add_question("#111", "Main10");
	}

	public static void Main10()
	{
		ScriptShadows.dialogue_init("#100037", "#3619");
		ScriptShadows.dialogue_add_question("#111", "Main11");
	}

	public static void Main11()
	{
		ScriptShadows.dialogue_init("#100037", "#3620");
		ScriptShadows.dialogue_add_question("#111", "Main12");
	}
		
	public static void Main12()
	{
		ScriptShadows.dialogue_init("#100037", "#3622");
		ScriptShadows.dialogue_add_question("#111", "Main13");
	}

	public static void Main13()
	{
		ScriptShadows.dialogue_init("#100037", "#3623");
		ScriptShadows.dialogue_add_question("#111", "Main14");
	}

	public static void Main14()
	{
		ScriptShadows.dialogue_init("#100037", "#3624");
		ScriptShadows.dialogue_add_question("#111", "Main15");
		// The quest finish and experience are applied when this line is shown, not when its option
		// is chosen.
		Script.quest.setQuestFinished("main1_4A", 10);
		ScriptShadows.add_exp(100UL);
	}	

	public static void Main15()
	{
		ScriptShadows.dialogue_init("#100027", "#3625");
		ScriptShadows.dialogue_add_question("#111", "Main16");
	}

	public static void Main16()
	{
		ScriptShadows.dialogue_init("#100037", "#3626");
		ScriptShadows.dialogue_add_question("#111", "Main17");
		ScriptShadows.add_item("key05", string.Empty, null, false);

	}

	public static void Main17()
	{
		ScriptShadows.dialogue_init("#100037", "#3627");
		ScriptShadows.dialogue_add_question("#111", "Main18");
	}


	public static void Main18()
	{
		Script.dialogue.hideDialogue();

		ScriptShadows.add_actor_popup("darmok", "#3628", 1f);

		// Gate03 runs 2s after the popup and passes a 0f delay, so darmok's cast starts as soon as
		// the coroutine begins.
		Script.CallWithDelay(2f, Gate03);
	}

	public static void Gate03()
	{
		Game.DoCoroutine(despawnDarmokIronclad(0f));
	}

	private static IEnumerator despawnDarmokIronclad(float delay)
	{
		yield return new WaitForSeconds(delay);
		Script.actor.cast("darmok", "darmok_teleport", null);

		yield return new WaitForSeconds(0.4f);
		Script.fx.spawnFX("fx_darmok_teleport_spawner", "ch1_gos_darmokspawner", false);
		
		yield return new WaitForSeconds(0.4f);
		Script.actor.fadeOut("darmok", 0.5f);
		Script.fx.spawnFX("fx_darmok_teleport_spawner", "ch1_gos_ironcladspawner", false);

		yield return new WaitForSeconds(0.4f);
		// The ironclad fade starts 1.2s into the coroutine with 0.5f passed, and both
		// disable_actor calls wait until 2.2s.
		Script.actor.fadeOut("ironclad_zombie_npc", 0.5f);

		yield return new WaitForSeconds(1f);
		ScriptShadows.disable_actor("ironclad_zombie_npc");
		ScriptShadows.disable_actor("darmok");
		ScriptShadows.follow_player();

		// End is scheduled through CallWithDelay with 0f instead of being called inline from the
		// coroutine.
		Script.CallWithDelay(0f, End);
	}

	private static string DARMOK_CAMERA = "darmok";

	public static void End()
	{
		ScriptShadows.enable_save();
		ScriptShadows.enable_controls();
		Script.dialogue.endDialogue(true);
		// Quest updates come before the autosave, so the save holds them.
		Script.quest.setQuestHelperState("main1", 5);
		Script.quest.setQuestState("main1_5A", 2);
		Script.quest.setQuestState("main1_3", 6);
		ScriptShadows.autosave(false);
	}
}
