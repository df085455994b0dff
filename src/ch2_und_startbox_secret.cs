/*
 * Each player entry enables the secret travel point's interaction if ch2sebekansecret is 2 and
 * disables it otherwise. OnEnterOnce schedules Bark01 three seconds later by class and method
 * name. When the secret state is 2, Bark01 plays Zaar's line alone, or else one line for each
 * enabled character among Kalig, eria and archer.
 */
using UnityEngine;

public class ch2_und_startbox_secret : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (!base.IsPlayerTag(col))
		{
			return;
		}
		if (Script.quest.getQuestHelperState("ch2sebekansecret") == 2)
		{
			ScriptShadows.enable_interaction("ch2_un_travelpoint_secret");
			return;
		}
		ScriptShadows.disable_interaction("ch2_un_travelpoint_secret");
	}

	public void OnEnterOnce()
	{
		ScriptShadows.wait(3f, "ch2_und_startbox_secret", "Bark01");
	}

	public static void Bark01()
	{
		if (Script.quest.getQuestHelperState("ch2sebekansecret") == 2)
		{
			if (ScriptShadows.is_enabled_player("Zaar"))
			{
				ScriptShadows.add_player_popup("#5644", 2f, VoiceoverManager.Priority.High, null, true);
				return;
			}
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.add_player_popup("#5641", 2f, VoiceoverManager.Priority.High, null, true);
			}
			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.add_player_popup("#5642", 2f, VoiceoverManager.Priority.High, null, true);
			}
			if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.add_player_popup("#5643", 2f, VoiceoverManager.Priority.High, null, true);
			}
		}
	}
}
