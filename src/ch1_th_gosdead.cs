/*
 * Plays a scripted, voiced monologue once when the player walks into this trigger while quest
 * main3_11A is waiting for it. Each popup's return value is passed to Script.CallWithDelay
 * together with the next static step, so the lines play one after another as a callback chain. The
 * helper state ch1poisonsupplies picks one of two chains. The poison chain sets the quest to 4 and
 * the plain chain sets it to 3. Both can then add closing lines if the player holds the steel
 * signet.
 */
using UnityEngine;

public class ch1_th_gosdead : Trigger {

     public ch1_th_gosdead() {	}

     //----------------------------------------------------------------------
     // OVERRIDES
     //----------------------------------------------------------------------
    public void OnTriggerEnter(Collider col) {

        // The chapter test admits chapters 3, 4 and 5 only. For example, a currentchapter of 6
        // fails the "< 6" check. Kalig must also be an enabled player.
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("currentchapter") >= 3 && Script.quest.getQuestHelperState("currentchapter") < 6 && ScriptShadows.is_enabled_player("Kalig")) {
            if (Script.quest.getQuestState("main3_11A") == 1 || Script.quest.getQuestState("main3_11A") == 2) {
                // The quest moves to 3 before any popup plays, so entering again during the chain
                // fails the 1-or-2 check and the chain does not restart.
                Script.quest.setQuestState("main3_11A",3);

                // A helper value of 2 picks the longer poison chain. Any other value picks the
                // two-line chain.
                if (Script.quest.getQuestHelperState("ch1poisonsupplies") == 2) {
                    Script.CallWithDelay(ScriptShadows.add_player_popup("#12200", 2f, VoiceoverManager.Priority.High, null, true), Bark02Poison);
                } else {
                    Script.CallWithDelay(ScriptShadows.add_player_popup("#12203", 2f, VoiceoverManager.Priority.High, null, true), Bark02);
                }

            }
        }
    }

    /// <summary>
    /// Poison chain order: #12201, #10979, #12202, #10980, then QuestPoison.
    /// </summary>
    public static void Bark02Poison() {
        Script.CallWithDelay(ScriptShadows.add_player_popup("#12201", 2f, VoiceoverManager.Priority.High, null, true), Bark03Poison);
    }

    public static void Bark03Poison() {
        Script.CallWithDelay(ScriptShadows.add_player_popup("#10979", 2f, VoiceoverManager.Priority.High, null, true), Bark04Poison);
    }

    public static void Bark04Poison() {
        Script.CallWithDelay(ScriptShadows.add_player_popup("#12202", 2f, VoiceoverManager.Priority.High, null, true), Bark05Poison);
    }

    public static void Bark05Poison() {
        Script.CallWithDelay(ScriptShadows.add_player_popup("#10980", 2f, VoiceoverManager.Priority.High, null, true), QuestPoison);
    }

    public static void Bark02() {
        Script.CallWithDelay(ScriptShadows.add_player_popup("#12204", 2f, VoiceoverManager.Priority.High, null, true), Quest);
    }

    public static void QuestPoison() {
        // State 4 records the poison outcome, apart from the 3 that the plain path leaves.
        Script.quest.setQuestState("main3_11A",4);  

        if (ScriptShadows.has_item("special_steelsignet")) {
            Script.CallWithDelay(ScriptShadows.add_player_popup("#12205", 2f, VoiceoverManager.Priority.High, null, true), BarkEnd02);
        }
    }

    public static void Quest() {
        Script.quest.setQuestState("main3_11A",3);

        // The signet is checked only when the chain reaches this step, not when the trigger fired.
        if (ScriptShadows.has_item("special_steelsignet")) {
            Script.CallWithDelay(ScriptShadows.add_player_popup("#12205", 2f, VoiceoverManager.Priority.High, null, true), BarkEnd02);
        }
    }


    public static void BarkEnd02() {
        Script.CallWithDelay(ScriptShadows.add_player_popup("#10981", 2f, VoiceoverManager.Priority.High, null, true), BarkEnd03);
    }

    public static void BarkEnd03() {
        // The final line has no callback, which ends the chain.
        ScriptShadows.add_player_popup("#12206", 3f, VoiceoverManager.Priority.High, null, true);
    }

}
