/*
 * Chains three player popups when the player enters with Kalig enabled, quest main1_4A at 3 and
 * the helper state at 1. Each popup's returned duration delays the next, and the last advances the
 * quest.
 */
using UnityEngine;

public class ht_checkbox_steel : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ht_checkbox_steel") == 1 && ScriptShadows.is_enabled_player("Kalig") && Script.quest.getQuestState("main1_4A") == 3)
		{
			// Set to 2 before the popups start, so entering again does not restart the chain.
			Script.quest.setQuestHelperState("ht_checkbox_steel", 2);
			Script.CallWithDelay(ScriptShadows.add_player_popup("#3420"), Bark02);
		}
	}

	public static void Bark02()
	{
		Script.CallWithDelay(ScriptShadows.add_player_popup("#3421"), Bark03);
	}

	public static void Bark03()
	{
		ScriptShadows.add_player_popup("#3422");
		Script.quest.setQuestState("main1_4A", 4);
		Script.quest.setQuestHelperState("marker_gosgate", 3);
	}
}
