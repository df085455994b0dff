/*
 * Interacting while the burial ground cenotaph helper is 1 sets it to 2 and activates the cenotaph
 * with first-activation effects. Any other state sets cenotaph_check to 29 and opens the cenotaph
 * map.
 */
using UnityEngine;

public class bg_cenotaph : ObjectScript
{
	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("cenotaph_burial_ground") == 1)
		{
			Script.quest.setQuestHelperState("cenotaph_burial_ground", 2);
			base.GetComponent<cenotaph>().ActivateCenotaph(true);
		}
		else
		{
			Script.quest.setQuestHelperState("cenotaph_check", 29);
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
