/*
 * While helper state "cenotaph_bastion" is 1, an interaction activates this cenotaph and moves the
 * state to 2. In any other state it writes 26 to "cenotaph_check" and opens the cenotaph map.
 */
using UnityEngine;

public class ch5_border_travelpoint_cenotaph : ObjectScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("cenotaph_bastion") == 1)
		{
			Script.quest.setQuestHelperState("cenotaph_bastion", 2);
			gameObject.GetComponent<cenotaph>().ActivateCenotaph(true);
		}
		else
		{
			Script.quest.setQuestHelperState("cenotaph_check", 26);
			Script.showCenotaphMap();
		}
	}
}
