/// <summary>
/// Plays a short imprisonment exchange. After the first page, the dialogue is hidden while a prison
/// effect plays on the player, then shown again for four more pages. End_Torture then resets the
/// Mara helper state and loads the ch4_prison scene.
/// </summary>
public static class dialogue_kyallisar_cmv_imprison {
    public static void Start() {
        ScriptShadows.dialogue_init("#100092", "#14543");
        ScriptShadows.dialogue_add_question("#111", "SuspiciousEnd_02");
    }

    public static void SuspiciousEnd_02() {
        // hideDialogue, unlike endDialogue, keeps the conversation open so SuspiciousEnd_03 can
        // show it again after the 2 s effect.
        Script.dialogue.hideDialogue();
        ScriptShadows.follow_player();
        Script.fx.spawnFXOnActor("fx_carissa_prison_spawner", Game.player, true);
        ScriptShadows.wait(2f, "dialogue_kyallisar_cmv_imprison", "SuspiciousEnd_03");
    }
    public static void SuspiciousEnd_03() {
        ScriptShadows.show_dialogue();
        ScriptShadows.dialogue_init("#100092", "#14544");
        ScriptShadows.dialogue_add_question("#111", "SuspiciousEnd_04");
    }

    public static void SuspiciousEnd_04() {
        ScriptShadows.dialogue_init("#100061", "#14545");
        ScriptShadows.dialogue_add_question("#111", "SuspiciousEnd_05");
    }

    public static void SuspiciousEnd_05() {
        ScriptShadows.dialogue_init("#100092", "#14546");
        ScriptShadows.dialogue_add_question("#111", "SuspiciousEnd_06");
    }
    public static void SuspiciousEnd_06() {
        ScriptShadows.dialogue_init("#100092", "#14547");
        ScriptShadows.dialogue_add_question("#111", "End_Torture");
    }
    public static void End_Torture() {
        Script.dialogue.endDialogue(true);
        // Resets ch4_mara_appears to 1, the helper that the council cutscenes set to 2, before the
        // scene change.
        Script.quest.setQuestHelperState("ch4_mara_appears", 1);
        Game.Instance.ChangeScene("ch4_prison", "ch4_teleport_flag", true, true, string.Empty, true, false);
    }
}
