/*
 * Adds a fixed list of eighteen items to the player by id, each at COMMON rarity and with silent
 * set. Caption messages are switched off for the whole batch and switched back on at the end. The
 * talisman_tutorial quest helper state is set to 2 before the items are added and to 0 after, so
 * the order of these calls matters. The class derives from nothing, so Unity never calls Start on
 * its own; other code has to create it and call Start.
 */
using UnityEngine;

public class items
{
	public void Start()
	{
		GuiScreenCaption.Instance.messagesEnabled = false;
		Script.quest.setQuestHelperState("talisman_tutorial", 2);
		Script.actor.addPlayerItem("armor_leg_cloth", IItem.DropRarity.COMMON, silent: true);
		Script.actor.addPlayerItem("armor_leg_heavy", IItem.DropRarity.COMMON, silent: true);
		Script.actor.addPlayerItem("armor_leg_light", IItem.DropRarity.COMMON, silent: true);
		Script.actor.addPlayerItem("helm_leg_cloth", IItem.DropRarity.COMMON, silent: true);
		Script.actor.addPlayerItem("helm_leg_heavy", IItem.DropRarity.COMMON, silent: true);
		Script.actor.addPlayerItem("helm_leg_light", IItem.DropRarity.COMMON, silent: true);
		Script.actor.addPlayerItem("axe_leg_1h", IItem.DropRarity.COMMON, silent: true);
		Script.actor.addPlayerItem("axe_leg_2h", IItem.DropRarity.COMMON, silent: true);
		Script.actor.addPlayerItem("hammer_leg_1h", IItem.DropRarity.COMMON, silent: true);
		Script.actor.addPlayerItem("hammer_leg_2h", IItem.DropRarity.COMMON, silent: true);
		Script.actor.addPlayerItem("sword_leg_1h", IItem.DropRarity.COMMON, silent: true);
		Script.actor.addPlayerItem("sword_leg_2h", IItem.DropRarity.COMMON, silent: true);
		Script.actor.addPlayerItem("bow_leg_h", IItem.DropRarity.COMMON, silent: true);
		Script.actor.addPlayerItem("bow_leg_l", IItem.DropRarity.COMMON, silent: true);
		Script.actor.addPlayerItem("staff_leg_2h_01", IItem.DropRarity.COMMON, silent: true);
		Script.actor.addPlayerItem("staff_leg_2h_02", IItem.DropRarity.COMMON, silent: true);
		Script.actor.addPlayerItem("shield_leg_heavy", IItem.DropRarity.COMMON, silent: true);
		Script.actor.addPlayerItem("shield_leg_light", IItem.DropRarity.COMMON, silent: true);
		Script.quest.setQuestHelperState("talisman_tutorial", 0);
		GuiScreenCaption.Instance.messagesEnabled = true;
	}
}
