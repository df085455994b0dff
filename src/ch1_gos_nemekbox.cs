/*
 * When the player enters while Kalig is an enabled player and the helper state is 1, saving is
 * blocked and a coroutine switches to Kalig and starts the Nemek dialogue, moving the state to 2.
 */
using UnityEngine;
using System.Collections;

public class ch1_gos_nemekbox : Trigger 
{
	public void OnTriggerEnter(Collider col)
    {
		if(IsPlayerTag(col) && ScriptShadows.is_enabled_player("Kalig") && Script.quest.getQuestHelperState("ch1nemek_dialogcheck") == 1 )
	    {
	        ScriptShadows.disable_save();
	        Game.DoCoroutine(dialogue(0.0f));
	    }
    }
    
    IEnumerator dialogue( float delay )
    {
        yield return new WaitForSeconds(delay);
       
        ScriptShadows.switch_to_player("Kalig", true);
        
        yield return new WaitForSeconds(0.5f);
        
	    // The state is checked again after the waits because the trigger stays active and can
	    // start more coroutines meanwhile; only the first one to reach this point sees 1 and
	    // starts the dialogue.
	    if(Script.quest.getQuestHelperState("ch1nemek_dialogcheck") == 1)
		{
	        Script.quest.setQuestHelperState("ch1nemek_dialogcheck",2);
	        ScriptShadows.start_dialogue("dialogue_darmok_nemek",true);
		}
    }
}
