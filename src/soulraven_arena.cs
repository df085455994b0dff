/*
 * On death, shows one of three player barks chosen by a random number; hits and interaction do
 * nothing.
 */
using UnityEngine;

public class soulraven_arena : ActorScript
{
	public override void OnDeath()
	{
		// Only the results 1, 2 and 3 map to a bark; any other value shows nothing.
		int barkIndex = ScriptShadows.random(1, 5);
		if (barkIndex == 1)
		{
			ScriptShadows.add_player_popup("#4630", 2f, VoiceoverManager.Priority.High, null, true);
		}
		if (barkIndex == 2)
		{
			ScriptShadows.add_player_popup("#4631", 2f, VoiceoverManager.Priority.High, null, true);
		}
		if (barkIndex == 3)
		{
			ScriptShadows.add_player_popup("#4632", 2f, VoiceoverManager.Priority.High, null, true);
		}
	}

	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
	}
}
