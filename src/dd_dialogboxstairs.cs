/*
 * On the player's first entry, plays a bark for the current player character if main1_2_dialogue02
 * is at 1. A shared follow-up bark, Bark02Stairs, comes 3.5 seconds later.
 */
using UnityEngine;

public class dd_dialogboxstairs : Trigger
{
	private bool m_entered;

	public dd_dialogboxstairs()
	{
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		if (col.tag != "player" || m_entered)
		{
			return;
		}
		// The flag is set before the quest check, so an entry while the state is not 1 still uses
		// up the trigger.
		m_entered = true;
		if (Script.quest.getQuestHelperState("main1_2_dialogue02") != 1)
		{
			return;
		}
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.add_player_popup("#3374", 2f, VoiceoverManager.Priority.High);
			Script.quest.setQuestHelperState("main1_2_dialogue02", 2);
			ScriptShadows.wait(3.5f, "dd_dialogboxstairs", "Bark02Stairs");
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.add_player_popup("#3375", 2f, VoiceoverManager.Priority.High);
			Script.quest.setQuestHelperState("main1_2_dialogue02", 2);
			ScriptShadows.wait(3.5f, "dd_dialogboxstairs", "Bark02Stairs");
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.add_player_popup("#3376", 2f, VoiceoverManager.Priority.High);
			// The archer branch sets state 3 where the other two set 2.
			Script.quest.setQuestHelperState("main1_2_dialogue02", 3);
			ScriptShadows.wait(3.5f, "dd_dialogboxstairs", "Bark02Stairs");
		}
	}

	public static void Bark02Stairs()
	{
		ScriptShadows.add_player_popup("#3377", 2f, VoiceoverManager.Priority.High);
	}
}
