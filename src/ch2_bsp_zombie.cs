/*
 * Counts zombie deaths in a quest helper state and shows an archer popup at one count.
 */
using UnityEngine;

public class ch2_bsp_zombie : ActorScript
{
	public override void OnDeath()
	{
		Script.quest.setQuestHelperState("ch2sebstock_zombiecounter",Script.quest.getQuestHelperState("ch2sebstock_zombiecounter")+1);
		// The count is read after the increment, so the eleventh death gives exactly 11. The popup
		// shows only on that count, and only if archer is enabled then.
		int counter = Script.quest.getQuestHelperState("ch2sebstock_zombiecounter");
		
		if ((counter == 11)&&(ScriptShadows.is_enabled_player("archer")))
		{
			ScriptShadows.add_player_popup("#5659",3,VoiceoverManager.Priority.High);
		}
	}

	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
	}
}
