/// <summary>
/// Handles the talk with Evanger and the cutscene that follows. Start branches on helper ch4tar
/// into a Tar path or a Baron path; the Tar path may add a page when ch4drink is above 2. Both
/// paths lead to a Krenze or Mara topic whose replies depend on ch4evangerfriend. Every topic ends
/// in MaraAppears_01, a chain of ScriptShadows.wait calls. It locks controls, places the player,
/// Evanger, Valkarin and their devourer actors at the council boxes, fades Mara in and hands off to
/// the council Lua dialogue. Some steps are shared by name with
/// dialogue_kyallisar_cmv_valkarin_init.
/// </summary>
public static class dialogue_kyallisar_cmv_evanger_init {
    public static void Start() {
        ScriptShadows.player_look_at("evanger_npc");
        ScriptShadows.look_at_player("evanger_npc");
        // ch4tar becomes 2 once Krenze_01 or Mara_01 has run, so a later start takes the Tar
        // branch.
        if (Script.quest.getQuestHelperState("ch4tar") == 2) {
        	ScriptShadows.follow_player();
            ScriptShadows.dialogue_init("#100043", "#14200");
            ScriptShadows.dialogue_add_question("#111", "Tar_01");
        } else {
        	ScriptShadows.follow_player();
            ScriptShadows.dialogue_init("#100043", "#14204");
            ScriptShadows.dialogue_add_question("#111", "Baron_01");
        }
    }

