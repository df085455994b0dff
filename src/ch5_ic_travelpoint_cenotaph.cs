/*
 * While "cenotaph_icecaverns" is 1, an interaction activates this cenotaph and sets the state to
 * 2. In any other state it writes 24 to "cenotaph_check" and opens the cenotaph map.
 */
using UnityEngine;

public class ch5_ic_travelpoint_cenotaph : ObjectScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("cenotaph_icecaverns") == 1)
		{
			Script.quest.setQuestHelperState("cenotaph_icecaverns", 2);
			gameObject.GetComponent<cenotaph>().ActivateCenotaph(true);
		}
		else
		{
			Script.quest.setQuestHelperState("cenotaph_check", 24);
			Script.showCenotaphMap();
		}
	}
}
