/*
 * On the player's entry while ch2oasisenter is 1, moves it to 2 and, after 1.3 s, shows a line
 * that depends on the current character.
 */
using UnityEngine;

public class ch2_oa_backboxbsp : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col))
		{
			return;
		}
		if (Script.quest.getQuestHelperState("ch2oasisenter") == 1)
		{
			Script.quest.setQuestHelperState("ch2oasisenter", 2);
			ScriptShadows.wait(1.3f, "ch2_oa_backboxbsp", "Bark01");
		}
	}

	/// <summary>
	/// Named by string in the wait call above; shows a popup for whichever of Kalig, eria or archer
	/// is the current player.
	/// </summary>
	public static void Bark01()
	{
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.add_player_popup("#5240", 2f, VoiceoverManager.Priority.High, null, true);
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.add_player_popup("#5241", 2f, VoiceoverManager.Priority.High, null, true);
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.add_player_popup("#5242", 2f, VoiceoverManager.Priority.High, null, true);
		}
	}
}