    public static void Tar_01() {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14201");
        ScriptShadows.dialogue_add_question("#111", "Tar_02");
    }
	public static void Tar_02() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14202");
        // With ch4drink above 2, the extra Tar_03 page comes first. Otherwise the two topic
        // choices are offered at once.
        if (Script.quest.getQuestHelperState("ch4drink") > 2) {
            ScriptShadows.dialogue_add_question("#111", "Tar_03");
        } else {
            ScriptShadows.dialogue_add_question("#14206", "Krenze_01");
            ScriptShadows.dialogue_add_question("#14207", "Mara_01");
        }
    }

    public static void Tar_03() {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14203");
        ScriptShadows.dialogue_add_question("#14206", "Krenze_01");
        ScriptShadows.dialogue_add_question("#14207", "Mara_01");
        // Tar_03 is the only place in this file that sets ch4evangerfriend, which picks Evanger's
        // reply in Krenze_02 and Mara_02.
        Script.quest.setQuestHelperState("ch4evangerfriend", 2);
    }

    public static void Baron_01() {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14205");
        ScriptShadows.dialogue_add_question("#14206", "Krenze_01");
        ScriptShadows.dialogue_add_question("#14207", "Mara_01");
    }

    public static void Krenze_01() {
    	ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14208");
        ScriptShadows.dialogue_add_question("#111", "Krenze_02");
        Script.quest.setQuestHelperState("ch4tar", 2);
    }

    public static void Krenze_02() {
        ScriptShadows.follow_actor("evanger_npc");
        if (Script.quest.getQuestHelperState("ch4evangerfriend") == 2) {
            ScriptShadows.dialogue_init("#100060", "#14209");
        } else {
            ScriptShadows.dialogue_init("#100060", "#14210");
        }
        ScriptShadows.dialogue_add_question("#111", "MaraAppears_01");
    }

    public static void Mara_01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14211");
        ScriptShadows.dialogue_add_question("#111", "Mara_02");
        Script.quest.setQuestHelperState("ch4tar", 2);
    }

    public static void Mara_02() {
        ScriptShadows.follow_actor("evanger_npc");
        if (Script.quest.getQuestHelperState("ch4evangerfriend") == 2) {
            ScriptShadows.dialogue_init("#100060", "#14212");
        } else {
            ScriptShadows.dialogue_init("#100060", "#14213");
        }
        ScriptShadows.dialogue_add_question("#111", "MaraAppears_01");
    }
	public static void MaraAppears_01() {
        // Ends the dialogue and locks skip and controls before the 2 s wait. ScriptShadows.wait
        // finds the next step by class and method name strings, so renaming either breaks the
        // sequence.
        Script.dialogue.endDialogue(true);
        ScriptShadows.fade_in(0.0f, 1f);
        ScriptShadows.disable_cutscene_skip();
        ScriptShadows.disable_controls();
        ScriptShadows.wait(2f, "dialogue_kyallisar_cmv_evanger_init", "MaraAppears_02");
    }

	public static void ValkarinLookAtCrucible()
	{	
		Script.actor.actorLookatHelper("valkarin_npc","ch4_cmv_crucible_energy_helper");
	}

	public static void MaraAppears_02() {
        ScriptShadows.teleport_player("ch4_cmv_councilbox_player");
        ScriptShadows.player_look_at("ch4_cmv_crucible");
        // Both NPCs are teleported to a _tp box and then moved to their final box, while their
        // devourer actors are placed straight on the final box.
        ScriptShadows.teleport_to("evanger_npc", "ch4_cmv_councilbox_evanger_tp");
        ScriptShadows.move_to("evanger_npc", "ch4_cmv_councilbox_evanger");
        ScriptShadows.teleport_to("evanger_devourer", "ch4_cmv_councilbox_evanger");
        ScriptShadows.look_at("evanger_devourer", "ch4_cmv_crucible");
        ScriptShadows.teleport_to("valkarin_npc", "ch4_cmv_councilbox_valkarin_tp");
        // ValkarinLookAtCrucible is passed as the move's callback and turns the NPC toward the
        // crucible energy helper.
        Script.actor.moveTo("valkarin_npc", "ch4_cmv_councilbox_valkarin",ValkarinLookAtCrucible);
        ScriptShadows.teleport_to("valkarin_devourer", "ch4_cmv_councilbox_valkarin");
        ScriptShadows.look_at("valkarin_devourer", "ch4_cmv_crucible");
        ScriptShadows.look_at("valkarin_npc", "ch4_cmv_crucible");
        ScriptShadows.enable_actor("ch4_mara");
        // Mara is enabled but faded out over 0.05 s, so she stays unseen until MaraAppears_03_01
        // fades her in.
        Script.actor.fadeOut("ch4_mara", 0.05f);
        ScriptShadows.enable_actor("mara_devourer");
        ScriptShadows.look_at("ch4_mara", "ch4_cmv_crucible");
        ScriptShadows.look_at("mara_devourer", "ch4_cmv_crucible");
        Script.quest.setQuestHelperState("ch4_mara_appears", 2);
        ScriptShadows.fade_out(0.0f, 1f);
        // With these delays, MaraAppears_03_01 runs 2 s after this step and MaraAppears_03_02 runs
        // 0.5 s after that. MaraAppears_03 of the valkarin class follows 2 s after
        // MaraAppears_03_01.
        ScriptShadows.wait(2f, "dialogue_kyallisar_cmv_evanger_init", "MaraAppears_03_01");
        ScriptShadows.wait(2.5f, "dialogue_kyallisar_cmv_evanger_init", "MaraAppears_03_02");
    }

    public static void MaraAppears_03_01() {
        ScriptShadows.look_at("evanger_npc", "ch4_cmv_crucible");
        ScriptShadows.look_at("valkarin_npc", "ch4_cmv_crucible");
        Script.fx.spawnFXOnActor("fx_mara_appears_spawner", "ch4_mara", false);
        Script.actor.fadeIn("ch4_mara", 1.5f);
        // The final step is looked up in dialogue_kyallisar_cmv_valkarin_init, whose
        // MaraAppears_03 has the same body as the one below.
        ScriptShadows.wait(2f, "dialogue_kyallisar_cmv_valkarin_init", "MaraAppears_03");
    }
    
    public static void MaraAppears_03_02() {
        // Stops both NPCs and repeats the look-at so they face the crucible after the move.
        Script.actor.stopActor("evanger_npc");
        Script.actor.stopActor("valkarin_npc");
        ScriptShadows.look_at("evanger_npc", "ch4_cmv_crucible");
        ScriptShadows.look_at("valkarin_npc", "ch4_cmv_crucible");
    }
    public static void MaraAppears_03() {
        // Restores the skip and controls that MaraAppears_01 disabled, then starts the council
        // dialogue.
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.enable_controls();
        ScriptShadows.start_dialogue("dialogue_kyallisar_council.lua", true);
    }
}
