/*
 * On the first resurrection (ch4_revenant_bark_crypt1 moving from 1 to 2), queues a popup for each
 * of Kalig, eria and archer that is enabled.
 */
using UnityEngine;

public class guard_lich_body_crypt : ActorScript {
	public guard_lich_body_crypt()
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnResurrect()
	{
		base.OnResurrect();
		
		if(Script.quest.getQuestHelperState("ch4_revenant_bark_crypt1") == 1)			
		{
			Script.quest.setQuestHelperState("ch4_revenant_bark_crypt1",2);
		
			// The checks are independent, so three popups are queued when all three players are
			// enabled.
			if(ScriptShadows.is_enabled_player("Kalig"))
				ScriptShadows.add_player_popup("#12672", 3f, VoiceoverManager.Priority.High);
			if(ScriptShadows.is_enabled_player("eria"))
				ScriptShadows.add_player_popup("#12673", 3f, VoiceoverManager.Priority.High);
			if(ScriptShadows.is_enabled_player("archer"))		
				ScriptShadows.add_player_popup("#12674", 3f, VoiceoverManager.Priority.High);
		
		}
	}

	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
	}
}
