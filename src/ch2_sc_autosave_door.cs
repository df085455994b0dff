/*
 * On the first player entry while autosave_sc_door is 1, moves it to 2 and autosaves once.
 */
using UnityEngine;

public class ch2_sc_autosave_door : Trigger 
{	
	public void OnTriggerEnter(Collider col) {
     if ( IsPlayerTag(col) )
	 {
		if (Script.quest.getQuestHelperState("autosave_sc_door") == 1) 
			{
				Script.quest.setQuestHelperState("autosave_sc_door", 2);
				ScriptShadows.autosave(false);
			}
	 }
   }
}
