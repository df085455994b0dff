/*
 * On the first use, while "cenotaph_sewers2" is 1, activates the cenotaph on this object and sets
 * the state to 2. Every later use sets "cenotaph_check" to 22 and opens the cenotaph map.
 */
using UnityEngine;

public class ch4_sew2_travelpoint_cenotaph : ObjectScript
{
	// Unused methods
	public override void OnHit(float damage) { }
	public override void OnDeath() { }

	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("cenotaph_sewers2") == 1)
		{
			Script.quest.setQuestHelperState("cenotaph_sewers2", 2);
			GetComponent<cenotaph>().ActivateCenotaph(true);
		}
		else
		{
			Script.quest.setQuestHelperState("cenotaph_check", 22);
			Script.showCenotaphMap();
		}
	}
}
