/*
 * Using Krenze starts the dialogue_krenze_click dialogue; hits and death do nothing.
 */
using UnityEngine;

public class ch1_st_krenze : ActorScript
{
    public override void OnDeath()
    {
    }
    
    public override void OnHit(float damage)
    {
    }
    
    public override void OnInteract()
    {
        ScriptShadows.start_dialogue("dialogue_krenze_click", true);
    }
}
