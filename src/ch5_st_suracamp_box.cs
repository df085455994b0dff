/*
 * On player entry, plays one bark when either trail quest reaches state 7. Otherwise, with
 * side5_104 at state 2, it starts a single cutscene that moves the player to ch5_surka and opens
 * its dialogue. The chain is else-if, so each entry does at most one of these.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch5_st_suracamp_box : Trigger
{
    bool m_bark;
    bool csRunning;

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col))
        {
            if (!m_bark && Script.quest.getQuestState("side5_102X") == 7)
            {
                m_bark = true;
                Script.showBark(Game.player, 12352, 2, priority:VoiceoverManager.Priority.High);
            }
            else if (!m_bark && Script.quest.getQuestState("side5_103Y") == 7)
            {
                m_bark = true;
                Script.showBark(Game.player, 12368, 2, priority:VoiceoverManager.Priority.High);
            }
            else if (Script.quest.getQuestState("side5_104") == 2 && !csRunning)
            {
                csRunning = true;
                ScriptShadows.disable_save();
                Game.player.StopMovement();
                ScriptShadows.disable_controls();
                ScriptShadows.disable_cutscene_skip();
                Game.DoCoroutine(StartSurkaDialogue(0f));
            }
        }
    }

    /// <summary>
    /// The wait after moving the player is the sum of the barks' returned lengths plus two seconds;
    /// barks of 3 and 4 seconds give a 9 second wait. Bark 21802 replaces 21801 when "falon_meta"
    /// is learned, and if the dream world is active the main character is switched in first.
    /// </summary>
    IEnumerator StartSurkaDialogue(float delay)
    {
        yield return new WaitForSeconds(delay);
        ScriptShadows.disable_controls();
        if (ScriptShadows.is_dreamworld()) ScriptShadows.switch_to_main_char();
        yield return new WaitForSeconds(1f);
        float tempDelay  = Script.showBark( Game.player, 21800, 2, priority:VoiceoverManager.Priority.High);
        if (ScriptShadows.is_learned_player("falon_meta"))
        {
            tempDelay += Script.showBark(Game.player, 21802, 2, priority:VoiceoverManager.Priority.High);
        }
        else
        {
            tempDelay += Script.showBark(Game.player, 21801, 2, priority:VoiceoverManager.Priority.High);
        }
        Script.actor.movePlayerTo("ch5_surka_player_point", null, true, true);
        yield return new WaitForSeconds(tempDelay + 2f);
        ScriptShadows.enable_controls();
        Script.dialogue.startDialogue("dialogue_surka", true, true);
    }
}
