/*
 * The first interaction, with cenotaph_sacred at 1, moves it to 2, activates this cenotaph and
 * starts the cenotaph dialogue. Any later interaction opens the cenotaph map instead. Both paths
 * set cenotaph_check to 1.
 */
using UnityEngine;

public class dd_travelpoint_cenothapstart : ObjectScript
{
	private bool _entered;

	public dd_travelpoint_cenothapstart()
	{
	}

	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("cenotaph_sacred") == 1)
		{
			Script.quest.setQuestHelperState("cenotaph_sacred", 2);
			Script.quest.setQuestHelperState("cenotaph_check", 1);
			GetComponent<cenotaph>().ActivateCenotaph(true);
			ScriptShadows.start_dialogue("dialogue_krenze_ceno");
		}
		else
		{
			Script.quest.setQuestHelperState("cenotaph_check", 1);
			Script.showCenotaphMap();
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("player") && Game.isDreamworld && !_entered)
		{
			// The flag limits the dreamworld entry dialogue to one time per instance of this
			// script.
			_entered = true;
			Script.quest.setQuestHelperState("cenotaph_check", 1);
			ScriptShadows.start_dialogue("dialogue_krenze_ceno");
		}
	}
}
