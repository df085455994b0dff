/*
 * Plays a talk between the current player and darmok, with soldiers and an ironclad zombie
 * present, then removes them all in a timed sequence. Start turns the onlookers toward the player.
 * Main01 through Main13 advance through dialogue_add_question targets: steps whose dialogue_init
 * starts with #100001 follow the player, and those with #100037 follow darmok. Main14 hides the
 * dialogue and runs Main14CS, which fades and disables the four actors and calls Main20 directly.
 * End sets main1_4B to 3, and 1s later MapName adds obstacles, sets a helper state and autosaves.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;


public class dialogue_darmok_start_evia
{

	public static void Start()
	{
		ScriptShadows.look_at_player("darmok");
		ScriptShadows.look_at_player("ht_cs_soldier01");
		ScriptShadows.look_at_player("ironclad_zombie_npc");
		ScriptShadows.look_at_player("ht_cs_soldier03");

		ScriptShadows.player_look_at("darmok");

		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4070");
		ScriptShadows.dialogue_add_question("#111", "Main01");
	}

	public static void Main01()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#4071");
		ScriptShadows.dialogue_add_question("#111", "Main02");
	}

	public static void Main02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4072");
		ScriptShadows.dialogue_add_question("#111", "Main03");
	}

	public static void Main03()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#4073");
		ScriptShadows.dialogue_add_question("#111", "Main04");
	}

	public static void Main04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4074");
		ScriptShadows.dialogue_add_question("#111", "Main05");
	}

	public static void Main05()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#4075");
		ScriptShadows.dialogue_add_question("#111", "Main06");
	}

	public static void Main06()
	{
		ScriptShadows.follow_player();

		ScriptShadows.dialogue_init("#100001", "#4076");
		ScriptShadows.dialogue_add_question("#111", "Main07");

	}

	public static void Main07()
	{
		ScriptShadows.follow_actor("darmok");

		ScriptShadows.dialogue_init("#100037", "#4077");
		ScriptShadows.dialogue_add_question("#111", "Main08");

	}

	public static void Main08()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#4078");
		ScriptShadows.dialogue_add_question("#111", "Main09");
	}

	public static void Main09()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4079");
		ScriptShadows.dialogue_add_question("#111", "Main10");
	}

	public static void Main10()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#4080");
		ScriptShadows.dialogue_add_question("#111", "Main11");
	}

	public static void Main11()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4081");
		ScriptShadows.dialogue_add_question("#111", "Main12");
	}

	public static void Main12()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#4082");
		ScriptShadows.dialogue_add_question("#111", "Main13");
	}

	public static void Main13()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#4083");
		ScriptShadows.dialogue_add_question("#111", "Main14");

	}

	public static void Main14()
	{
		ScriptShadows.follow_actor("darmok");

		Script.dialogue.hideDialogue();

		// The coroutine calls Main20 itself at its end, so the dialogue stays hidden for the whole
		// sequence and resumes without a player choice.
		Game.DoCoroutine(Main14CS());
		
	}

	public static IEnumerator Main14CS()
	{
		// Timeline in seconds: popup at 0, cast at 0.5, darmok effect at 0.9, darmok fade and
		// soldier01 effect at 1.3, then one fade and one effect every 0.4s until ht_cs_soldier03
		// fades at 2.5, and all four actors are disabled at 3.5.
		ScriptShadows.add_actor_popup("darmok", "#4084", 1f);

		yield return new WaitForSeconds(0.5f);

		// darmok
		Script.actor.cast("darmok", "darmok_teleport", null);
		yield return new WaitForSeconds(0.4f);
		Script.fx.spawnFX("fx_darmok_teleport_spawner", "ht_csspawner_darmok", false);
		yield return new WaitForSeconds(0.4f);
		Script.actor.fadeOut("darmok", 0.5f);
		
		Script.fx.spawnFX("fx_darmok_teleport_spawner", "ht_csspawner_soldier01", false);
		yield return new WaitForSeconds(0.4f);
		Script.actor.fadeOut("ht_cs_soldier01", 0.5f);
		Script.fx.spawnFX("fx_darmok_teleport_spawner", "ht_csspawner_soldier02", false);
		yield return new WaitForSeconds(0.4f);
		// ironclad_zombie_npc fades after the effect spawned at ht_csspawner_soldier02, so the
		// spawner names here do not follow the actor names.
		Script.actor.fadeOut("ironclad_zombie_npc", 0.5f);
		Script.fx.spawnFX("fx_darmok_teleport_spawner", "ht_csspawner_soldier03", false);
		yield return new WaitForSeconds(0.4f);
		Script.actor.fadeOut("ht_cs_soldier03", 0.5f);

		yield return new WaitForSeconds(1f);
		// The last fade starts at 2.5s with 0.5f passed, and the disables wait until 3.5s.
		ScriptShadows.disable_actor("ht_cs_soldier03");

		ScriptShadows.disable_actor("ironclad_zombie_npc");
		ScriptShadows.disable_actor("ht_cs_soldier01");
		ScriptShadows.disable_actor("darmok");

		Main20();
	}

	public static void Main20()
	{
		ScriptShadows.show_dialogue();

		ScriptShadows.player_look_at("ht_cs_playerlook");
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100001", "#4085");
		ScriptShadows.dialogue_add_question("#111", "End");
	}

	public static void End()
	{
		Script.dialogue.endDialogue(true);
		// The quest state is set right away, while the map name, obstacles, helper state and
		// autosave wait for MapName 1s later.
		Script.quest.setQuestState("main1_4B", 3);

		Script.CallWithDelay(1f, MapName);
	}

	public static void MapName()
	{
		ScriptShadows.map_entering("#2502");
		ScriptShadows.create_obstacle("ht_fightguild_kolizia");
		ScriptShadows.create_obstacle("ht_cryptentrance_kolizia");
		Script.quest.setQuestHelperState("dungeonsearch", 8);
		ScriptShadows.autosave(false);
	}
}
