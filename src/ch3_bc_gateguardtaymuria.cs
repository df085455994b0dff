/*
 * The Taymuria gate guard talks only when helper ch3_bc_taymuriagateopened is 1, and in any other
 * state it shows bark 203594 in the infobar instead.
 */
using UnityEngine;

public class ch3_bc_gateguardtaymuria : ActorScript
{
    public override void OnInteract() 
    {
       

        if (Script.quest.getQuestHelperState("ch3_bc_taymuriagateopened") == 1)
        {
            ScriptShadows.start_dialogue("dialogue_gateguardtaymuria", true);
        }
        else
        {
            InfobarController.Instance.ShowBarkBar(m_actor, 203594);
        }
    }

    public override void OnHit(float damage) 
    {
    }

    public override void OnDeath() 
    {
    }
}
