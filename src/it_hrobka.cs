/*
 * Interacting after the guardian lich is dead starts the sarcophagus dialogue once, disabling
 * interaction and setting the tomb helper to 2.
 */
using UnityEngine;

public class it_hrobka : ObjectScript {
    
     public override void OnDeath() { }
    public override void OnHit(float damage) { }

    public override void OnInteract()
    {
         if(Script.quest.getQuestHelperState("it_hrobka") != 2 && Script.quest.getQuestHelperState("it_guardianbossdead") == 2)
      	{
	           ScriptShadows.disable_interaction("it_hrobka");
	           Script.quest.setQuestHelperState("it_hrobka", 2);
	           ScriptShadows.start_dialogue("dialogue_evia_sarcophafus.lua",true);
        }
    }
}
