/*
 * The first interaction while cenotaph_oasis is 1 moves it to 2 and activates the cenotaph
 * component on this object; later ones set cenotaph_check to 5 and show the map.
 */
using UnityEngine;

public class ch2_oa_cenotaph : ObjectScript
{
	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("cenotaph_oasis") == 1)
		{
			Script.quest.setQuestHelperState("cenotaph_oasis", 2);
			GetComponent<cenotaph>().ActivateCenotaph(true);
		}
		else
		{
			Script.quest.setQuestHelperState("cenotaph_check", 5);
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
