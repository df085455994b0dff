/// <summary>
/// Handles the talk with Valkarin. It marks ch4valkarinfriend at once, offers a Krenze or a Mara
/// topic of three pages each, and then runs the same council cutscene as
/// dialogue_kyallisar_cmv_evanger_init. MaraAppears_01 locks skip and controls, and MaraAppears_02
/// places the actors and hides Mara. MaraAppears_03_01 fades her in, and MaraAppears_03 restores
/// control and starts the council Lua dialogue. Steps are chained with ScriptShadows.wait by class
/// and method name, and one of them is taken from the evanger class.
/// </summary>
public static class dialogue_kyallisar_cmv_valkarin_init {
    public static void Start() {
    	ScriptShadows.player_look_at("valkarin_npc");
    	ScriptShadows.look_at_player("valkarin_npc");
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14300");
        ScriptShadows.dialogue_add_question("#111", "Start_01");
        // ch4valkarinfriend is set as soon as the dialogue opens, whichever topic is chosen later.
        Script.quest.setQuestHelperState("ch4valkarinfriend", 2);
    }

    public static void Start_01() {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14301");
        // Both topics run three pages each and then converge on MaraAppears_01.
        ScriptShadows.dialogue_add_question("#14302", "Krenze_V01");
        ScriptShadows.dialogue_add_question("#14303", "Mara_V01");
    }

    public static void Krenze_V01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14304");
        ScriptShadows.dialogue_add_question("#111", "Krenze_V02");
    }

    public static void Krenze_V02() {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14305");
        ScriptShadows.dialogue_add_question("#111", "Krenze_V03");
    }

    public static void Krenze_V03() {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14306");
        ScriptShadows.dialogue_add_question("#111", "MaraAppears_01");
    }

    public static void Mara_V01() {
    	ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14307");
        ScriptShadows.dialogue_add_question("#111", "Mara_V02");
    }

    public static void Mara_V02() {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14308");
        ScriptShadows.dialogue_add_question("#111", "Mara_V03");
    }

    public static void Mara_V03() {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14309");
        ScriptShadows.dialogue_add_question("#111", "MaraAppears_01");
    }
	public static void MaraAppears_01() {
        Script.dialogue.endDialogue(true);
        ScriptShadows.fade_in(0.0f, 1f);
        ScriptShadows.disable_cutscene_skip();
        ScriptShadows.disable_controls();
        ScriptShadows.wait(2f, "dialogue_kyallisar_cmv_valkarin_init", "MaraAppears_02");
    }

    public static void MaraAppears_02() {
        ScriptShadows.teleport_player("ch4_cmv_councilbox_player");
        ScriptShadows.player_look_at("ch4_cmv_crucible");
        ScriptShadows.teleport_to("evanger_npc", "ch4_cmv_councilbox_evanger_tp");
        ScriptShadows.move_to("evanger_npc", "ch4_cmv_councilbox_evanger");
        ScriptShadows.teleport_to("evanger_devourer", "ch4_cmv_councilbox_evanger");
        ScriptShadows.look_at("evanger_devourer", "ch4_cmv_crucible");
        ScriptShadows.teleport_to("valkarin_npc", "ch4_cmv_councilbox_valkarin_tp");
        // Unlike the evanger file, Valkarin moves with move_to and no look-at callback, and
        // mara_devourer is also teleported to its own council box.
        ScriptShadows.move_to("valkarin_npc", "ch4_cmv_councilbox_valkarin");
        ScriptShadows.teleport_to("valkarin_devourer", "ch4_cmv_councilbox_valkarin");
        ScriptShadows.look_at("valkarin_devourer", "ch4_cmv_crucible");
        ScriptShadows.enable_actor("ch4_mara");
        // Mara is hidden with a 0.5 s fade here, and MaraAppears_03_01 fades her back in.
        Script.actor.fadeOut("ch4_mara", 0.5f);
        ScriptShadows.enable_actor("mara_devourer");
        ScriptShadows.teleport_to("mara_devourer", "ch4_cmv_councilbox_mara");
        ScriptShadows.look_at("ch4_mara", "ch4_cmv_crucible");
        ScriptShadows.look_at("mara_devourer", "ch4_cmv_crucible");
        Script.quest.setQuestHelperState("ch4_mara_appears", 2);
        ScriptShadows.fade_out(0.0f, 1f);
        ScriptShadows.wait(2f, "dialogue_kyallisar_cmv_valkarin_init", "MaraAppears_03_01");
        // The 2.5 s step is taken from dialogue_kyallisar_cmv_evanger_init, while the 2 s step and
        // the final MaraAppears_03 stay in this class.
        ScriptShadows.wait(2.5f, "dialogue_kyallisar_cmv_evanger_init", "MaraAppears_03_02");
    }

    public static void MaraAppears_03_01() {
        // Stops and turns both NPCs at the 2 s mark; the evanger class's MaraAppears_03_02 repeats
        // the same calls 0.5 s later.
        Script.actor.stopActor("evanger_npc");
        Script.actor.stopActor("valkarin_npc");
        ScriptShadows.look_at("evanger_npc", "ch4_cmv_crucible");
        ScriptShadows.look_at("valkarin_npc", "ch4_cmv_crucible");
        Script.fx.spawnFXOnActor("fx_mara_appears_spawner", "ch4_mara", false);
        Script.actor.fadeIn("ch4_mara", 1.5f);
        ScriptShadows.wait(2f, "dialogue_kyallisar_cmv_valkarin_init", "MaraAppears_03");
    }
    
    public static void MaraAppears_03_02() {
        Script.actor.stopActor("evanger_npc");
        Script.actor.stopActor("valkarin_npc");
        ScriptShadows.look_at("evanger_npc", "ch4_cmv_crucible");
        ScriptShadows.look_at("valkarin_npc", "ch4_cmv_crucible");
    }
    /// <summary>
    /// Ends the cutscene for both entry dialogues, since the evanger file also schedules this
    /// method by name.
    /// </summary>
    public static void MaraAppears_03() {
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.enable_controls();
        ScriptShadows.start_dialogue("dialogue_kyallisar_council.lua", true);
    }
}
