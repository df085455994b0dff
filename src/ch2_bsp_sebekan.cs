/// <summary>
/// Plays one-time lines for this actor. The first dream-world hit while ch2sebstock_dw is 1 plays a
/// popup and sets the state to 2. The first death while ch2sebstock_firstsebekan is 1 plays a Zaar
/// line or per-companion lines and sets that state to 2. Interacting does nothing.
/// </summary>
public class ch2_bsp_sebekan : ActorScript
{
	public override void OnHit(float damage)
	{
		// Both conditions must hold, so real-world hits leave the state at 1 and a later
		// dream-world hit still triggers it.
		if ((Script.quest.getQuestHelperState("ch2sebstock_dw") == 1 && ScriptShadows.is_dreamworld()))
		{
			ScriptShadows.add_player_popup("#5654",3f,VoiceoverManager.Priority.High,null,true);
			Script.quest.setQuestHelperState("ch2sebstock_dw",2);
		}
	}
	
	public override void OnDeath()
	{
		if (Script.quest.getQuestHelperState("ch2sebstock_firstsebekan") == 1)
		{
			// An enabled Zaar takes precedence over all three companion lines.
			if (ScriptShadows.is_enabled_player("Zaar"))
			{
				ScriptShadows.add_player_popup("#5658",2f,VoiceoverManager.Priority.High,null,true);
			}
			else
			{
				if ((ScriptShadows.is_enabled_player("Kalig")))
				{
					ScriptShadows.add_player_popup("#5655",2f,VoiceoverManager.Priority.High,null,true);
				}
				if ((ScriptShadows.is_enabled_player("eria")))
				{
					ScriptShadows.add_player_popup("#5656",2f,VoiceoverManager.Priority.High,null,true);
				}
				if ((ScriptShadows.is_enabled_player("archer")))
				{
					ScriptShadows.add_player_popup("#5657",2f,VoiceoverManager.Priority.High,null,true);
				}
			}
			Script.quest.setQuestHelperState("ch2sebstock_firstsebekan",2);
		}
	}
	
	public override void OnInteract()
	{
	}
}
