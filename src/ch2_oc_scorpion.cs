/*
 * When a scorpion dies while scorpion_canyon_counter is 1, it moves the counter to 2 and queues
 * player popups. If Zaar is the player, only Zaar's popup is queued; otherwise one popup is queued
 * for each of Kalig, eria and archer who is enabled.
 */
using UnityEngine;

public class ch2_oc_scorpion : ActorScript 
{
	
	public override void OnDeath()
	{
		if(Script.quest.getQuestHelperState("scorpion_canyon_counter") == 1)
		{
			Script.quest.setQuestHelperState("scorpion_canyon_counter", 2);
			
			// Player popups depending on characters present
			if (ScriptShadows.is_player("Zaar")) {
				ScriptShadows.add_player_popup("#5206");
			} else {
				if (ScriptShadows.is_enabled_player("Kalig")) ScriptShadows.add_player_popup("#5203");
				if (ScriptShadows.is_enabled_player("eria")) ScriptShadows.add_player_popup("#5204");
				if (ScriptShadows.is_enabled_player("archer")) ScriptShadows.add_player_popup("#5205");
			}
		}
	}
	
	public override void OnInteract () { }
	public override void OnHit (float damage) { }
}
