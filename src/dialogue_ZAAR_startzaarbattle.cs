/// <summary>
/// Runs a chained conversation with zaar_npc that ends with that actor turned hostile in the arena.
/// Each step shows one line through dialogue_init and registers, through dialogue_add_question, the
/// name of the next method of this class, so the steps run one at a time as the dialogue advances
/// rather than calling each other directly. Kalig and eria go through the KaligEvia steps and
/// archer through the Jasker steps. Both paths reach Fading, which moves the player and zaar_npc to
/// arena points and hands over to FadeOut before Dialogue starts a second branch that ends in End.
/// Controls and cutscene skip stay off from Fading until Dialogue turns them back on.
/// </summary>
public class dialogue_zaar_startzaarbattle {
    public dialogue_zaar_startzaarbattle() {
    }
    public static void Start() {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        // The three checks are separate ifs, not else-if, so each check that passes runs its init
        // and question in the order Kalig, eria, archer. Kalig and eria get the same text and the
        // same next step.
        if (ScriptShadows.is_enabled_player("Kalig")) {
            ScriptShadows.dialogue_init("#100049", "#4575");
            ScriptShadows.dialogue_add_question("#111", "KaligEvia01");
        }
        if (ScriptShadows.is_enabled_player("eria")) {
            ScriptShadows.dialogue_init("#100049", "#4575");
            ScriptShadows.dialogue_add_question("#111", "KaligEvia01");
        }
        if (ScriptShadows.is_enabled_player("archer")) {
            ScriptShadows.dialogue_init("#100049", "#4580");
            ScriptShadows.dialogue_add_question("#111", "Jasker01");
        }
    }
    public static void KaligEvia01() {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4576");
        ScriptShadows.dialogue_add_question("#111", "KaligEvia02");
    }
    public static void KaligEvia02() {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#4577");
        ScriptShadows.dialogue_add_question("#111", "KaligEvia03");
    }
    public static void KaligEvia03() {
        ScriptShadows.look_at("zaar_npc", "ch1_h_krenze_real");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4578");
        ScriptShadows.dialogue_add_question("#111", "KaligEvia04");
    }
    public static void KaligEvia04() {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4579");
        ScriptShadows.dialogue_add_question("#111", "Fading");
    }
    public static void Jasker01() {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4581");
        ScriptShadows.dialogue_add_question("#111", "Jasker02");
    }
    public static void Jasker02() {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#4582");
        ScriptShadows.dialogue_add_question("#111", "Jasker03");
    }
    public static void Jasker03() {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4583");
        ScriptShadows.dialogue_add_question("#111", "Fading");
    }
    public static void Fading() {
        // Hides rather than ends the dialogue, so that Dialogue can bring it back with
        // show_dialogue after the scene change.
        Script.dialogue.hideDialogue();
        ScriptShadows.fade_in(0f, 1f);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        // Both timers are started by this one call: the teleport runs at 1.1 s and FadeOut at 2 s,
        // so both actors are moved before FadeOut calls fade_out.
        Script.CallWithDelay(1.1f, FadeTeleportZaar);
        Script.CallWithDelay(2f, FadeOut);
    }
    public static void FadeTeleportZaar() {
        ScriptShadows.teleport_player("ch1_nc_arenabox_fight_player");
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.teleport_to("zaar_npc", "ch1_nc_arenabox_fight_elite02");
    }
    public static void FadeOut() {
        ScriptShadows.player_look_at("zaar_npc");
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.fade_out(0f, 1f);
        ScriptShadows.wait(2f, "dialogue_zaar_startzaarbattle", "Dialogue");
    }
    public static void Dialogue() {
        ScriptShadows.show_dialogue();
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        // Restores the controls and cutscene skip that Fading turned off, so the player is back in
        // control while the second branch plays.
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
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
        // zaar_npc is placed on ch1_nc_arenabox_fight_elite02 again, the same point
        // FadeTeleportZaar used, just before it is made hostile and the camera is pinned to it.
        Script.actor.actorTeleport("zaar_npc", "ch1_nc_arenabox_fight_elite02");
        Script.actor.makeHostile("zaar_npc", true);
        Script.camera.cameraPin("ch2_nc_bf_camera_helper", "zaar_npc", 10f, 0.1f, 0f, 0f);
        // main2_1 moves to 6, and main2_3 is set to 2 and made active. Then the
        // taymurian_shade_support spawner is switched on by setting its alive field directly.
        Script.quest.setQuestState("main2_1", 6);
        Script.quest.setQuestState("main2_3", 2);
        Script.quest.setQuestActive("main2_3", true);
        Script.actor.spawner.getSpawner("taymurian_shade_support").alive = true;
    }
}
