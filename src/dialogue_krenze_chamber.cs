/*
 * Stages Krenze's first appearance in the chamber and, when the player leaves, unlocks the three
 * tombs used by dialogue_krenze_alltombs. Player controls stay disabled from Start until End.
 */
using UnityEngine;

public static class dialogue_krenze_chamber {

    public static void Start() {
        ScriptShadows.disable_controls();
        Script.actor.movePlayerTo("player_cs_point");
        // The one-second delay gives the move to player_cs_point time before Krenze appears.
        Script.CallWithDelay(1f, Start01);
    }

    public static void Start01() {
        Script.fx.spawnFX("hooded_man_spawn", "dd_krenze_soul_spawner", false);
        Script.actor.actorTeleport("ch1_st_krenze", "dd_krenze_soul_spawner");
        Script.actor.enableActor(true, "ch1_st_krenze");
        Script.actor.fadeIn("ch1_st_krenze", 2.5f);
        // The MagicStart trigger fires 0.1 s into the 2.5 s fade-in. Main01B runs at 3 s, after
        // the fade has finished, and moves Krenze to the spawner again so he faces the player.
        Script.CallWithDelay(0.1f, Fade);
        Script.CallWithDelay(3f, Main01B);
    }

    public static void Fade() {
        Script.actor.setTrigger("ch1_st_krenze", "MagicStart");
    }

    public static void Main01B() {
        Script.actor.actorTeleport("ch1_st_krenze", "dd_krenze_soul_spawner");
        Script.actor.actorLookatPlayer("ch1_st_krenze");
        ScriptShadows.follow_actor("ch1_st_krenze");
        ScriptShadows.dialogue_init("#100005", "#3310");
        ScriptShadows.dialogue_add_question("#111", "Main01");
    }

    public static void Main01() {
        ScriptShadows.dialogue_init("#100005", "#3311");
        ScriptShadows.dialogue_add_question("#21001", "End");
    }

    public static void End() {
        // Sets quest main1_1 to 5 and makes the three tombs interactable. The character pick in
        // dialogue_krenze_alltombs later turns their interaction off again.
        Script.quest.setQuestState("main1_1", 5);
        Script.obj.makeInteractable("dd_hrobka_kalig", true);
        Script.obj.makeInteractable("dd_hrobka_eria", true);
        Script.obj.makeInteractable("dd_hrobka_finn", true);
        Script.dialogue.endDialogue(true);
        ScriptShadows.enable_controls();
    }
}
