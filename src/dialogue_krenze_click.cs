/*
 * Plays a short two-line talk with Krenze when he is clicked. The camera follows him, the player
 * turns to face him, and Main01 leads to End, which closes the dialogue.
 */
using UnityEngine;

public class dialogue_krenze_click {

    public static void Start() {
        ScriptShadows.follow_actor("ch1_st_krenze");
        ScriptShadows.player_look_at("ch1_st_krenze");
        ScriptShadows.dialogue_init("#100005", "#3345");
        ScriptShadows.dialogue_add_question("#111", "Main01");
    }

    public static void Main01() {
        ScriptShadows.dialogue_init("#100005", "#3346");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    public static void End() {
        Script.dialogue.endDialogue(true);
    }
}
