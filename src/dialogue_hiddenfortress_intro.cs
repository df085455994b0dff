/*
 * Runs a branching conversation as a chain of node methods: each one shows a line through
 * dialogue_init and uses dialogue_add_question to name, as a string, the method that runs next.
 * When the "ch3hiddenfortress_barlicka" helper state is 1, Start spawns two companion NPCs, and
 * the same state later decides whether the Both_01 to Both_03 exchange with them plays. Whether
 * the "archer" player is enabled picks the Jasker or NOJasker branch. End records the quest
 * progress and removes both NPCs.
 */
using UnityEngine;

public class dialogue_hiddenfortress_intro {

    public dialogue_hiddenfortress_intro() {

    }

    public static void Start() {

        if (Script.quest.getQuestHelperState("ch3hiddenfortress_barlicka") == 1) {

            AIController warspawned = null;
            // The as cast yields null when spawn returns anything other than an AIController, so
            // the check below then skips the follow and occlusion setup for that actor.
            warspawned = Script.actor.spawner.spawn("ch3_tay_hiddspawner_were", "werewolf_anarchist", "ch3_tay_werewolf_npc", 0, -1) as AIController;
            if (warspawned) {
                warspawned.SetAIType(AIController.AIType.Following);
                Script.actor.setIgnoreOcclusion(warspawned, true);
            }
            warspawned = Script.actor.spawner.spawn("ch3_tay_hiddspawner_warr", "taymurian_anarchist_A", "ch3_tay_warrior_npc", 0, -1) as AIController;
            if (warspawned) {
                warspawned.SetAIType(AIController.AIType.Following);
                Script.actor.setIgnoreOcclusion(warspawned, true);
            }
        }

        // These calls run whatever the helper state is, so both names are used even when the spawn
        // block above was skipped.
        ScriptShadows.look_at_player("ch3_tay_werewolf_npc");
        ScriptShadows.look_at_player("ch3_tay_warrior_npc");

        // The branch is chosen once: Jasker runs four more nodes (02 to 05) and NOJasker runs two
        // (02 and 03) before the two paths rejoin.
        if (ScriptShadows.is_enabled_player("archer")) {
            ScriptShadows.follow_player();
            ScriptShadows.dialogue_init("#100022", "#11500");
            // Node names are passed as strings that match method names in this class, so renaming
            // a node method means updating every string that refers to it.
            ScriptShadows.dialogue_add_question("#111", "Jasker_02");

        } else {

            ScriptShadows.follow_player();
            ScriptShadows.dialogue_init("#100049", "#11539");
            ScriptShadows.dialogue_add_question("#111", "NOJasker_02");
        }
        
    }

    public static void Jasker_02() {

        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100049", "#11501");
        ScriptShadows.dialogue_add_question("#111", "Jasker_03");
    }

    public static void Jasker_03() {

        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100022", "#11502");
        ScriptShadows.dialogue_add_question("#111", "Jasker_04");

    }

    public static void Jasker_04() {

        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100049", "#11503");
        ScriptShadows.dialogue_add_question("#111", "Jasker_05");

    }

    public static void Jasker_05() {

        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100022", "#11504");

        // The Both_01 exchange with the spawned NPCs plays only under the same helper state that
        // spawned them; otherwise the conversation jumps to Both_03B.
        if (Script.quest.getQuestHelperState("ch3hiddenfortress_barlicka") == 1) {

            ScriptShadows.dialogue_add_question("#111", "Both_01");

        } else {

            ScriptShadows.dialogue_add_question("#111", "Both_03B");

        }

    }

    public static void NOJasker_02() {

        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100049", "#11540");
        ScriptShadows.dialogue_add_question("#111", "NOJasker_03");
    }

    public static void NOJasker_03() {

        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100049", "#11541");

        // Mirrors the branch in Jasker_05.
        if (Script.quest.getQuestHelperState("ch3hiddenfortress_barlicka") == 1) {

            ScriptShadows.dialogue_add_question("#111", "Both_01");

        } else {

            ScriptShadows.dialogue_add_question("#111", "Both_03B");

        }

    }

    public static void Both_01() {

        ScriptShadows.follow_actor("ch3_tay_werewolf_npc");

        ScriptShadows.dialogue_init("#110038", "#11542");
        ScriptShadows.dialogue_add_question("#111", "Both_02");

    }

    public static void Both_02() {

        ScriptShadows.look_at("ch3_tay_werewolf_npc", "ch3_tay_warrior_npc");

        ScriptShadows.follow_actor("ch3_tay_werewolf_npc");

        ScriptShadows.dialogue_init("#110038", "#11543");
        ScriptShadows.dialogue_add_question("#111", "Both_03");

    }

    public static void Both_03() {

        // Hides the panel while the warrior walks to its move marker, and wait calls Both_03B in
        // this class after 1.5 seconds.
        Script.dialogue.hideDialogue();
        ScriptShadows.move_to("ch3_tay_warrior_npc", "ch3_tay_hiddspawner_warr_move");
        ScriptShadows.wait(1.5f, "dialogue_hiddenfortress_intro", "Both_03B");

    }

    public static void Both_03B() {

        // This is needed after Both_03 has hidden the panel; on the direct route from Jasker_05 or
        // NOJasker_03, the panel was never hidden.
        ScriptShadows.show_dialogue();

        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100049", "#11544");

        // A state below 11, such as 10, adds Both_04 before Both_05; a state of 11 or more goes
        // straight to Both_05.
        if (Script.quest.getQuestState("main3_8") < 11) {

            ScriptShadows.dialogue_add_question("#111", "Both_04");

        } else {

            ScriptShadows.dialogue_add_question("#111", "Both_05");

        }
    }

    public static void Both_04() {

        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100049", "#11545");
        ScriptShadows.dialogue_add_question("#111", "Both_05");

    }

    public static void Both_05() {

        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100049", "#11546");
        ScriptShadows.dialogue_add_question("#111", "End");

    }

    public static void End() {

        // Disables both NPCs even when Start did not spawn them in this conversation.
        Script.quest.setQuestHelperState("ch3hiddenfortress", 2);
        Script.quest.setQuestState("main3_9", 2);
        ScriptShadows.disable_actor("ch3_tay_warrior_npc");
        ScriptShadows.disable_actor("ch3_tay_werewolf_npc");

        Script.dialogue.endDialogue(true);
    }

}
