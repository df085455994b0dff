/// <summary>
/// Plays a conversation with ch1_h_krenze_real and then removes that actor in a timed sequence.
/// Start sets its Stand_Breath trigger and turns the actor and the player to face each other.
/// Main01 shows one line picked by enabled player, and Main02 to Main08 follow in order. End hides
/// the dialogue, starts music, updates quests and travel points, and chains End02, EndFadeKrenze
/// and End03 through waits. End03 finally ends the dialogue, disables the actor and saves.
/// </summary>
public class dialogue_krenze_awake {
    public dialogue_krenze_awake() {
    }
    public static void Start() {
        Script.actor.setTrigger("ch1_h_krenze_real", "Stand_Breath");
        ScriptShadows.player_look_at("ch1_h_krenze_real");
        ScriptShadows.look_at_player("ch1_h_krenze_real");
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#5830");
        ScriptShadows.dialogue_add_question("#111", "Main01");
    }
    public static void Main01() {
        ScriptShadows.follow_player();
        // These are separate ifs, each with its own first key. The single add_question below runs
        // for every player, so all paths go on to Main02.
        if (ScriptShadows.is_enabled_player("Kalig")) {
            ScriptShadows.dialogue_init("#100027", "#5831");
        }
        if (ScriptShadows.is_enabled_player("eria")) {
            ScriptShadows.dialogue_init("#100001", "#5832");
        }
        if (ScriptShadows.is_enabled_player("archer")) {
            ScriptShadows.dialogue_init("#100022", "#5833");
        }
        ScriptShadows.dialogue_add_question("#111", "Main02");
    }
    public static void Main02() {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#5834");
        ScriptShadows.dialogue_add_question("#111", "Main03");
    }
    public static void Main03() {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#5835");
        ScriptShadows.dialogue_add_question("#111", "Main04");
    }
    public static void Main04() {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#5836");
        ScriptShadows.dialogue_add_question("#111", "Main05");
    }
    public static void Main05() {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#5837");
        ScriptShadows.dialogue_add_question("#111", "Main06");
    }
    public static void Main06() {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#5838");
        ScriptShadows.dialogue_add_question("#111", "Main07");
    }
    public static void Main07() {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#5839");
        ScriptShadows.dialogue_add_question("#111", "Main08");
    }
    public static void Main08() {
        ScriptShadows.follow_actor("ch1_h_krenze_real");
        ScriptShadows.dialogue_init("#100042", "#5840");
        ScriptShadows.dialogue_add_question("#111", "End");
    }
    public static void End() {
        // Hides rather than ends the dialogue; endDialogue is left to End03, which runs 2 s later,
        // after the trigger, effect and fade.
        Script.dialogue.hideDialogue();
        MusicPlayer.Play("escape");
        MusicPlayer.Resume(0.5f);
        Script.quest.setQuestState("main2_9", 2);
        Script.quest.setQuestActive("main2_9", true);
        // Travel points switch here: ch2_o_travelpoint_bsp is enabled for interaction and
        // ch2_o_travelpoint_outlands is disabled.
        ScriptShadows.enable_interaction("ch2_o_travelpoint_bsp");
        ScriptShadows.disable_interaction("ch2_o_travelpoint_outlands");
        ScriptShadows.wait(0.2f, "dialogue_krenze_awake", "End02");
    }
    public static void End02() {
        Script.actor.setTrigger("ch1_h_krenze_real", "MagicStart");
        Script.fx.spawnFX("fx_krenze_spawn_spawner", "krenze_position_after_evanger", false);
        // Both waits are counted from End02: EndFadeKrenze runs at 0.5 s and End03 at 1.8 s. With
        // End's own 0.2 s wait, End03 runs 2.0 s after End.
        ScriptShadows.wait(0.5f, "dialogue_krenze_awake", "EndFadeKrenze");
        ScriptShadows.wait(1.8f, "dialogue_krenze_awake", "End03");
    }
    public static void EndFadeKrenze() {
        Script.actor.fadeOut("ch1_h_krenze_real", 1f);
    }
    public static void End03() {
        Script.dialogue.endDialogue(true);
        ScriptShadows.disable_actor("ch1_h_krenze_real");
        ScriptShadows.enable_save();
        ScriptShadows.autosave(false);
    }
}
