/*
 * Runs a short scripted conversation with the actor ch1_h_krenze. Each step shows one line and
 * registers a single reply that names the next step, so Start, Main01, Main02 and Main03 run in
 * turn. Start sets the ch2oasis helper state, and Main03 sets and activates main2_10. End then
 * runs a timed exit chain through End02 and End03 that plays the actor's magic trigger and effect,
 * fades the actor out, closes the dialogue and disables the actor and its aura.
 */
using UnityEngine;

public class dialogue_krenze_start5
{
    //Called when the script is started.
    public static void Start()
    {
        ScriptShadows.follow_actor("ch1_h_krenze");
        ScriptShadows.dialogue_init("#100042", "#5625");
        ScriptShadows.dialogue_add_question("#111", "Main01");

        Script.quest.setQuestHelperState("ch2oasis", 2);
    }

    public static void Main01()
    {
        // The camera shifts to the player for this line only, and Main02 points it back at the
        // actor.
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100000", "#5626");
        ScriptShadows.dialogue_add_question("#111", "Main02");
    }

    public static void Main02()
    {
        ScriptShadows.follow_actor("ch1_h_krenze");

        ScriptShadows.dialogue_init("#100042", "#5627");
        ScriptShadows.dialogue_add_question("#111", "Main03");
    }

    public static void Main03()
    {
        ScriptShadows.follow_actor("ch1_h_krenze");
        ScriptShadows.dialogue_init("#100042", "#5628");
        ScriptShadows.dialogue_add_question("#111", "End");
        
        Script.quest.setQuestState("main2_10", 2);
        Script.quest.setQuestActive("main2_10", true);
    }

    public static void End()
    {
        Script.dialogue.hideDialogue();
        Script.actor.setTrigger("ch1_h_krenze", "MagicStart");
        Script.fx.spawnFXOnActor("fx_krenze_despawn_spawner", "ch1_h_krenze", false);
        // The 0.5 s delay lets MagicStart play before End02 resets it.
        ScriptShadows.wait(0.5f, "dialogue_krenze_start5", "End02");
    }

    public static void End02()
    {
        Script.actor.resetTrigger("ch1_h_krenze", "MagicStart");
        Script.actor.fadeOut("ch1_h_krenze", 1.5f);
        // This wait matches the 1.5 s fade, so End03 closes the dialogue and disables the actor
        // only once it has faded out.
        ScriptShadows.wait(1.5f, "dialogue_krenze_start5", "End03");
    }

    public static void End03()
    {
        Script.dialogue.endDialogue(true);
        Script.fx.enableFX(false, "fx_krenze_aura");
        Script.actor.enableActor(false, "ch1_h_krenze");
    }

}
