/*
 * On interaction while helper state cenotaph_brokenspear is 1, sets it to 2 and activates the
 * cenotaph component on this object. Otherwise it sets cenotaph_check to 17 and opens the cenotaph
 * map.
 */
using UnityEngine;

public class ch2_bsp_travelpoint_cenotaph : ObjectScript
{
	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("cenotaph_brokenspear")==1) 
		{
			Script.quest.setQuestHelperState("cenotaph_brokenspear",2);
			gameObject.GetComponent<cenotaph>().ActivateCenotaph(true);
		}
		else
		{
			Script.quest.setQuestHelperState("cenotaph_check",17);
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
