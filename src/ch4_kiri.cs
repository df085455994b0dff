/*
 * Interacting starts the fortress dialogue, or the evacuation dialogue while the quest helper
 * currentchapter is 6.
 */
using UnityEngine;

public class ch4_kiri : ActorScript
{
    public override void OnDeath() { }
    public override void OnHit(float damage) { }
    public override void OnInteract()
    {
        if (Script.quest.getQuestHelperState("currentchapter") != 6)
            ScriptShadows.start_dialogue("dialogue_fotress_kiri_main.lua", true);
        else
            ScriptShadows.start_dialogue("dialogue_kiri_evacuate", true);
    }
}
