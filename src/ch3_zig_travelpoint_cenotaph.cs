/*
 * While cenotaph_ziggurat is 1, the first use activates the attached cenotaph and sets it to 2.
 * Any later use sets cenotaph_check to 18 and opens the cenotaph map.
 */
using UnityEngine;

public class ch3_zig_travelpoint_cenotaph : ObjectScript
{
	
	public ch3_zig_travelpoint_cenotaph()
	{}
	
	public override void OnInteract()
	{
		if(Script.quest.getQuestHelperState("cenotaph_ziggurat") == 1)
		{
			Script.quest.setQuestHelperState("cenotaph_ziggurat", 2);
			gameObject.GetComponent<cenotaph>().ActivateCenotaph(true);
		}
		else
		{
			Script.quest.setQuestHelperState("cenotaph_check", 18);
			Script.showCenotaphMap();
		}
	}
	
	public override void OnHit(float damage) {}
	
	public override void OnDeath() {}
}
