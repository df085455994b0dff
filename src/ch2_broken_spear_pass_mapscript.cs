/*
 * Each time the map starts, OnEnter and then OnPostEnter set travel points and the ch2_un_kiri
 * actor from quest helper states. MapEnd turns each of six enemy spawn states from 2 back to 1. A
 * change of controlled player toggles damage immunity on ch2_bsp_drainage. OnEnter and OnPostEnter
 * are public static, so they can be called without a map instance.
 */
using UnityEngine;
public class ch2_broken_spear_pass_mapscript : MapScript
{
	public override void Start()
	{
		base.Start();
		OnEnter();
		OnPostEnter();
	}
	
	public static void OnEnter()
	{
		ScriptShadows.map_entering("#2518");
		// Writes 4 on every entry, overwriting whatever travel_check held before.
		Script.quest.setQuestHelperState("travel_check", 4);
		// The Kogogaak travel point is locked only when the puzzle state is exactly 1;
		// ch2_bsp_rotate_puzzle sets it to 2 when solved, so later visits leave it interactable.
		if (Script.quest.getQuestHelperState("ch2kog_entrance_puzzle") == 1)
		{
			Script.obj.makeInteractable("ch2_bsp_travelpoint_kogogaak",false);
		}
		else
		{
			Script.obj.makeInteractable("ch2_bsp_travelpoint_kogogaak",true);
		}
	}
	
	public static void OnPostEnter()
	{
		// State 2 opens the border travel point in both worlds; any other value limits it to the
		// real world.
		if (Script.quest.getQuestHelperState("ch2_bordercampentrance") == 2)
		{
			Script.obj.setInteractType("ch2_bsp_travelpoint_border",WorldType.BOTH);
		}
		else
		{
			Script.obj.setInteractType("ch2_bsp_travelpoint_border",WorldType.REALWORLD);
		}
		// Kiri shows only when ch2kiriteleport is above 1 and ch3kirihome is not 2; e.g. teleport
		// 3 with home 1 enables her, while teleport 1 disables her whatever home holds.
		if ((Script.quest.getQuestHelperState("ch2kiriteleport") > 1))
		{
			if ((Script.quest.getQuestHelperState("ch3kirihome") == 2))
			{
				ScriptShadows.disable_actor("ch2_un_kiri");
			}
			else
			{
				ScriptShadows.enable_actor("ch2_un_kiri");
			}
		}
		else
		{
			ScriptShadows.disable_actor("ch2_un_kiri");
		}
	}
	
	public override void MapEnd()
	{
		base.MapEnd();
		// Each spawn trigger sets its state to 2 after firing; turning 2 back into 1 here lets it
		// spawn again on the next visit, while 3 and other values stay as they are.
		if ((Script.quest.getQuestHelperState("bsp_enemyspawn_01") == 2))
		{
			Script.quest.setQuestHelperState("bsp_enemyspawn_01",1);
		}
		if ((Script.quest.getQuestHelperState("bsp_enemyspawn_02") == 2))
		{
			Script.quest.setQuestHelperState("bsp_enemyspawn_02",1);
		}
		if ((Script.quest.getQuestHelperState("bsp_enemyspawn_03") == 2))
		{
			Script.quest.setQuestHelperState("bsp_enemyspawn_03",1);
		}
		if ((Script.quest.getQuestHelperState("bsp_enemyspawn_04") == 2))
		{
			Script.quest.setQuestHelperState("bsp_enemyspawn_04",1);
		}
		if ((Script.quest.getQuestHelperState("bsp_enemyspawn_05") == 2))
		{
			Script.quest.setQuestHelperState("bsp_enemyspawn_05",1);
		}
		if ((Script.quest.getQuestHelperState("bsp_enemyspawn_06") == 2))
		{
			Script.quest.setQuestHelperState("bsp_enemyspawn_06",1);
		}
	}
	
	public override void OnPlayersChanged(PlayerController oldPlayer, PlayerController newPlayer)
	{
		base.OnPlayersChanged(oldPlayer, newPlayer);
		// Only ironclad_meta loses the drainage's damage immunity and gets a 1 percent health
		// floor; the else branch adds immunity but leaves the floor unchanged.
		if ((newPlayer.uniqueName == "ironclad_meta"))
		{
			Script.actor.setActorMinimumHealthPercentage("ch2_bsp_drainage", 0.01f);
			Script.actor.removeImunity("ch2_bsp_drainage", Actor.ImmunityType.Damage);
		}
		else
		{
			Script.actor.addImunity("ch2_bsp_drainage", Actor.ImmunityType.Damage);
		}
	}
}
