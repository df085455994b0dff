using UnityEngine;
public class ch2_bsp_kiribox : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		// Setting 3 before anything else makes this one-shot; only the player triggers it.
		if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ch2kiriteleport") == 2)
		{
			Script.quest.setQuestHelperState("ch2kiriteleport",3);
			ScriptShadows.player_look_at("ch2_un_kiri");
			ScriptShadows.look_at_player("ch2_un_kiri");
			// Two-second delay lets both characters turn to face each other before the dialogue.
			Script.CallWithDelay(2f,Dialog);
		}
	}
	
	public static void Dialog()
	{
		ScriptShadows.start_dialogue("dialogue_kiri_bsp",true);
	}
}
