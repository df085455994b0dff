/*
 * Interacting loads ch6_kyallisar_des when currentchapter is 6 and ch4_kyallisar otherwise. Both
 * cases use the spawn flag ch4_kya_travelpoint_mausoleum_flag.
 */
using UnityEngine;

public class ch4_cr_travelpoint_kya : ObjectScript {
	public ch4_cr_travelpoint_kya()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		if(Script.quest.getQuestHelperState("currentchapter") == 6) {
			ScriptShadows.load_level("ch6_kyallisar_des", "ch4_kya_travelpoint_mausoleum_flag", true);
		} else {
			ScriptShadows.load_level("ch4_kyallisar", "ch4_kya_travelpoint_mausoleum_flag", true);		
		}
	}
}
