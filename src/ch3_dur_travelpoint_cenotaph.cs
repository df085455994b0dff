using UnityEngine;

public class ch3_dur_travelpoint_cenotaph : ObjectScript
{
	public override void OnInteract()
	{
		// State 1 means not yet activated; activating sets 2 so later uses only open the map.
		if (Script.quest.getQuestHelperState("cenotaph_duratyr") == 1)
		{
			// cenotaph not activated yet
			Script.quest.setQuestHelperState("cenotaph_duratyr",2); // this cenotaph
			GetComponent<cenotaph>().ActivateCenotaph(true);
		}
		else
		{
			// cenotaph was already activated - just show cenotaph map
			Script.quest.setQuestHelperState("cenotaph_check",8);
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
