/// <summary>
/// Runs the conversation with zaar_npc that sends the player into an arena fight against three
/// spawned elites. Start and Main01 each pick a line by enabled player. Main02 sends Kalig and eria
/// on to Main03 and archer straight to Main04, which leads to Gladiator. Gladiator ends the
/// dialogue and starts a fade, and FadeOut, 2 s later, moves the player, sets the quests and spawns
/// the fighters. A further 2 s wait then calls Dialogue.
/// </summary>
public class dialogue_zaar_thole {
    public dialogue_zaar_thole() {
    }
    public static void Start() {
        ScriptShadows.look_at_player("zaar_npc");
        ScriptShadows.follow_actor("zaar_npc");
        if (ScriptShadows.is_enabled_player("Kalig")) {
            ScriptShadows.dialogue_init("#100049", "#4634");
        }
        if (ScriptShadows.is_enabled_player("eria")) {
            ScriptShadows.dialogue_init("#100049", "#4635");
        }
        if (ScriptShadows.is_enabled_player("archer")) {
            ScriptShadows.dialogue_init("#100049", "#4636");
        }
        ScriptShadows.dialogue_add_question("#111", "Main01");
    }
    public static void Main01() {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_enabled_player("Kalig")) {
            ScriptShadows.dialogue_init("#100027", "#4637");
        }
        if (ScriptShadows.is_enabled_player("eria")) {
            ScriptShadows.dialogue_init("#100001", "#4638");
        }
        if (ScriptShadows.is_enabled_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#4639");
        }
        ScriptShadows.dialogue_add_question("#111", "Main02");
    }
    public static void Main02() {
        // Each branch sets its own follow target and next step. Archer skips Main03, which only
        // has lines for Kalig and eria.
        if (ScriptShadows.is_enabled_player("Kalig")) {
            ScriptShadows.follow_actor("zaar_npc");
            ScriptShadows.dialogue_init("#100027", "#4640");
            ScriptShadows.dialogue_add_question("#111", "Main03");
        }
        if (ScriptShadows.is_enabled_player("eria")) {
            ScriptShadows.follow_player();
            ScriptShadows.dialogue_init("#100001", "#4641");
            ScriptShadows.dialogue_add_question("#111", "Main03");
        }
        if (ScriptShadows.is_enabled_player("archer")) {
            ScriptShadows.follow_actor("zaar_npc");
            ScriptShadows.dialogue_init("#100022", "#4642");
            ScriptShadows.dialogue_add_question("#111", "Main04");
        }
    }
    public static void Main03() {
        ScriptShadows.follow_actor("zaar_npc");
        if (ScriptShadows.is_enabled_player("Kalig")) {
            ScriptShadows.dialogue_init("#100049", "#4643");
        }
        if (ScriptShadows.is_enabled_player("eria")) {
            ScriptShadows.dialogue_init("#100049", "#4644");
        }
        ScriptShadows.dialogue_add_question("#111", "Main04");
    }
    public static void Main04() {
        ScriptShadows.follow_actor("zaar_npc");
        ScriptShadows.dialogue_init("#100049", "#4633");
        ScriptShadows.dialogue_add_question("#111", "Gladiator");
    }
    public static void Gladiator() {
        // Ends rather than hides the dialogue, so nothing later reopens it. Controls and cutscene
        // skip stay off until FadeOut turns them back on.
        Script.dialogue.endDialogue(true);
        ScriptShadows.fade_in(0f, 1f);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        ScriptShadows.wait(2f, "dialogue_zaar_thole", "FadeOut");
    }
    public static void FadeOut() {
        ScriptShadows.teleport_player("ch1_nc_arenabox_fight_player");
        Script.quest.setQuestState("main2_6", 4);
        Script.quest.setQuestState("main2_2", 2);
        Script.quest.setQuestActive("main2_2", true);
        // The three nomad_npc actors are disabled before the three elites are spawned on arena
        // points elite01 to elite03. Each elite is spawned through spawnWith with its own type
        // argument and spawner.
        ScriptShadows.disable_actor("nomad_npc01");
        ScriptShadows.disable_actor("nomad_npc02");
        ScriptShadows.disable_actor("nomad_npc03");
        Script.actor.spawner.spawnWith<nomad_elite_01>("nomad_archer_elite_spawner", "nomad_elite_01 8", "ch1_nc_arenabox_fight_elite01", 0, -1);
        Script.actor.spawner.spawnWith<nomad_elite_02>("nomad_archer_elite_spawner", "nomad_elite_02 8", "ch1_nc_arenabox_fight_elite02", 0, -1);
        Script.actor.spawner.spawnWith<nomad_elite_03>("nomad_warrior_elite_spawner", "nomad_elite_03 8", "ch1_nc_arenabox_fight_elite03", 0, -1);
        ScriptShadows.look_at_player("nomad_elite_01");
        ScriptShadows.look_at_player("nomad_elite_02");
        ScriptShadows.look_at_player("nomad_elite_03");
        // Helper ch2soulravenbark is set to 2 along with the quest changes. fade_out and the
        // re-enabled controls come only after all the spawns and turns are done.
        Script.quest.setQuestHelperState("ch2soulravenbark", 2);
        ScriptShadows.fade_out(0f, 1f);
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.wait(2f, "dialogue_zaar_thole", "Dialogue");
    }
    /// <summary>
    /// This is the target of FadeOut's 2 s wait; its body is empty, so the sequence ends here.
    /// </summary>
    public static void Dialogue() {
    }
}
