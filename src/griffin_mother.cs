using UnityEngine;

public class griffin_mother : ActorScript
{
	public override void OnDeath()
	{
		// Plays only for the eria character, when the mother dies.
		if (ScriptShadows.is_enabled_player("eria"))//offensive antilame bark
		{
			ScriptShadows.add_player_popup("#5620",3,VoiceoverManager.Priority.High);
		}
	}
	
	/// <summary>
	/// Static hook; each enabled companion adds its own bark, so more than one can play.
	/// </summary>
	public static void GriffinBark01()
	{
		if (ScriptShadows.is_enabled_player("Kalig"))//bark to Kalig if Kalig performs the "kick away" - kick away action
		{
			ScriptShadows.add_player_popup("#5622",3,VoiceoverManager.Priority.High);
		}
		if (ScriptShadows.is_enabled_player("eria"))//bark to Eria if Eria performs the "kick away" action
		{
			ScriptShadows.add_player_popup("#5623",3,VoiceoverManager.Priority.High);
		}
		if (ScriptShadows.is_enabled_player("archer"))//bark to Jasker if Jasker performs the "kick away" action
		{
			ScriptShadows.add_player_popup("#5624",3,VoiceoverManager.Priority.High);
		}
	}

	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
	}
}
