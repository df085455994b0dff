/// <summary>
/// Plays the zaar_npc conversation that leads into the arena fight as a chain of static steps,
/// where each dialogue_add_question names the next method of this class. Start and Main01 give the
/// opening lines. Fading and FadeOut then use two 2 s waits to move both actors and fade back, and
/// Dialogue branches by enabled player into steps that all finish at End. Controls and cutscene
/// skip are off from Fading until End turns them on, so the whole second branch plays without them.
/// </summary>
public class dialogue_zaar_startzaarbattlethole {
    public dialogue_zaar_startzaarbattlethole() {
    }
    public static void Start() {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4645");
        ScriptShadows.dialogue_add_question("#111", "Main01");
    }
    public static void Main01() {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        // Uses is_player, not is_enabled_player as the other steps do. Archer gets one text and
        // any other player gets the other, and both paths go on to Fading.
        if (ScriptShadows.is_player("archer")) {
            ScriptShadows.dialogue_init("#100049", "#4647");
        } else {
            ScriptShadows.dialogue_init("#100049", "#4646");
        }
        ScriptShadows.dialogue_add_question("#111", "Fading");
    }
    public static void Fading() {
        Script.dialogue.hideDialogue();
        ScriptShadows.fade_in(0f, 1f);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        ScriptShadows.wait(2f, "dialogue_zaar_startzaarbattlethole", "FadeOut");
    }
    public static void FadeOut() {
        // Both teleports run here, 2 s after Fading, and are finished before fade_out is called.
        ScriptShadows.teleport_player("ch1_nc_arenabox_fight_player");
        ScriptShadows.teleport_to("zaar_npc", "ch1_nc_arenabox_fight_elite02");
        ScriptShadows.player_look_at("zaar_npc");
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.fade_out(0f, 1f);
        ScriptShadows.wait(2f, "dialogue_zaar_startzaarbattlethole", "Dialogue");
    }
    public static void Dialogue() {
        ScriptShadows.show_dialogue();
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        if (ScriptShadows.is_enabled_player("Kalig")) {
            ScriptShadows.dialogue_init("#100049", "#4584");
            ScriptShadows.dialogue_add_question("#111", "ZaarKalig01");
        }
        if (ScriptShadows.is_enabled_player("eria")) {
            ScriptShadows.dialogue_init("#100049", "#4587");
            ScriptShadows.dialogue_add_question("#111", "ZaarEvia01");
        }
        if (ScriptShadows.is_enabled_player("archer")) {
            ScriptShadows.dialogue_init("#100049", "#4589");
            ScriptShadows.dialogue_add_question("#111", "ZaarJasker01");
        }
    }
    public static void ZaarKalig01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#4585");
        ScriptShadows.dialogue_add_question("#111", "ZaarKalig02");
    }
    public static void ZaarKalig02() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100027", "#4586");
        ScriptShadows.dialogue_add_question("#111", "End");
    }
    public static void ZaarEvia01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#4588");
        ScriptShadows.dialogue_add_question("#111", "End");
    }
    public static void ZaarJasker01() {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4590");
        ScriptShadows.dialogue_add_question("#111", "ZaarJasker02");
    }
    public static void ZaarJasker02() {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4591");
        ScriptShadows.dialogue_add_question("#111", "End");
    }
    public static void End() {
        Script.dialogue.endDialogue(true);
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        Script.actor.actorTeleport("zaar_npc", "ch1_nc_arenabox_fight_elite02");
        Script.actor.makeHostile("zaar_npc", true);
        // The quest step depends on the ch2emptythole helper. At exactly 2, main2_6 goes to 5; at
        // any other value, such as 0 or 1, main2_1 goes to 6 instead. main2_3 and the spawner are
        // set the same way in both cases.
        if (Script.quest.getQuestHelperState("ch2emptythole") == 2) {
            Script.quest.setQuestState("main2_6", 5);
        } else {
            Script.quest.setQuestState("main2_1", 6);
        }
        Script.quest.setQuestState("main2_3", 2);
        Script.quest.setQuestActive("main2_3", true);
        Script.actor.spawner.getSpawner("taymurian_shade_support").alive = true;
    }
}
