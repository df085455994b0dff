/*
 * On first use, while cenotaph_sura_camp is 1, sets it to 2 and activates the cenotaph. After
 * that, each use sets cenotaph_check to 28 and opens the cenotaph map.
 */
using UnityEngine;

public class ch5_rsm_travelpoint_camp_cenotaph : ObjectScript
{
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	public override void OnInteract()
	{
		if(Script.quest.getQuestHelperState("cenotaph_sura_camp") == 1)
		{
			Script.quest.setQuestHelperState("cenotaph_sura_camp", 2);
			GetComponent<cenotaph>().ActivateCenotaph(true);
		}
		else
		{
			Script.quest.setQuestHelperState("cenotaph_check", 28);
			Script.showCenotaphMap();
		}
	}
}
