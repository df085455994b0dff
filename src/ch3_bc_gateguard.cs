/*
 * The main gate guard starts its dialogue only while quest main3_1 is at state 2, and otherwise
 * interaction does nothing.
 */
using UnityEngine;

public class ch3_bc_gateguard : ActorScript
{
    public override void OnInteract() 
    {
        if (Script.quest.getQuestState("main3_1") == 2)
        {
            ScriptShadows.start_dialogue("dialogue_maingate_guard", true);
        }
        
    }

    public override void OnHit(float damage) 
    {
    }

    public override void OnDeath() 
    {
    }
}
