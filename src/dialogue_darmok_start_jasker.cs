/// <summary>
/// Plays the Jasker version of the opening conversation with darmok, then a teleport cutscene, then
/// records quest progress. Each step points the camera, shows one line with dialogue_init (speaker
/// id, text id) and registers a single "#111" answer. That answer's string names the next static
/// method, so the chain from Start onward advances only as the player clicks through. Main19 hides
/// the dialogue and starts the Main19CS coroutine, which ends by calling Main20 to resume the talk.
/// End closes the dialogue and schedules MapName one second later.
/// </summary>
public class dialogue_darmok_start_jasker
{
 
	public static void Start()
	{
		// Turns darmok and the three other actors toward the player, and the player toward darmok,
		// before the first line is shown.
		ScriptShadows.look_at_player("darmok");
		ScriptShadows.look_at_player("ht_cs_soldier01");
		ScriptShadows.look_at_player("ironclad_zombie_npc");
		ScriptShadows.look_at_player("ht_cs_soldier03");
		ScriptShadows.player_look_at("darmok");
		ScriptShadows.follow_player();
		
		// Every "#100037" line in this class follows darmok and every "#100022" line follows the
		// player; keep speaker and camera paired when adding or reordering a step.
		ScriptShadows.dialogue_init("#100022", "#4010");
		ScriptShadows.dialogue_add_question("#111", "Main01");
	}
	
	public static void Main01()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#4011");
		ScriptShadows.dialogue_add_question("#111", "Main02");
	}

	public static void Main02()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4012");
		ScriptShadows.dialogue_add_question("#111", "Main03");	
	}
	
	public static void Main03()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#4013");
		ScriptShadows.dialogue_add_question("#111", "Main04");
	}
	
	public static void Main04()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4014");
		ScriptShadows.dialogue_add_question("#111", "Main05");
	}
	
	public static void Main05()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#4015");
		ScriptShadows.dialogue_add_question("#111", "Main06");
	}

	public static void Main06()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4016");
		ScriptShadows.dialogue_add_question("#111", "Main07");
	}

	public static void Main07()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#4017");
		ScriptShadows.dialogue_add_question("#111", "Main08");
	}
	
	public static void Main08()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#4018");
		ScriptShadows.dialogue_add_question("#111", "Main09");
	}
	
	public static void Main09()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4019");
		ScriptShadows.dialogue_add_question("#111", "Main10");
	}
	
	public static void Main10()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#4020");
		ScriptShadows.dialogue_add_question("#111", "Main11");
	}
	
	public static void Main11()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4021");
		ScriptShadows.dialogue_add_question("#111", "Main12");
	}

	public static void Main12()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#4022");
		ScriptShadows.dialogue_add_question("#111", "Main13");
	}

	public static void Main13()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4023");
		ScriptShadows.dialogue_add_question("#111", "Main14");
	}
	
	public static void Main14()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4024");
		ScriptShadows.dialogue_add_question("#111", "Main15");
	}
	
	public static void Main15()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#4025");
		ScriptShadows.dialogue_add_question("#111", "Main16");
	}
	
	public static void Main16()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4026");
		ScriptShadows.dialogue_add_question("#111", "Main17");
	}
	
	public static void Main17()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#4027");
		// This answer jumps straight to Main19 and the cutscene.
		ScriptShadows.dialogue_add_question("#111", "Main19");
	}

	public static void Main18()
	{
		ScriptShadows.follow_actor("darmok");
		ScriptShadows.dialogue_init("#100037", "#4028");
		ScriptShadows.dialogue_add_question("#111", "Main19");
	}

	public static void Main19()
	{
		ScriptShadows.follow_actor("darmok");
		// The box is hidden rather than ended, so Main20 can bring it back with show_dialogue once
		// the coroutine finishes.
		Script.dialogue.hideDialogue();
		Game.DoCoroutine(Main19CS());
	}

	public static System.Collections.IEnumerator Main19CS()
	{
		// Timeline from the popup at 0 s: cast at 0.5 s and an effect at darmok's spawner at 0.9
		// s. From then on, every 0.4 s one actor starts a 0.5 s fade while an effect appears at
		// the next spawner, from darmok at 1.3 s to ht_cs_soldier03 at 2.5 s.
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
		// The last fade ends at 3.0 s, and this wait puts the disables at 3.5 s, after every fade
		// has finished.
		yield return new UnityEngine.WaitForSeconds(1.0f);

		ScriptShadows.disable_actor("ht_cs_soldier03");
		ScriptShadows.disable_actor("ironclad_zombie_npc");
		ScriptShadows.disable_actor("ht_cs_soldier01");
		ScriptShadows.disable_actor("darmok");
		// Called from inside the coroutine, so the conversation resumes only after all four actors
		// are disabled.
		Main20();
	}

	public static void Main20()
	{
		ScriptShadows.show_dialogue();
		// With darmok disabled, the player's view turns to the ht_cs_playerlook point instead.
		ScriptShadows.player_look_at("ht_cs_playerlook");
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4029");
		ScriptShadows.dialogue_add_question("#111", "Main21");
	}

	public static void Main21()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100000", "#4030");
		ScriptShadows.dialogue_add_question("#111", "Main22");
	}

	public static void Main22()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4031");
		ScriptShadows.dialogue_add_question("#111", "Main23");
	}

	public static void Main23()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100022", "#4032");
		ScriptShadows.dialogue_add_question("#111", "End");
	}
	
	public static void End()
	{
		Script.dialogue.endDialogue(true);
		// MapName is deferred by one second through CallWithDelay so the map-entry steps run after
		// endDialogue has been called.
		Script.quest.setQuestState("main1_4C", 3);
		Script.CallWithDelay(1.0f, MapName);
	}

	public static void MapName()
	{
		// Same steps as the Kalig variant's MapName, so both starts leave the map in one state;
		// change them together.
		ScriptShadows.map_entering("#2502");
		ScriptShadows.create_obstacle("ht_fightguild_kolizia");
		ScriptShadows.create_obstacle("ht_cryptentrance_kolizia");
		Script.quest.setQuestHelperState("dungeonsearch", 8);
		ScriptShadows.autosave(false);
	}
}
