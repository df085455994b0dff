/*
 * Plays a fixed six-line exchange at the cenotaph. The camera follows the player, who turns toward
 * the cenotaph helper, and each step shows one line with a single continue option naming the next
 * method, until Main05 leads to End, which closes the dialogue. No quest state is read or changed.
 */
using UnityEngine;

public class dialogue_krenze_ceno {

    public static void Start() {
        ScriptShadows.follow_player();
        ScriptShadows.player_look_at("dd_boxinvis_cenotaph_helper");
        ScriptShadows.dialogue_init("#100000", "#3383");
        ScriptShadows.dialogue_add_question("#111", "Main01");
    }

    public static void Main01() {
        ScriptShadows.dialogue_init("#100000", "#3384");
        ScriptShadows.dialogue_add_question("#111", "Main02");
    }

    public static void Main02() {
        ScriptShadows.dialogue_init("#100000", "#3428");
        ScriptShadows.dialogue_add_question("#111", "Main03");
    }

    public static void Main03() {
        ScriptShadows.dialogue_init("#100000", "#3429");
        ScriptShadows.dialogue_add_question("#111", "Main04");
    }

    public static void Main04() {
        ScriptShadows.dialogue_init("#100000", "#3888");
        ScriptShadows.dialogue_add_question("#111", "Main05");
    }

    public static void Main05() {
        ScriptShadows.dialogue_init("#100000", "#3889");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    public static void End() {
        Script.dialogue.endDialogue(true);
    }
}
