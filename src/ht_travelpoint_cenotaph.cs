/*
 * While helper state cenotaph_thole is 1, interacting sets it to 2 and activates the attached
 * cenotaph; any other state sets cenotaph_check to 13 and opens the cenotaph map.
 */
using UnityEngine;

public class ht_travelpoint_cenotaph : ObjectScript
{
	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("cenotaph_thole") == 1)
		{
			// activate actication
			Script.quest.setQuestHelperState("cenotaph_thole", 2);
			gameObject.GetComponent<cenotaph>().ActivateCenotaph(true);
			return;
		}
		
		Script.quest.setQuestHelperState("cenotaph_check", 13);
		Script.showCenotaphMap();
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
}
