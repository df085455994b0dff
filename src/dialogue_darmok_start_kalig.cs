/// <summary>
/// Plays the Kalig version of the darmok opening: a click-through chain of one-line steps, a
/// teleport cutscene and a quest update. Each step shows one line and registers a "#111" answer
/// naming the next static method. Main13 hides the dialogue and starts Main13CS, whose end calls
/// Main14 to show it again. End sets quest main1_4A to 3 and schedules MapName after one second,
/// with the same steps as the Jasker variant.
/// </summary>
public class dialogue_darmok_start_kalig
{
	public static void Start()
	{
		ScriptShadows.look_at_player("darmok");
		ScriptShadows.look_at_player("ht_cs_soldier01");
		ScriptShadows.look_at_player("ironclad_zombie_npc");
		ScriptShadows.look_at_player("ht_cs_soldier03");
		ScriptShadows.player_look_at("darmok");
		ScriptShadows.follow_player();
		
		// Every "#100027" line here follows the player and every "#100037" line follows darmok;
		// keep the pair together when editing steps.
		ScriptShadows.dialogue_init("#100027", "#3400");
		ScriptShadows.dialogue_add_question("#111", "Main01");
	}
	
	public static void Main01()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#3401");
		ScriptShadows.dialogue_add_question("#111", "Main02");
	}

	public static void Main02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3402");
		ScriptShadows.dialogue_add_question("#111", "Main03");	
	}
	
	public static void Main03()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#3403");
		ScriptShadows.dialogue_add_question("#111", "Main04");
	}
	
	public static void Main04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3404");
		ScriptShadows.dialogue_add_question("#111", "Main05");
	}
	
	public static void Main05()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#3405");
		ScriptShadows.dialogue_add_question("#111", "Main06");
	}

	public static void Main06()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#3406");
		ScriptShadows.dialogue_add_question("#111", "Main07");
	}

	public static void Main07()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3407");
		ScriptShadows.dialogue_add_question("#111", "Main08");
	}
	
	public static void Main08()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#3408");
		ScriptShadows.dialogue_add_question("#111", "Main09");
	}
	
	public static void Main09()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#3409");
		ScriptShadows.dialogue_add_question("#111", "Main10");
	}
	
	public static void Main10()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#3410");
		ScriptShadows.dialogue_add_question("#111", "Main11");
	}
	
	public static void Main11()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100027", "#3411");
		// This answer goes straight to Main13 and the cutscene.
		ScriptShadows.dialogue_add_question("#111", "Main13");
	}

	public static void Main12()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#3412");
		ScriptShadows.dialogue_add_question("#111", "Main13");
	}

	public static void Main13()
	{
		ScriptShadows.follow_actor("darmok");
		// Hidden, not ended, so Main14 can show it again after the coroutine.
		Script.dialogue.hideDialogue();
		Game.DoCoroutine(Main13CS());
	}

	/// <summary>
	/// Same 3.5 s sequence as the Jasker variant's Main19CS: popup, cast at 0.5 s, effects 0.4 s
	/// apart with 0.5 s fades, then the disables one second after the last fade starts at 2.5 s.
	/// </summary>
	public static System.Collections.IEnumerator Main13CS()
	{
		ScriptShadows.add_actor_popup("darmok", "#4084", 1.0f);
		yield return new UnityEngine.WaitForSeconds(0.5f);
		Script.actor.cast("darmok", "darmok_teleport", null);
		yield return new UnityEngine.WaitForSeconds(0.4f);
		Script.fx.spawnFX("fx_darmok_teleport_spawner", "ht_csspawner_darmok", false);

		yield return new UnityEngine.WaitForSeconds(0.4f);
		Script.actor.fadeOut("darmok", 0.5f);
		Script.fx.spawnFX("fx_darmok_teleport_spawner", "ht_csspawner_soldier01", false);

		yield return new UnityEngine.WaitForSeconds(0.4f);
		Script.actor.fadeOut("ht_cs_soldier01", 0.5f);
		Script.fx.spawnFX("fx_darmok_teleport_spawner", "ht_csspawner_soldier02", false);

		yield return new UnityEngine.WaitForSeconds(0.4f);
		Script.actor.fadeOut("ironclad_zombie_npc", 0.5f);
		Script.fx.spawnFX("fx_darmok_teleport_spawner", "ht_csspawner_soldier03", false);

		yield return new UnityEngine.WaitForSeconds(0.4f);
		Script.actor.fadeOut("ht_cs_soldier03", 0.5f);
		yield return new UnityEngine.WaitForSeconds(1.0f);
		
		ScriptShadows.disable_actor("ht_cs_soldier03");
		ScriptShadows.disable_actor("ironclad_zombie_npc");
		ScriptShadows.disable_actor("ht_cs_soldier01");
		ScriptShadows.disable_actor("darmok");
		// Runs only at the end of the coroutine, once all four actors are disabled.
		Main14();
	}

	public static void Main14()
	{
		ScriptShadows.show_dialogue();
		ScriptShadows.follow_player();
		// The player turns to the ht_cs_playerlook point because darmok has been disabled.
		ScriptShadows.player_look_at("ht_cs_playerlook");
		ScriptShadows.dialogue_init("#100027", "#3413");
		ScriptShadows.dialogue_add_question("#111", "End");
	}
	
	public static void End()
	{
		Script.dialogue.endDialogue(true);
		// Records the Kalig outcome as main1_4A state 3, where the Jasker variant sets main1_4C.
		Script.quest.setQuestState("main1_4A", 3);
		Script.CallWithDelay(1.0f, MapName);
	}

	public static void MapName()
	{
		// Identical to the Jasker variant's MapName; keep the two in step.
		ScriptShadows.map_entering("#2502");
		ScriptShadows.create_obstacle("ht_fightguild_kolizia");
		ScriptShadows.create_obstacle("ht_cryptentrance_kolizia");
		Script.quest.setQuestHelperState("dungeonsearch", 8);
		ScriptShadows.autosave(false);
	}
}
