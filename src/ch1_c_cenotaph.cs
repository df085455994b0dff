/*
 * With the cenotaph_catacombs helper state at 1, interaction moves it to 2 and activates the
 * cenotaph. Any other state sets cenotaph_check to 3 and opens the cenotaph map.
 */
using UnityEngine;

public class ch1_c_cenotaph : ObjectScript  {
	
	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("cenotaph_catacombs") == 1)
		{
			Script.quest.setQuestHelperState("cenotaph_catacombs", 2);
			
			GetComponent<cenotaph>().ActivateCenotaph(true);
		}
		else
		{
			Script.quest.setQuestHelperState("cenotaph_check", 3);
			
			Script.showCenotaphMap();
		}
	}
	
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{		
	}
}
