/*
 * Using this NPC shows popup 2424 over it for 2 seconds at high priority in the real world. In the
 * dream world it starts the zombie boss dialogue instead.
 */
using UnityEngine;

public class undead06_npc : ActorScript
{
    public override void OnInteract()
    {
        if( !ScriptShadows.is_dreamworld() )
        {
            ScriptShadows.add_popup(2424,2f,m_actor,VoiceoverManager.Priority.High);
        }
        else
        {
            ScriptShadows.start_dialogue("dialogue_zombieboss.lua", true );
        }
    }
    
    public override void OnHit(float damage)
    {
    }
    
    public override void OnDeath()
    {
    }
}
