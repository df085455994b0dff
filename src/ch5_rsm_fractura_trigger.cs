/*
 * Plays two barks on the first player entry. Setting fractura_encounter to 2 keeps this from
 * repeating, because the guard is stored in quest state rather than in a field.
 */
using UnityEngine;

public class ch5_rsm_fractura_trigger : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("fractura_encounter") != 2)
        {
            Script.quest.setQuestHelperState("fractura_encounter", 2);
            Script.showBark(Game.player, 13009, 2f, false, false, VoiceoverManager.Priority.High);
            Script.showBark(Game.player, 13010, 2f, false, false, VoiceoverManager.Priority.High);
        }
    }
}
