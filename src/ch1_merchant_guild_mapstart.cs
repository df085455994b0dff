/*
 * At map start, always hides the zombie NPC and Darmok. ch1_gos_nemek is shown only when main1_5A
 * is 1, main1_4A is at least 2 and Kalig is enabled; otherwise it is hidden.
 */
using UnityEngine;

public class ch1_merchant_guild_mapstart : MapScript
{
	public override void Start()
	{
		base.Start();

        Script.actor.enableActor(false,"ironclad_zombie_npc");
        Script.actor.enableActor(false,"darmok");
	        
		if(Script.quest.getQuestState("main1_5A") == 1 && Script.quest.getQuestState("main1_4A") >= 2 && ScriptShadows.is_enabled_player("Kalig"))
		{
	        ScriptShadows.enable_actor("ch1_gos_nemek");
	    }
		else
		{
	        ScriptShadows.disable_actor("ch1_gos_nemek");
		}
	}
}
