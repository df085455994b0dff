/*
 * Sets up the crypt map on load and sets main4_8 to 10 when the warlord seal is picked up. On each
 * entry, it restores the travel point and portal FX if ch4gateout is 2 and disables the
 * interaction otherwise.
 */
using UnityEngine;

public class ch4_crypt_XIII_mapscript : MapScript {
	
	public override void Start()
	{
		base.Start();
		OnEnter();
		OnPostEnter();
	}
	
    public override void OnPickItem(string name)
	{
		base.OnPickItem(name);
        if (name == "special_warlordseal")
        {
		     Script.quest.setQuestState("main4_8",10);        
        }		
    }
	
	public static void OnEnter()
	{
		ScriptShadows.map_entering("#2552");
		Script.quest.setQuestHelperState("travel_check", 10 );
	}
	
	public static void OnPostEnter()
	{
		// ch4_cr_startbox sets ch4gateout to 2, so the portal reappears on later visits.
		if(Script.quest.getQuestHelperState("ch4gateout") == 2)
		{
			ScriptShadows.enable_interaction("ch4_cr_travelpoint_kya");
			Script.fx.spawnFX("fx_portal_spawner", "ch4_portal_helper");			
		} else {
			ScriptShadows.disable_interaction("ch4_cr_travelpoint_kya");
		}
		Script.quest.setQuestHelperState("ch4_kya_mausoleumportalopen",1);
	}
}
