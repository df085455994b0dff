/*
 * Drives the conversation with the ch3_dur_krek actor as a chain of node methods, each showing one
 * line and naming the next node by string. Start picks the entry point: the full intro runs only
 * while the "ch3_krek_intro" helper state is 1, and otherwise the "main3_8" quest state selects a
 * shorter entry that repeats the matching line from the intro's branches. The states 4 and 5 lead
 * into the Balefire41 nodes. The last of these nodes moves main3_8 to 6 and enables two windgear
 * objects, so a later talk takes the 6 to 8 branch.
 */
using UnityEngine;

public class dialogue_krek {

    private static Game.MethodNoArgs aim;

    public dialogue_krek() {

    }

    public static void Start() {

                // Turns the actor and the player toward each other before the first line, on every
                // entry branch.
                Script.actor.actorLookatPlayer("ch3_dur_krek");
        Script.actor.playerLookatActor("ch3_dur_krek");
        if (Script.quest.getQuestHelperState("ch3_krek_intro") == 1)
        {
            ScriptShadows.follow_actor("ch3_dur_krek");
            ScriptShadows.dialogue_init("#100087", "#1000");
            ScriptShadows.dialogue_add_question("#111", "Krekintro_02");

            // Set as soon as the intro is queued, so any later call to Start takes a quest-state
            // branch instead of replaying the intro.
            Script.quest.setQuestHelperState("ch3_krek_intro", 2);
             
        }
        else if (Script.quest.getQuestState("main3_8") == 4 || Script.quest.getQuestState("main3_8") == 5)
        {
            ScriptShadows.follow_player();
            ScriptShadows.dialogue_init("#100049", "#1006");
            ScriptShadows.dialogue_add_question("#111", "Krek_Balefire41_02");

        }
        else if (Script.quest.getQuestState("main3_8") == 6 || Script.quest.getQuestState("main3_8") == 7 || Script.quest.getQuestState("main3_8") == 8)
        {
            ScriptShadows.follow_actor("ch3_dur_krek");
            ScriptShadows.dialogue_init("#100087", "#1013");
            ScriptShadows.dialogue_add_question("#111", "End");
        }
        else if (Script.quest.getQuestState("main3_8") == 3)
        {
            ScriptShadows.follow_actor("ch3_dur_krek");
            ScriptShadows.dialogue_init("#100087", "#1001");
            ScriptShadows.dialogue_add_question("#111", "End");
        }
        else {

            ScriptShadows.follow_actor("ch3_dur_krek");
            ScriptShadows.dialogue_init("#100087", "#1014");
            ScriptShadows.dialogue_add_question("#111", "End"); 
        }
    }

    public static void Krekintro_02() {

        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1001");
        ScriptShadows.dialogue_add_question("#111", "Krekintro_03");

    }

    public static void Krekintro_03() {

        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100049", "#1002");
        ScriptShadows.dialogue_add_question("#111", "Krekintro_04");

    }

    public static void Krekintro_04() {

        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1003");
        ScriptShadows.dialogue_add_question("#111", "Krekintro_05");

    }

    public static void Krekintro_05() {

        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1004");
        ScriptShadows.dialogue_add_question("#111", "Krekintro_06");

    }

    public static void Krekintro_06() {

        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1005");
        // Uses the same state split as Start, but after the intro: 4 and 5 enter at
        // Krek_Balefire41_01, 6 to 8 and unlisted states get a one-line node, and 3 ends at once.
        if(Script.quest.getQuestState("main3_8") == 4 || Script.quest.getQuestState("main3_8") == 5)
        {
            ScriptShadows.dialogue_add_question("#111", "Krek_Balefire41_01");
        }
        else if (Script.quest.getQuestState("main3_8") == 6 || Script.quest.getQuestState("main3_8") == 7 || Script.quest.getQuestState("main3_8") == 8)
        {
            ScriptShadows.dialogue_add_question("#111", "Krek_Balefire42_01");
        }
        else if (Script.quest.getQuestState("main3_8") == 3)
        {
            
            ScriptShadows.dialogue_add_question("#111", "End");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "Krek_Balefire43_01");
        }
        // Runs on every branch of this node, after the next node has been queued.
        Script.quest.setQuestHelperState("ch3krek", 2);
    }

    public static void Krek_Balefire41_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#1006");
        ScriptShadows.dialogue_add_question("#111", "Krek_Balefire41_02");

    }

    public static void Krek_Balefire41_02()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1008");
        ScriptShadows.dialogue_add_question("#111", "Krek_Balefire41_03");

    }

    public static void Krek_Balefire41_03()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        ScriptShadows.dialogue_init("#100087", "#1009");
        ScriptShadows.dialogue_add_question("#111", "Krek_Balefire41_04");
    }

    public static void Krek_Balefire41_04()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100049", "#1010");
        ScriptShadows.dialogue_add_question("#111", "Krek_Balefire41_05");
    }

    public static void Krek_Balefire41_05()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        
        ScriptShadows.dialogue_init("#100087", "#1011");

        // No next node is added here; the continue option appears only when the delayed callback
        // runs 2.0 seconds later.
        Script.actor.cast("ch3_dur_krek", "krek_enchantment", null);
        Script.CallWithDelay(2.0f, Krek_Balefire41_05Choice);
    }

    public static void Krek_Balefire41_05Choice()
    {
        // Plays the effect on the player before offering the option, so the player cannot move on
        // until the delay set in Krek_Balefire41_05 has passed.
        Script.fx.spawnFXOnActor("fx_windlass_player_spawner", Game.player, false);

        ScriptShadows.dialogue_add_question("#111", "Krek_Balefire41_06");

    }

    public static void Krek_Balefire41_06()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");
        
        ScriptShadows.dialogue_init("#100087", "#1012");
        ScriptShadows.dialogue_add_question("#111", "End");
        // Moving main3_8 to 6 changes what Start offers next time: state 6 falls into its 6 to 8
        // branch and ends after one line.
        Script.quest.setQuestHelperState("ch3windlass", 2);
        Script.quest.setQuestState("main3_8", 6);

        // Both windgear objects become usable only once this node has run.
        Script.obj.makeInteractable("ch3_dur_windgear_l", true);
        Script.obj.makeInteractable("ch3_dur_windgear_r", true);
    }

    public static void Krek_Balefire42_01()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");

        ScriptShadows.dialogue_init("#100087", "#1013");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    public static void Krek_Balefire43_01()
    {
        ScriptShadows.follow_actor("ch3_dur_krek");

        ScriptShadows.dialogue_init("#100087", "#1014");
        ScriptShadows.dialogue_add_question("#111", "End");

    }

    public static void End() {

        // Every route through this class finishes at this node, including the early exit for state
        // 3.
        Script.dialogue.endDialogue(true);
    }
}
