/*
 * When the player enters while main1_2_dialogue is at 1, queues high-priority popup lines for each
 * enabled party member checked (Kalig, eria, archer). It then sets the state to 2 and autosaves,
 * so the whole block fires once.
 */
using UnityEngine;

public class dd_dialogbox : Trigger
{
	public dd_dialogbox()
	{
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		if (!(col.tag != "player") && Script.quest.getQuestHelperState("main1_2_dialogue") == 1)
		{
			// These checks are independent, so every enabled character gets its own lines. If none
			// is enabled, no line is queued, but the state still advances and the game still
			// saves.
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.add_player_popup("#3370", 2f, VoiceoverManager.Priority.High);
				ScriptShadows.add_player_popup("#3371", 3.5f, VoiceoverManager.Priority.High);
				ScriptShadows.add_player_popup("#3372", 2f, VoiceoverManager.Priority.High);
				ScriptShadows.add_player_popup("#3373", 2.5f, VoiceoverManager.Priority.High);
			}
			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.add_player_popup("#3386", 2f, VoiceoverManager.Priority.High);
				ScriptShadows.add_player_popup("#3387", 2f, VoiceoverManager.Priority.High);
				ScriptShadows.add_player_popup("#3388", 2f, VoiceoverManager.Priority.High);
				ScriptShadows.add_player_popup("#3389", 2f, VoiceoverManager.Priority.High);
				ScriptShadows.add_player_popup("#3394", 2f, VoiceoverManager.Priority.High);
			}
			if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.add_player_popup("#3378", 2.5f, VoiceoverManager.Priority.High);
				ScriptShadows.add_player_popup("#3379", 2.5f, VoiceoverManager.Priority.High);
				ScriptShadows.add_player_popup("#3382", 2.5f, VoiceoverManager.Priority.High);
				ScriptShadows.add_player_popup("#3385", 2.5f, VoiceoverManager.Priority.High);
			}
			Script.quest.setQuestHelperState("main1_2_dialogue", 2);
			ScriptShadows.autosave(false);
		}
	}
}
