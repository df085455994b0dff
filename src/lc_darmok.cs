/*
 * When lc_cheat_boss_helper exists, Start moves the player there, adds key02, sets main1_7 to 15.
 */
using UnityEngine;

public class lc_darmok
{
	public void Start()
	{
		if (Script.getHelper("lc_cheat_boss_helper"))
		{
			Script.actor.actorTeleport(Game.player, "lc_cheat_boss_helper");
			Script.actor.addPlayerItem("key02", IItem.DropRarity.COMMON, true);
			Script.quest.setQuestState("main1_7", 15);
		}
	}
}
